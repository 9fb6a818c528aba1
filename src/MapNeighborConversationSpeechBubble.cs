using UnityEngine;

/// <summary>
/// The speech bubble of a map conversation (Prefabs/SpeechBubble, and SpeechBubbleRight for the
/// flipped side): Lily's bubble without the tap-anywhere hint, whose voice line plays once the text
/// is out. It can show the neighbour's three colours beside the text.
/// </summary>
public class MapNeighborConversationSpeechBubble : TutorialSpeechBubble
{
	public enum Animation
	{
		SHOW_FADE_LETTER_THEN_SOUND
	}
	
	public ColorIndicator colorIndicator;
	
	private string audio;
	
	public void SetIndicatorColors(Flower.Color colorA, Flower.Color colorB, Flower.Color colorC)
	{
		colorIndicator.SetColors(colorA, colorB, colorC);
	}
	
	/// <summary>
	/// The Resources path of the voice line, or null for none.
	/// </summary>
	public void SetAudio(string _audio)
	{
		audio = _audio;
	}
	
	public void ShowIndicatorColors()
	{
		colorIndicator.gameObject.SetActive(true);
	}
	
	public void HideIndicatorColors()
	{
		colorIndicator.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// SHOW_FADE_LETTER_THEN_SOUND is the only animation: the text from its first letter, then the
	/// voice line.
	/// </summary>
	public void Animate(int animation)
	{
		shownLength = 0;
		elapsed = 0f;
		ShowText();
	}
	
	/// <summary>
	/// The voice line plays once, when the whole text is out.
	/// </summary>
	protected override void ShowText()
	{
		base.ShowText();
		if(!IsAnimating() && audio != null)
		{
			NGUITools.PlaySound(Resources.Load(audio, typeof(AudioClip)) as AudioClip);
			audio = null;
		}
	}
}
