using Extras;

/// <summary>
/// One line of a Conversation.
/// </summary>
public class Message {
	public enum Speaker {
		PLAYER,
		NEIGHBOR
	}
	
	public Speaker speaker;
	public string message;
	public string audio;				// Resources path of the voice clip, or null for none.
	public bool showIndicatorColors;	// Shows the neighbour's three colours beside the text.
	
	/// <summary>
	/// The neighbour's colours, set when the message is shown.
	/// </summary>
	[SerializationIgnore]
	public Flower.Color colorA, colorB, colorC;
}
