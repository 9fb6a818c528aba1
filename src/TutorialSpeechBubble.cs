using UnityEngine;

/// <summary>
/// Lily's speech bubble: SetText reveals the text a letter at a time; a click finishes it at once.
/// The tap-anywhere hint, where the bubble has one, shows once the whole text is out.
/// </summary>
public class TutorialSpeechBubble : MonoBehaviour
{
	public tk2dTextMesh textMesh;
	public GameObject tapAnywhereToContinue;
	public float secondsPerLetter = 0.03f;
	
	private string text = "";
	protected int shownLength;
	protected float elapsed;
	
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
			// An inline colour code (^CRRGGBBAA) comes out whole, so it never shows half typed.
			if(text[shownLength] == '^' && shownLength + 1 < text.Length && text[shownLength + 1] == 'C')
			{
				shownLength = Mathf.Min(shownLength + 10, text.Length);
			}
			else
			{
				shownLength++;
			}
		}
		ShowText();
	}
	
	public void SetText(string _text)
	{
		text = _text;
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
	
	protected virtual void ShowText()
	{
		textMesh.text = text.Substring(0, shownLength);
		textMesh.Commit();
		if(tapAnywhereToContinue != null)
		{
			tapAnywhereToContinue.SetActive(!IsAnimating());
		}
	}
}
