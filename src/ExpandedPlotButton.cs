/*
 * Base class for expanded-plot buttons. It turns press, click and drag input messages into the
 * three public callbacks, switches between the up and down sprites, and shrinks the icon while
 * pressed. Subclasses supply the Idle, Active and Inactive states and set isEnabled, which gates
 * every callback.
 */
using UnityEngine;

public abstract class ExpandedPlotButton : MonoBehaviour
{
	public delegate void ButtonPressedDown (ExpandedPlotButton button);
	public delegate void ButtonClicked (ExpandedPlotButton button);
	public delegate void ButtonDragged (ExpandedPlotButton button);
	
	public ButtonPressedDown buttonPressedDown;
	public ButtonDragged buttonDragged;
	public ButtonClicked buttonClicked;
	
	public tk2dSprite buttonSprite;
	public string buttonUp;
	public string buttonDown;
	public GameObject icon;
	
	protected bool isEnabled;
	
	public abstract void Idle ();
	public abstract void Active ();
	public abstract void Inactive ();
	
	void OnPress (bool press)
	{
		// A release, or a press while disabled, restores the up sprite and full icon scale, so a
		// button that is disabled mid-press still resets.
		if (press && isEnabled) {
			buttonSprite.SetSprite(buttonDown);
			icon.transform.localScale = new Vector3(0.88f, 0.88f, 0.88f);
			
			if (buttonPressedDown != null) {
				buttonPressedDown(this);
			}
		} else {
			buttonSprite.SetSprite(buttonUp);
			icon.transform.localScale = new Vector3(1, 1, 1);
		}
	}
	
	void OnClick ()
	{
		if (buttonClicked != null && isEnabled) {
			buttonClicked(this);
		}
	}
	
	void OnDrag (Vector2 delta)
	{
		if (buttonDragged != null && isEnabled) {
			buttonDragged(this);
		}
	}
	
	protected virtual void Dim ()
	{
		// Swaps the shader on every tk2d sprite under this object; Undim switches them back to the
		// tk2d vertex-colour shader.
		foreach (tk2dBaseSprite sprite in gameObject.GetComponentsInChildren<tk2dBaseSprite>()) {
			sprite.renderer.material.shader = Shader.Find("Grayscale");
		}
	}
	
	protected virtual void Undim ()
	{
		foreach (tk2dBaseSprite sprite in gameObject.GetComponentsInChildren<tk2dBaseSprite>()) {
			sprite.renderer.material.shader = Shader.Find("tk2d/BlendVertexColor");
		}
	}
	
	public virtual void ShowIcon ()
	{
		icon.SetActive(true);
	}
	
	public virtual void HideIcon ()
	{
		icon.SetActive(false);
	}
}
