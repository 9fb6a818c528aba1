/*
 * Runs a two-sided dialogue between the player and a neighbor. SetConversation instantiates a
 * speaker prefab for each side under its parent and destroys any pair left from an earlier
 * conversation. Begin then shows message 0, and ShowMessage activates only the speaker who owns
 * the current message. A click reaches SpeakerClicked, where showNextMessageAfterMessage may stop
 * the advance; otherwise ShowNextMessage moves on, or raises conversationCompleted with the
 * conversation key after the last message. SetConversation has to run before Begin, ShowMessage or
 * any click, because those read conversation and both speakers.
 */
using UnityEngine;

public class MapNeighborConversation : MonoBehaviour 
{
	public Transform playerParent;
	public Transform neighborParent;
	private MapNeighborConversationSpeaker player;
	private MapNeighborConversationSpeaker neighbor;
	private Conversation conversation;
	private int current;

	public delegate void ConversationCompleted( string key );
	public ConversationCompleted conversationCompleted;

	public delegate void ShowNextMessageAfterMessage( Message message, ref bool show );
	public ShowNextMessageAfterMessage showNextMessageAfterMessage;

	private void OnClick()
	{
		// The player is checked first, so if both speakers were active only the player would
		// receive the click.
		if( player != null && player.IsEnabled() )
		{
			player.Clicked();
		}
		else if( neighbor != null && neighbor.IsEnabled() )
		{
			neighbor.Clicked();
		}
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

	public void SetConversation( Conversation _conversation )
	{
		// clear out from a previous conversation

		if( player != null )
		{
			GameObject.Destroy( player.gameObject );
			// Unity's Destroy takes effect at the end of the frame, so the field is cleared here
			// rather than relying on the object vanishing.
			player = null;
		}

		if( neighbor != null )
		{
			GameObject.Destroy( neighbor.gameObject );
			neighbor = null;
		}

		//  setup a new conversation

		conversation = _conversation;

		// The loaded prefab must carry a MapNeighborConversationSpeaker on its root; otherwise the
		// next line gives null and subscribing on the line after throws.
		GameObject playerGameObject = NGUITools.AddChild( playerParent.gameObject, (GameObject)Resources.Load( conversation.prefab, typeof(GameObject) ) );
		player = playerGameObject.GetComponent<MapNeighborConversationSpeaker>();
		player.speakerClicked += SpeakerClicked;

		GameObject neighborGameObject = NGUITools.AddChild( neighborParent.gameObject, (GameObject)Resources.Load( conversation.neighborPrefab, typeof(GameObject) ) );
		neighbor = neighborGameObject.GetComponent<MapNeighborConversationSpeaker>();
		neighbor.speakerClicked += SpeakerClicked;
	}
	
	public void Begin()
	{
		ShowMessage( 0 );
	}

	public void ShowNextMessage()
	{
		int index = current + 1;

		// With 3 messages and current at 2, index 3 is not below 3, so completion fires; current
		// stays 2, so each later call fires completion again.
		if( index < conversation.messages.Length )
		{
			ShowMessage( current + 1 );
		}
		else
		{
			if( conversationCompleted != null )
			{
				conversationCompleted( conversation.key );
			}
		}
	}

	public void ShowMessage( int index )
	{
		current = index;

		// An out-of-range index still updates current but shows nothing and leaves both speakers
		// as they were.
		if( current < conversation.messages.Length )
		{
			Message message = conversation.messages[ current ];
			// The neighbor's three colors are written onto the message before any speaker displays
			// it.
			message.colorA = conversation.neighbor.colorA;
			message.colorB = conversation.neighbor.colorB;
			message.colorC = conversation.neighbor.colorC;

			if( message.speaker == Message.Speaker.PLAYER )
			{
				player.Show();
				neighbor.Hide();
				player.SetMessage( message );
			}
			else
			{
				player.Hide();
				neighbor.Show();
				neighbor.SetMessage( message );
			}
		}
	}

	private void SpeakerClicked( MapNeighborConversationSpeaker speaker )
	{
		bool show = true;

		// ask callback if the current message should be followed by the next message

		if( showNextMessageAfterMessage != null )
		{
			// A handler can set show to false to keep the current message on screen until
			// something else calls ShowNextMessage or ShowMessage.
			showNextMessageAfterMessage( conversation.messages[ current ], ref show );
		}

		if( show )
		{
			ShowNextMessage();
		}
	}
}
