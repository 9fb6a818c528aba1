/*
 * Shows one side's lines in a speech bubble that Awake creates from one of two prefabs, picked by
 * isSpeechBubbleFlipped. SetMessage pushes text, audio and indicator colors into the bubble and
 * starts its show animation. Clicked turns a first click during that animation into a skip, and
 * only later clicks are passed on through speakerClicked.
 */
using UnityEngine;

public class MapNeighborConversationSpeaker : MonoBehaviour 
{
	public delegate void SpeakerClicked( MapNeighborConversationSpeaker speaker );
	public SpeakerClicked speakerClicked;

	public Transform speechBubbleParent;
	/// <summary>
	/// Read in Awake, so it must already be set on the prefab when it is instantiated.
	/// </summary>
	public bool isSpeechBubbleFlipped;
	private MapNeighborConversationSpeechBubble speechBubble;
	private Message message;

	private void Awake()
	{
		string prefab = "Prefabs/SpeechBubble";

		if( isSpeechBubbleFlipped )
		{
			prefab = "Prefabs/SpeechBubbleRight";
		}

		GameObject speechBubbleGameObject = NGUITools.AddChild( speechBubbleParent.gameObject, (GameObject)Resources.Load( prefab, typeof(GameObject) ) );
		speechBubble = speechBubbleGameObject.GetComponent<MapNeighborConversationSpeechBubble>();
	}
	
	public void Show()
	{
		gameObject.SetActive( true );
	}
	
	public void Hide()
	{
		gameObject.SetActive( false );
	}

	public bool IsEnabled()
	{
		return gameObject.activeSelf;
	}

	public void SetMessage( Message _message )
	{
		message = _message;

		// use the colors from the neighbor conversation config
		speechBubble.SetIndicatorColors( message.colorA, message.colorB, message.colorC );

		speechBubble.SetText( message.message );
		speechBubble.SetAudio( message.audio );
		
		if( message.showIndicatorColors )
		{
			speechBubble.ShowIndicatorColors();
		}
		else
		{
			speechBubble.HideIndicatorColors();
		}

		speechBubble.Animate( ( int )MapNeighborConversationSpeechBubble.Animation.SHOW_FADE_LETTER_THEN_SOUND );
	}

	public void Clicked()
	{
		// if still animating then skip the remaining animation
		if( speechBubble.IsAnimating() )
		{
			speechBubble.Clicked();
		}
		else if( speakerClicked != null )
		{
			speakerClicked( this );
		}
	}
}
