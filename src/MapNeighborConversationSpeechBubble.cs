using UnityEngine;

/// <summary>
/// The speech bubble of a map conversation (Prefabs/SpeechBubble, and SpeechBubbleRight for the
/// flipped side): the text comes out a letter at a time and then the voice line plays; a click
/// shows the rest at once. It can show the neighbour's three colours beside the text.
/// </summary>
public class MapNeighborConversationSpeechBubble : MonoBehaviour
{
	public enum Animation
	{
		SHOW_FADE_LETTER_THEN_SOUND
	}
	
	public tk2dTextMesh textMesh;
	public ColorIndicator colorIndicator;
	public float secondsPerLetter = 0.03f;
	
	private string text = "";
	private string audio;
	private int shownLength;
	private float elapsed;
	
	private void Update()
	{
		if(!IsAnimating())
		{
			return;
		}
		
		elapsed += Time.deltaTime;
		while(elapsed >= secondsPerLetter && IsAnimating())
		{
			elapsed -= secondsPerLetter;
			shownLength++;
		}
		ShowText();
	}
	
	public void SetIndicatorColors(Flower.Color colorA, Flower.Color colorB, Flower.Color colorC)
	{
		colorIndicator.SetColors(colorA, colorB, colorC);
	}
	
	public void SetText(string _text)
	{
		text = _text;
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
	/// SHOW_FADE_LETTER_THEN_SOUND is the only animation.
	/// </summary>
	public void Animate(int animation)
	{
		shownLength = 0;
		elapsed = 0f;
		ShowText();
	}
	
	public bool IsAnimating()
	{
		return shownLength < text.Length;
	}
	
	public void Clicked()
	{
		shownLength = text.Length;
		ShowText();
	}
	
	/// <summary>
	/// The voice line plays once, when the whole text is out.
	/// </summary>
	private void ShowText()
	{
		textMesh.text = text.Substring(0, shownLength);
		textMesh.Commit();
		if(!IsAnimating() && audio != null)
		{
			NGUITools.PlaySound(Resources.Load(audio, typeof(AudioClip)) as AudioClip);
			audio = null;
		}
	}
}
