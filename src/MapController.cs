using UnityEngine;

/// <summary>
/// Map scene controller: the neighbours' houses and their popups, panning the map, the result of a
/// visit (the neighbour recorded as defeated, its coins, the fireworks), the current neighbour's
/// conversation and the tutorial's map steps.
/// </summary>
public class MapController : MonoBehaviour, EscapeKeyHandler
{
	public Map map;
	public House home;
	public House[] houses;
	public MapNeighborConversation conversation;
	
	public TutorialRevamp3 tutorialRevamp3;
	public TutorialRevamp5 tutorialRevamp5;
	
	private void Awake()
	{
		home.housePressed += HousePressed;
		for(int i = 0; i < houses.Length; i++)
		{
			houses[i].housePressed += HousePressed;
		}
		
		tutorialRevamp3.Init();
		tutorialRevamp5.Init();
		
		EscapeKeyListener.Add(this);
	}
	
	private void Start()
	{
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		for(int i = 0; i < houses.Length; i++)
		{
			if(playerData.defeatedNeighbors.Contains(houses[i].neighborKey))
			{
				houses[i].ShowCheckmark();
			}
			// A locked neighbour opens once the map or everything is unlocked.
			Neighbor neighbor = NeighborDataManager.GetNeighborWithKey(houses[i].neighborKey);
			if(neighbor != null && neighbor.locked && !playerData.unlockMap && !playerData.unlockAll)
			{
				houses[i].DisableSelection();
				houses[i].EnableGrayscaleColorIndicator();
			}
		}
		
		// Back from a won visit: the win is recorded once, so a later return from the Garden does
		// not pay again.
		if(SceneDataManager.Contains("WonLastGame") && (bool)SceneDataManager.Get("WonLastGame"))
		{
			SceneDataManager.Delete("WonLastGame");
			RecordWin(GetHouse((string)SceneDataManager.Get("SelectedNeighbor")));
		}
		
		// The tutorial plays its own conversations.
		Neighbor current = NeighborDataManager.GetNeighborWithIndex(playerData.currentNeighbor);
		if(TutorialManager.IsTutorialFinished() && current != null && !playerData.neighborConversationPlayed)
		{
			conversation.SetConversation(current.conversation);
			conversation.conversationCompleted += ConversationCompleted;
			conversation.Show();
			conversation.Begin();
		}
		
		tutorialRevamp3.PostStart();
		tutorialRevamp5.PostStart();
		
		gameObject.GetComponent<FadeWait>().done = true;
	}
	
	private void OnDestroy()
	{
		EscapeKeyListener.Remove(this);
	}
	
	private House GetHouse(string neighborKey)
	{
		for(int i = 0; i < houses.Length; i++)
		{
			if(houses[i].neighborKey == neighborKey)
			{
				return houses[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// The first win pays the neighbour's coinReward, a win over a defeated neighbour its
	/// subsequentCoinReward.
	/// </summary>
	private void RecordWin(House house)
	{
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		Neighbor neighbor = NeighborDataManager.GetNeighborWithKey(house.neighborKey);
		if(playerData.defeatedNeighbors.Contains(neighbor.key))
		{
			CoinManager.AddReal(neighbor.subsequentCoinReward);
		}
		else
		{
			playerData.defeatedNeighbors.Add(neighbor.key);
			CoinManager.AddReal(neighbor.coinReward);
		}
		PlayerDataSerializer.Serialize();
		house.PlayFireworks();
	}
	
	private void HousePressed(House house)
	{
		if(house == home)
		{
			FadeOverlay.FadeToScene("Garden");
			return;
		}
		
		house.Select();
		GameObject go = NGUITools.AddChild(Camera.main.gameObject, Resources.Load("Prefabs/MapNeighborPopup") as GameObject);
		go.transform.localPosition += new Vector3(0f, 0f, 500f);
		MapNeighborPopup popup = go.GetComponent<MapNeighborPopup>();
		popup.closed += delegate(MapNeighborPopup popup2, string neighborKey, bool win)
		{
			house.Deselect();
			if(win)
			{
				RecordWin(house);
			}
		};
		popup.SetNeighbor(NeighborDataManager.GetNeighborWithKey(house.neighborKey));
	}
	
	private void ConversationCompleted(string key)
	{
		conversation.conversationCompleted -= ConversationCompleted;
		conversation.Hide();
		PlayerDataSerializer.GetPlayerData().neighborConversationPlayed = true;
		PlayerDataSerializer.Serialize();
	}
	
	// TOUCH: a drag on the map pans the camera against the finger; letting go eases it back into
	// the map's bounds.
	private void OnDrag(Vector2 delta)
	{
		map.Pan(new Vector3(-delta.x, -delta.y, 0f));
	}
	
	private void OnPress(bool pressed)
	{
		if(!pressed)
		{
			map.RestrictToBounds(true);
		}
	}
	
	// INTERFACE EscapeKeyHandler
	public bool EscapeKeyPressed()
	{
		FadeOverlay.FadeToScene("Garden");
		return true;
	}
}
