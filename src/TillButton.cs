using UnityEngine;

/// <summary>
/// The overlay's rototiller button; a click opens the clear-plot popup. Like WaterButton, without
/// its swinging pail.
/// </summary>
public class TillButton : ExpandedPlotButton
{
	public override void Idle()
	{
		Undim();
		// Only Idle leaves the button usable.
		isEnabled = true;
	}

	public override void Active()
	{
		Undim();
		isEnabled = false;
	}

	public override void Inactive()
	{
		Dim();
		isEnabled = false;
	}
}
