// Stand-in for NGUI (UIPanel, UIScrollView, SpringPanel, UIDragScrollView, UIWidget): the scrolling list's parts.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>Nothing scrolls here, so the view is always at its start.</summary>
	public void ResetPosition() { }
}

/// <summary>Springs a panel into place; nothing scrolls here, so a spring has always arrived and turns itself off.</summary>
public class SpringPanel : MonoBehaviour
{
	void Update() { enabled = false; }
}

public class UIDragScrollView : MonoBehaviour
{
}

public class UIWidget : MonoBehaviour
{
	/// <summary>Width in pixels.</summary>
	public int width = 100;
}
