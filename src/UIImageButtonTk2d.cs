using UnityEngine;

/// <summary>
/// An image button drawn with 2D Toolkit; it enables as UIButtonTk2d does.
/// </summary>
public class UIImageButtonTk2d : UIButtonTk2d
{
}
