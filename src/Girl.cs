/*
 * Handles the tappable helper character in the garden, which shows a rotating series of tips in a
 * thought bubble. Taps work only after Enable, which Awake calls once the tutorial is finished and
 * the game is not yet completed. While the bubble is visible, presses and clicks are ignored. The
 * class also counts how well the basket matches the current neighbor's three colors.
 */
using UnityEngine;

public class Girl : MonoBehaviour
{
	public delegate void BubbleClosed();
	public BubbleClosed bubbleClosed;

	public delegate void Tapped();
	public Tapped tapped;
	
	public GardenController gardenController;
	public ThoughtBubble thoughtBubble;
	public Transform scale;
	public tk2dBaseSprite color;
	public GameObject moreGames;
	
	public GameObject flowerCounter;
	public GameObject flowerCounterArrow;
	
	public GameObject moreGamesArrow;
	
	private bool isEnabled;
	private bool loseAdvicePlayed;
	private bool youNeedToCollectPlayed;
	private bool rememberPlayed;
	/// <summary>
	/// Static, so the next tip carries over between instances and scene loads for as long as the
	/// app runs.
	/// </summary>
	private static int filler = 0;
	
	private void Awake()
	{
		if(TutorialManager.IsTutorialFinished() && !PlayerDataSerializer.GetPlayerData().gameCompleted)
		{
			Enable();
		}
		
		thoughtBubble.closed += ThoughtBubbleClosed;
	}
	
	private void OnPress(bool press)
	{
		// Every press event first restores normal scale and color, so releasing the press always
		// undoes the pressed look.
		scale.transform.localScale = Vector3.one;
		color.color = Color.white;
		
		if(!isEnabled || thoughtBubble.IsVisible())
		{
			return;
		}
		
		if(press)
		{
			scale.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			color.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
	}
	
	private void OnClick()
	{
		if(isEnabled && !thoughtBubble.IsVisible())
		{
			NGUITools.PlaySound(Resources.Load("Sounds/Effects/BGM_PlayButton", typeof(AudioClip)) as AudioClip);
			
			ShowThoughtBubble();
			if(tapped != null)
			{
				tapped();
			}
		}
	}
	
	public void Enable()
	{
		isEnabled = true;
	}
	
	public void Disable()
	{
		isEnabled = false;
	}
	
	private void DisableObjects()
	{
		flowerCounterArrow.SetActive(false);
		moreGamesArrow.SetActive(false);
	}
	
	private void ResetZ(GameObject obj)
	{
		// Puts the object at z 0; MoveToFront below uses z -50 instead.
		Vector3 p1 = obj.transform.localPosition;
		p1.z = 0f;
		obj.transform.localPosition = p1;
	}
	
	private void MoveToFront(GameObject obj)
	{
		Vector3 p1 = obj.transform.localPosition;
		p1.z = -50f;
		obj.transform.localPosition = p1;
	}
	
	public void ShowThoughtBubble()
	{
		DisableObjects();
			
		// When the mystery-flower tip cannot apply, filler is already 1, so the same call falls
		// through and shows the plot tip.
		if(filler == 0)
		{		
			filler++;
			if(CanBuyMysteryFlower())
			{
				thoughtBubble.SetAction(ThoughtBubble.Action.MysteryFlower);
				thoughtBubble.SetText("To get new flowers and new colors, tap the Mystery Flower button.", -2f, 0.9f, 312);
				thoughtBubble.Play();
				return;
			}
		}
		if(filler == 1)
		{			
			filler++;
			thoughtBubble.SetAction(ThoughtBubble.Action.Plot);
			thoughtBubble.SetText("To plant new flowers, tap on any empty plot.", -8f, 1f, 296);
			thoughtBubble.Play();
			return;
		}
		if(filler == 2)
		{
			filler++;
			thoughtBubble.SetAction(ThoughtBubble.Action.None);
			thoughtBubble.SetText("To gather flowers, tap on any plot with flowers, then water and cut them!", -2f, 0.9f, 326);
			thoughtBubble.SetAudio(null);
			thoughtBubble.Play();
			return;
		}
		if(filler == 3)
		{
			filler++;
			thoughtBubble.SetAction(ThoughtBubble.Action.Market);
			thoughtBubble.SetText("If you run out of plots, you can buy more space in the Market.", -2f, 0.9f, 326);
			thoughtBubble.Play();
			return;
		}
		if(filler == 4)
		{			
			// After the fifth tip the cycle goes back to the first.
			filler = 0;
			thoughtBubble.SetAction(ThoughtBubble.Action.Play);
			thoughtBubble.SetText("To bring flowers to your friends, tap the Map button.", -6f, 1f, 343);
			thoughtBubble.Play();
			return;
		}
		filler = 0;
	}
	
	private Neighbor GetCurrentNeighbor()
	{
		return NeighborDataManager.GetNeighborWithIndex(PlayerDataSerializer.GetPlayerData().currentNeighbor);
	}
	
	private int GetCorrectFlowersForFriend()
	{
		Neighbor n = GetCurrentNeighbor();
		Basket b = PlayerDataSerializer.GetPlayerData().basket;
		
		if(n == null)
		{
			return -1;
		}
		
		// Counts how many of the neighbor's three colors are covered by at least one basket
		// flower, matching on either the primary or the secondary color. One flower whose primary
		// matches colorA and whose secondary matches colorC counts 2. The result is 0 to 3, or -1
		// when there is no current neighbor.
		bool hasColorA = false, hasColorB = false, hasColorC = false;
		for(int i = 0; i < b.slots.Length; i++)
		{
			Flower flower = FlowerDataManager.GetFlowerWithKey(b.slots[i].flower);
			if(flower != null)
			{
				if(flower.primaryColor == n.colorA || flower.secondaryColor == n.colorA)
				{
					hasColorA = true;
				} 
				if(flower.primaryColor == n.colorB || flower.secondaryColor == n.colorB)
				{
					hasColorB = true;
				}
				if(flower.primaryColor == n.colorC || flower.secondaryColor == n.colorC)
				{
					hasColorC = true;
				}
			}
		}
		
		int amt = 0;
		if(hasColorA)
		{
			amt++;
		}
		if(hasColorB)
		{
			amt++;
		}
		if(hasColorC)
		{
			amt++;
		}
		return amt;
	}
	
	private int GetWrongFlowersForFriend()
	{
		Neighbor n = GetCurrentNeighbor();
		Basket b = PlayerDataSerializer.GetPlayerData().basket;
		
		if(n == null)
		{
			return -1;
		}
		
		// Counts basket slots whose flower matches none of the three colors in either of its
		// colors; empty slots and unknown keys are not counted.
		int wrongFlowers = 0;
		for(int i = 0; i < b.slots.Length; i++)
		{
			Flower flower = FlowerDataManager.GetFlowerWithKey(b.slots[i].flower);
			if(flower != null && 
				flower.primaryColor != n.colorA && flower.secondaryColor != n.colorA &&
				flower.primaryColor != n.colorB && flower.secondaryColor != n.colorB &&
				flower.primaryColor != n.colorC && flower.secondaryColor != n.colorC)
			{
				wrongFlowers++;
			}
		}
		return wrongFlowers;
	}
	
	private string GetNeverBeenPlantedFlower()
	{
		return null;
	}
	
	private bool HasRequiredFlowers()
	{
		// True only when all three colors are covered; the -1 returned without a neighbor gives
		// false.
		return GetCorrectFlowersForFriend() >= 3;
	}
	
	private bool CanBuyMysteryFlower()
	{
		return gardenController.CanBuyMysteryFlower();
	}
	
	private void ThoughtBubbleClosed()
	{
		DisableObjects();
		if(bubbleClosed != null)
		{
			bubbleClosed();
		}
	}
	
	public void MoreGamesClicked()
	{
		// The more-games button closes the bubble only while its arrow is showing.
		if(moreGamesArrow.activeSelf)
		{
			thoughtBubble.CloseClicked();
		}
	}
}
