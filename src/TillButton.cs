using UnityEngine;

/// <summary>
/// The overlay's rototiller button; a click opens the clear-plot popup. It dims and enables as the
/// cut button does.
/// </summary>
public class TillButton : CutButton
{
}
