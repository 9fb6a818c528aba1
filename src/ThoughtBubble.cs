using UnityEngine;

/// <summary>
/// The girl's hint bubble: a text, and an action button that does what the hint tells of (opens
/// the mystery flower, an empty plot of the sector, the market, or the map). It is inactive while
/// hidden, since an active bubble holds back the animals.
/// </summary>
public class ThoughtBubble : MonoBehaviour
{
	public enum Action { None, MysteryFlower, Plot, Market, Play }
	
	public delegate void Closed ();
	public Closed closed;
	
	public GardenController gardenController;
	public tk2dTextMesh textMesh;
	public tk2dSlicedSprite background;
	public GameObject actionButton;
	
	private Action action;
	private AudioClip audioClip;
	
	public bool IsVisible ()
	{
		return gameObject.activeSelf;
	}
	
	public void SetAction (Action _action)
	{
		action = _action;
	}
	
	/// <summary>
	/// Places the text at offsetY with the given scale, in a bubble of the given width.
	/// </summary>
	public void SetText (string text, float offsetY, float scale, int width)
	{
		textMesh.text = text;
		textMesh.transform.localPosition = new Vector3(0f, offsetY, textMesh.transform.localPosition.z);
		textMesh.transform.localScale = new Vector3(scale, scale, 1f);
		textMesh.Commit();
		background.dimensions = new Vector2(width, background.dimensions.y);
	}
	
	public void SetAudio (AudioClip clip)
	{
		audioClip = clip;
	}
	
	public void Play ()
	{
		actionButton.SetActive(action != Action.None);
		gameObject.SetActive(true);
		NGUITools.PlaySound(audioClip);
	}
	
	public void CloseClicked ()
	{
		gameObject.SetActive(false);
		if (closed != null)
			closed();
	}
	
	public void ActionClicked ()
	{
		CloseClicked();
		if (action == Action.MysteryFlower) {
			gardenController.MysteryFlowerClicked();
		} else if (action == Action.Plot) {
			foreach (GardenPlot plot in gardenController.GetCurrentSector().plots) {
				if (plot.IsEmpty()) {
					plot.SendMessage("OnClick");
					return;
				}
			}
		} else if (action == Action.Market) {
			gardenController.MarketClicked();
		} else if (action == Action.Play) {
			gardenController.MapClicked();
		}
	}
}
