using Extras;

/// <summary>
/// A dialogue between the player and a neighbour, read from NeighborDefinitions.json: the speaker
/// prefabs of both sides and the messages in order.
/// </summary>
public class Conversation {
	public string key;
	public string prefab;			// Resources path of the player's speaker prefab.
	public string neighborPrefab;	// Resources path of the neighbour's speaker prefab.
	public Message[] messages;
	
	/// <summary>
	/// The neighbour this conversation belongs to; NeighborDataManager sets it after loading.
	/// </summary>
	[SerializationIgnore]
	public Neighbor neighbor;
}
