using UnityEngine;

/// <summary>
/// The overlay's cut button; a drag from it hands the touch to the shears. Like WaterButton,
/// without its swinging pail.
/// </summary>
public class CutButton : ExpandedPlotButton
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
