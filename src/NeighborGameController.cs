/*
 * Runs one turn-based match in which the player drops basket flowers on three lanes to fight gloom
 * clouds, turning NeighborGame's model events into animation, sound and character reactions.
 * NeighborGame raises events for created, advanced, pushed-back, merged and attacked clouds and
 * for game over. The handlers only queue these per lane, and the two Process coroutines later play
 * the queues back and clear them. Input arrives through FlowerHoveredOverRegion as a stored
 * snapshot that LateUpdate reads each frame, and a successful drop calls PlayerTurn and then
 * FinishAttack, which plays the player results, runs the AI turn and plays its results. Setup must
 * run first, and isProcessingTurn and isGameOver gate input and popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NeighborGameController : MonoBehaviour
{
	/// <summary>
	/// Multiplied by NGUITools.soundVolume in Awake, so effect volumes are fixed when the component
	/// wakes.
	/// </summary>
	private const float SoundEffectVolume = 1f;

	/// <summary>
	/// View-side clouds per lane. Setup creates lists only for the three entries of regions, so
	/// indexing with any other Region throws. HighlightRegions reads the counts to decide which
	/// lanes can be targeted.
	/// </summary>
	private Dictionary<Region, List<GloomCloud>> regionClouds = new Dictionary<Region, List<GloomCloud>> ();
	/// <summary>
	/// Maps each model cloud to its on-screen object. Entries are added when a create event is
	/// played and removed on merge or destruction, and the push-back and attack loops index it
	/// directly.
	/// </summary>
	private Dictionary<NeighborGame.Cloud, GloomCloud> gloomClouds = new Dictionary<NeighborGame.Cloud, GloomCloud> ();
	/// <summary>
	/// A struct held in a field, so its members and Clear change this stored copy directly.
	/// </summary>
	private HoverRegionInfo hoverInfo = new HoverRegionInfo ();
	/// <summary>
	/// This and the next four queues are filled by the NeighborGame event handlers.
	/// ProcessAITurnEventData drains create and advance, and ProcessPlayerTurnEventData drains
	/// pushBack, merge and attack.
	/// </summary>
	private Dictionary<NeighborGame.Region, List<CreateCloud>> create = new Dictionary<NeighborGame.Region, List<CreateCloud>> ();
	private Dictionary<NeighborGame.Region, List<AdvanceCloud>> advance = new Dictionary<NeighborGame.Region, List<AdvanceCloud>> ();
	private Dictionary<NeighborGame.Region, List<PushBackCloud>> pushBack = new Dictionary<NeighborGame.Region, List<PushBackCloud>> ();
	private Dictionary<NeighborGame.Region, List<MergeCloud>> merge = new Dictionary<NeighborGame.Region, List<MergeCloud>> ();
	private Dictionary<NeighborGame.Region, List<AttackCloud>> attack = new Dictionary<NeighborGame.Region, List<AttackCloud>> ();
	private List<string> flowers = new List<string> ();
	/// <summary>
	/// Tally of successful uses per flower key, incremented in HighlightRegions when a drop is
	/// accepted.
	/// </summary>
	private Dictionary<string, int> flowersUsed = new Dictionary<string, int> ();

    public PlayerWon playerWon;
    public PlayerLost playerLost;
	public PlayerAttacked playerAttacked;
	public StartedProcessingPlayerTurn startedProcessingPlayerTurn;
	public FinishedProcessingAITurn finishedProcessingAITurn;
	public CoinDisplay coinDisplay;

	public NeighborGame neighborGame;
	public NeighborBasket neighborBasket;
	private Basket basket;

	public Transform neighborParent;
	public Transform regionParent;
	public Region[] regions;
	public Transform[] cloudParent;

	public Vase vase;

	public GameObject itsYourTurnPopup;
	public MessageDisplay messageDisplay;
	public YouWinDialog youWinDialog;
	public Transform winBurstParticleParent;
	public Rainbow rainbow;

	public YouLoseDialog youLoseDialog;
	public YouLoseClouds youLoseClouds;
	public GameObject[] wiltedFlowers;
	public OutOfFlowersPopup outOfFlowersPopup;
	public GameObject outOfFlowersPopupBlocker;

	/// <summary>
	/// True while either Process coroutine runs. HighlightRegions ignores hovers and drops then,
	/// and LateUpdate shows the "too soon" message instead.
	/// </summary>
	private bool isProcessingTurn;

	private Neighbor neighbor;
	private GameObject background;

	private NeighborCharacter neighborCharacter;
	/// <summary>
	/// Count of accepted deliveries, which picks the character's reaction lines in LateUpdate.
	/// </summary>
	private int flowersReceived;
	private int turnCount;

	private bool isGameOver;
	/// <summary>
	/// Lets the surprise reaction play once while all three lanes stay past index 2, and resets
	/// when any lane falls back.
	/// </summary>
	private bool hasPlayedSurprise;

	/// <summary>
	/// Fade state is read by Update. Lose sets the fade-out flag, and Win sets the fade-in flag
	/// together with the delay.
	/// </summary>
	private bool shouldFadeOutMusic;
	private float fadeOutTimeElapsed;
	private float fadeOutDuration = 5f;

	private bool shouldFadeInMusic;
	private float fadeInDelay;
	private float fadeInTimeElapsed;
	private float fadeInDuration = 1.5f;
	private float fadeInInitialValue = 0.2f;

	private AudioSource smallCloudAudioSource;
	private AudioSource mediumCloudAudioSource;
	private AudioSource largeCloudAudioSource;
	private AudioSource smallBurstAudioSource;
	private AudioSource largeBurstAudioSource;
	private AudioSource whiteBurstAudioSource;
	private AudioSource haloAudioSource;

	/// <summary>
	/// Latched the first time any advance reaches index 1 or more, so that character line plays
	/// once per match.
	/// </summary>
	private bool gloomCloudAdvancedPastStartingPosition;

	/// <summary>
	/// Adds seven AudioSources to this GameObject, one per effect clip loaded from Resources.
	/// playOnAwake is off, so each sounds only when Play is called. The coin display stays hidden
	/// until Win or Lose.
	/// </summary>
	private void Awake ()
	{
		coinDisplay.gameObject.SetActive (false);
		
		smallCloudAudioSource = gameObject.AddComponent<AudioSource> ();
		smallCloudAudioSource.clip = (AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_SmallCloudAppear", typeof(AudioClip));
		smallCloudAudioSource.volume = SoundEffectVolume * NGUITools.soundVolume;
		smallCloudAudioSource.playOnAwake = false;
		
		mediumCloudAudioSource = gameObject.AddComponent<AudioSource> ();
		mediumCloudAudioSource.clip = (AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_MediumCloudAppear", typeof(AudioClip));
		mediumCloudAudioSource.volume = SoundEffectVolume * NGUITools.soundVolume;
		mediumCloudAudioSource.playOnAwake = false;
		
		largeCloudAudioSource = gameObject.AddComponent<AudioSource> ();
		largeCloudAudioSource.clip = (AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_LargeCloudAppear", typeof(AudioClip));
		largeCloudAudioSource.volume = SoundEffectVolume * NGUITools.soundVolume;
		largeCloudAudioSource.playOnAwake = false;
		
		smallBurstAudioSource = gameObject.AddComponent<AudioSource> ();
		smallBurstAudioSource.clip = (AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_SmallDelightBurst", typeof(AudioClip));
		smallBurstAudioSource.volume = SoundEffectVolume * NGUITools.soundVolume;
		smallBurstAudioSource.playOnAwake = false;
		
		largeBurstAudioSource = gameObject.AddComponent<AudioSource> ();
		largeBurstAudioSource.clip = (AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_LargeDelightBurst", typeof(AudioClip));
		largeBurstAudioSource.volume = SoundEffectVolume * NGUITools.soundVolume;
		largeBurstAudioSource.playOnAwake = false;
		
		whiteBurstAudioSource = gameObject.AddComponent<AudioSource> ();
		whiteBurstAudioSource.clip = (AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_FlashWhiteFlower", typeof(AudioClip));
		whiteBurstAudioSource.volume = SoundEffectVolume * NGUITools.soundVolume;
		whiteBurstAudioSource.playOnAwake = false;
		
		haloAudioSource = gameObject.AddComponent<AudioSource> ();
		haloAudioSource.clip = (AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_DangerHalo", typeof(AudioClip));
		haloAudioSource.volume = SoundEffectVolume * NGUITools.soundVolume;
		haloAudioSource.playOnAwake = false;
	}
	
	/// <summary>
	/// Drives the music fades. Fade-out lerps 1 to 0 over 5 s: 2.5 s in gives 0.5, and it stops
	/// once the value reaches 0. Fade-in waits fadeInDelay and then lerps 0.2 to 1 over 1.5 s: with
	/// a delay of 2 and 2.75 s elapsed, t is 0.5 and the volume is 0.6. Elapsed time is added after
	/// the volume is set, so the first frame uses the start value.
	/// </summary>
	private void Update ()
	{
		float duration = fadeOutDuration;
		float initialValue = 1f;
		float finalValue = 0f;
		
		if (shouldFadeOutMusic) {
			// The duration check avoids a division by zero and jumps straight to the final value.
			float currentValue = Mathf.Lerp (initialValue, finalValue, (duration > 0f ? Mathf.Clamp01 (fadeOutTimeElapsed / duration) : 1f));
			MusicManager.SetFadeVolume (currentValue);
			
			fadeOutTimeElapsed += Time.deltaTime;
			
			if (currentValue <= 0) {
				shouldFadeOutMusic = false;
			}
		}
		
		initialValue = fadeInInitialValue;
		finalValue = 1f;
		duration = fadeInDuration;
		if (shouldFadeInMusic) {
			// Volume is left alone during the delay. Win has already set it to fadeInInitialValue.
			if (fadeInTimeElapsed >= fadeInDelay) {
				float time = fadeInTimeElapsed - fadeInDelay;
				float currentValue = Mathf.Lerp (initialValue, finalValue, (duration > 0f ? Mathf.Clamp01 (time / duration) : 1f));
				MusicManager.SetFadeVolume (currentValue);
			}
			
			fadeInTimeElapsed += Time.deltaTime;
			
			if (fadeInTimeElapsed >= fadeInDelay + fadeInDuration) {
				shouldFadeInMusic = false;
			}
		}
	}

	/// <summary>
	/// LateUpdate runs after every Update of the frame, so it sees the latest hover snapshot. All
	/// lanes are unhighlighted first, and only those matching the current hover get highlighted
	/// again.
	/// </summary>
	private void LateUpdate ()
	{
		for (int i = 0; i < regions.Length; i++) {
			regions [i].Unhighlight ();
		}
		
		Region region = hoverInfo.region;
		NeighborFlower neighborFlower = hoverInfo.neighborFlower;
		// Null when nothing is held. HighlightRegions dereferences flower, so a non-null region
		// must come with a flower.
		Flower flower = neighborFlower != null ? neighborFlower.GetFlower () : null;
		bool created = hoverInfo.created;
		bool attack = hoverInfo.attack;
		
		bool didAttack = false;
		// A drop. The dragged object is destroyed and the snapshot cleared, but the local copies
		// above keep their values for the rest of this frame. Unity defers the actual destruction,
		// so its transform is still readable below.
		if (attack) {
			Destroy (hoverInfo.neighborFlower.gameObject);
			hoverInfo.Clear ();
			
			messageDisplay.Hide ();
		}
		
		// A flower just taken out of the basket is subtracted once. Clearing created keeps later
		// frames from subtracting it again.
		if (created && flower != null) {
			hoverInfo.created = false;
			basket.SubtractFlower (flower.key, 1);
			neighborBasket.RefreshValues ();
		}
		
		HighlightRegions (region, flower, attack, ref didAttack);
		
		// The drop was not accepted, so the flower goes back into the basket and flies home. A
		// message is shown only if it was released over a lane, and the wording depends on whether
		// a turn is still playing.
		if (!created && attack && !didAttack) {
			basket.AddFlower (flower.key, 1);
			
			Vector3 position = neighborFlower != null ? neighborFlower.gameObject.transform.position : Vector3.zero;
			Vector3 localScale = neighborFlower != null ? neighborFlower.gameObject.transform.localScale : Vector3.zero;
			neighborBasket.ZipFlower (flower, position, localScale);
			
			if (region != null && !isGameOver) {
				if (isProcessingTurn) {
					NGUITools.PlaySound ((AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_DialogOopsTooSoon", typeof(AudioClip)));
					messageDisplay.Show ("Oops - too soon.", 3f);
				} else {
					NGUITools.PlaySound ((AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_DialogOopsWrongColor", typeof(AudioClip)));
					messageDisplay.Show ("Oops - wrong color.", 3f);
				}
			}
		}
		
		// White flowers take priority over size. Every fifth delivery adds a look-down. The first
		// and second deliveries have their own lines. After that, a staggering character speaks
		// only on odd counts such as 3, 5 and 7, and otherwise on every delivery.
		if (attack && didAttack) {
			flowersReceived++;

			if (flower.primaryColor == Flower.Color.White || flower.secondaryColor == Flower.Color.White) {
				neighborCharacter.PlaySmile ();
			} else if (flower.group.category == FlowerGroup.Category.Small) {
				neighborCharacter.PlaySmileSize1 ();
			} else if (flower.group.category == FlowerGroup.Category.Large) {
				neighborCharacter.PlaySmileSize2 ();
			} else if (flower.group.category == FlowerGroup.Category.Special) {
				neighborCharacter.PlayBigSmile ();
			}

			if (flowersReceived % 5 == 0) {
				neighborCharacter.PlayLookDown (true);
			}

			if (flowersReceived == 1) {
				neighborCharacter.PlayFirstFlowerDelivered ();
			} else if (flowersReceived == 2) {
				neighborCharacter.PlaySecondFlowerDelivered ();
			} else if (!neighborCharacter.StaggerFlowerDeliveredAudioPlayback () || (neighborCharacter.StaggerFlowerDeliveredAudioPlayback () && flowersReceived % 2 == 1)) {
				neighborCharacter.PlayFlowerDelivered ();
			}
		}
	}

	/// <summary>
	/// Stores the neighbor and basket, spawns the character prefab, builds NeighborGame from the
	/// neighbor's settings and subscribes the six handlers. It also colors lanes A, B and C and
	/// creates their cloud lists. The match itself starts through Setup2 only when valid is true.
	/// </summary>
	public void Setup (Neighbor _neighbor, Basket _basket, GameObject bg, bool valid, bool firstTime, float _basketPercentage, float _colorAPercentage, float _colorBPercentage, float _colorCPercentage, float _redLine)
	{
		neighbor = _neighbor;
		basket = _basket;
		background = bg;

		neighborCharacter = NGUITools.AddChild (neighborParent.gameObject, (GameObject)Resources.Load (neighbor.prefab, typeof(GameObject))).GetComponent<NeighborCharacter> ();
		neighborCharacter.PlaySadHold ();

		neighborGame = new NeighborGame (neighbor.spaces, neighbor.minClouds, neighbor.maxClouds, neighbor.minCloudStrength, neighbor.maxCloudStrength, neighbor.spawnChance1, neighbor.spawnChance2, neighbor.spawnChance3, neighbor.presetClouds);
		neighborGame.gameOver += GameOver;
		neighborGame.cloudCreated += CloudCreated;
		neighborGame.cloudAdvanced += CloudAdvanced;
		neighborGame.cloudPushedBack += CloudPushedBack;
        neighborGame.cloudMerged += CloudMerged;
		neighborGame.cloudAttacked += CloudAttacked;

		// Indices 0, 1 and 2 of regions stand for model lanes A, B and C throughout, as the two
		// GetRegion overloads show, so at least three entries are required.
		regions [0].SetColor (neighbor.colorA);
		regions [1].SetColor (neighbor.colorB);
		regions [2].SetColor (neighbor.colorC);

		regionClouds [regions [0]] = new List<GloomCloud> ();
		regionClouds [regions [1]] = new List<GloomCloud> ();
		regionClouds [regions [2]] = new List<GloomCloud> ();

		youWinDialog.dialogClosed += GoHomeClicked;

		outOfFlowersPopup.playAgainClicked += PlayAgainClicked;
		outOfFlowersPopup.goHomeClicked += GoHomeClicked;

		// Prepare basket flowers and amounts, flowers is List of of amount_flowersKey strings
		for (int i = 0; i < basket.slots.Length; i++) {
			BasketSlot slot = basket.slots [i];
			int amount = slot.amount;
			if (slot.amount > 0 && !string.IsNullOrEmpty (slot.flower)) {
				flowers.Add (amount + "_" + slot.flower);
			}
		}
		
		if (valid) {
			StartCoroutine (Setup2 (firstTime));
		}
	}

	/// <summary>
	/// Shows the blocker during the intro line, then waits for the clip length clamped to 0–3 s
	/// plus 0.3 s. A 4.2 s clip gives 3.3 s, and a 1.0 s clip gives 1.3 s. The opening AI turn then
	/// creates the first clouds.
	/// </summary>
	private IEnumerator Setup2 (bool firstTime)
	{
		outOfFlowersPopupBlocker.SetActive (true);
		
		float delay = 0f;
		if (firstTime) {
			delay = neighborCharacter.PlayFirstVisit ();
		} else {
			delay = neighborCharacter.PlayRetry ();
		}
		delay = Mathf.Clamp (delay, 0f, 3f);
		delay += 0.3f;
		yield return new WaitForSeconds (delay);

		neighborCharacter.PlayFirstGloomCloudCreated ();
		
		outOfFlowersPopupBlocker.SetActive (false);
		
		neighborGame.AITurn ();
		// The coroutine reads the queues before its first yield, so it plays only the events
		// raised during the AITurn call above.
		StartCoroutine (ProcessAITurnEventData ());
	}

	/// <summary>
	/// Called through Invoke by its string name, so renaming it breaks the scheduled calls.
	/// </summary>
	private void ShowItsYourTurnPopup ()
	{
		// Do not show "it's your turn" popup if a flower is picked up
		if (hoverInfo.neighborFlower != null) {
			return;
		}

		// Do not show popup if game is over
		if (isGameOver) {
			return;
		}

		// Tutorial had to complete first
		if (!TutorialManager.IsTutorialFinished ()) {
			return;
		}
		
		itsYourTurnPopup.SetActive (true);
	}

	private void HideItsYourTurnPopup ()
	{
		itsYourTurnPopup.SetActive (false);
	}

	/// <summary>
	/// Decides which lanes a held flower over region would affect, highlights them and, on a drop,
	/// applies the attacks. A pure white flower pushes back the hovered lane. White plus a color
	/// matching the lane pushes back and then dissolves that lane. A single matching color
	/// dissolves it. Two colors with one matching dissolve the hovered lane and the lane of the
	/// other color. Any effect needs clouds in a target lane.
	/// </summary>
	private void HighlightRegions (Region region, Flower flower, bool attack, ref bool didAttack)
	{
		if (region == null) {
			return;
		}
		
		if (isProcessingTurn) {
			return;
		}
		
		if (isGameOver) {
			return;
		}
		
		int dissolveDamage = 0;
		int pushBackDamage = 0;
		// Damage comes from game variables with defaults of 1/1 for small and 2/2 for large and
		// special. Any other category leaves both values at 0.
		if (flower.group.category == FlowerGroup.Category.Small) {
			dissolveDamage = GameVariablesManager.GetValueOrDefault (GameVariableID.Neighbor_SmallFlower_Damage, 1);
			pushBackDamage = GameVariablesManager.GetValueOrDefault (GameVariableID.Neighbor_WhiteSmallFlower_PushBack, 1);
		} else if (flower.group.category == FlowerGroup.Category.Large) {
			dissolveDamage = GameVariablesManager.GetValueOrDefault (GameVariableID.Neighbor_LargeFlower_Damage, 2);
			pushBackDamage = GameVariablesManager.GetValueOrDefault (GameVariableID.Neighbor_WhiteLargeFlower_PushBack, 2);
		} else if (flower.group.category == FlowerGroup.Category.Special) {
			dissolveDamage = GameVariablesManager.GetValueOrDefault (GameVariableID.Neighbor_SpecialFlower_Damage, 2);
			pushBackDamage = GameVariablesManager.GetValueOrDefault (GameVariableID.Neighbor_WhiteSpecialFlower_PushBack, 2);
		}

		// Check for attacks
		Flower.Color primaryColor = flower.primaryColor;
		Flower.Color secondaryColor = flower.secondaryColor;
		
		List<Region> regions = new List<Region> ();
		List<NeighborGame.AttackType> attackTypes = new List<NeighborGame.AttackType> ();
		
		// White is tested before lane color, so a white flower never takes the single-color or
		// two-color branches.
		if (primaryColor == Flower.Color.White && secondaryColor == Flower.Color.None) {
			// Special case: if primary color is white, white attack
			if (regionClouds [region].Count > 0) {
				regions.Add (region);
				attackTypes.Add (NeighborGame.AttackType.PushBack);
			}
		} else if (primaryColor == Flower.Color.White || secondaryColor == Flower.Color.White) {
			// White plus highlightedColor attack
			Flower.Color dualColor = primaryColor;
			if (primaryColor == Flower.Color.White) {
				dualColor = secondaryColor;
			}
			
			if (dualColor == region.GetColor ()) {
				if (regionClouds [region].Count > 0) {
					regions.Add (region);
					attackTypes.Add (NeighborGame.AttackType.PushBack);

					regions.Add (region);
					attackTypes.Add (NeighborGame.AttackType.Dissolve);
				}
			}
		} else if (primaryColor == region.GetColor () && secondaryColor == Flower.Color.None) {
			if (regionClouds [region].Count > 0) {
				regions.Add (region);
				attackTypes.Add (NeighborGame.AttackType.Dissolve);
			}
		} else if (primaryColor == region.GetColor () || secondaryColor == region.GetColor ()) {
			Flower.Color color = primaryColor;
			if (primaryColor == region.GetColor ()) {
				color = secondaryColor;
			}
			
			// First lane painted the flower's other color, or null if no lane has it.
			Region otherRegion = null;
			for (int i = 0; i < this.regions.Length; i++) {
				if (this.regions [i].GetColor () == color) {
					otherRegion = this.regions [i];
					break;
				}
			}
			
			// Together the two flags mean that the hovered lane or the other lane has clouds. With
			// no other lane, only the hovered lane counts. Both lanes are targeted even if one of
			// them is empty.
			bool allLanesHaveClouds = false;
			bool eitherLaneHasClouds = false;
			if (regionClouds [region].Count > 0) {
				if (otherRegion == null || (otherRegion != null && regionClouds [otherRegion].Count > 0)) {
					allLanesHaveClouds = true;
				}
			}
			if (otherRegion != null) {
				if (regionClouds [region].Count > 0 || regionClouds [otherRegion].Count > 0) {
					eitherLaneHasClouds = true;
				}
			}
			
			if (allLanesHaveClouds || eitherLaneHasClouds) {
				regions.Add (region);
				attackTypes.Add (NeighborGame.AttackType.Dissolve);

				if (otherRegion != null) {
					regions.Add (otherRegion);
					attackTypes.Add (NeighborGame.AttackType.Dissolve);
				}
			}
		}
		
		if (regions.Count > 0) {
			for (int i = 0; i < regions.Count; i++) {
				regions [i].Highlight ();
			}

			// PlayerTurn is called once per listed entry in list order, so white plus a color
			// pushes back before it dissolves the same lane.
			if (attack) {
				didAttack = true;
				
				for (int i = 0; i < regions.Count; i++) {
					NeighborGame.AttackType type = attackTypes [i];
					if (type == NeighborGame.AttackType.Dissolve) {
						neighborGame.PlayerTurn (GetRegion (regions [i]), type, dissolveDamage);
					} else if (type == NeighborGame.AttackType.PushBack) {
						neighborGame.PlayerTurn (GetRegion (regions [i]), type, pushBackDamage);
					}
				}

				if (!flowersUsed.ContainsKey (flower.key)) {
					flowersUsed [flower.key] = 0;
				}
				
				flowersUsed [flower.key]++;
				vase.AddFlower (flower.key);
				turnCount++;
				
				// Started after the PlayerTurn calls so the queues it plays are already filled.
				StartCoroutine (FinishAttack ());
				
				neighborCharacter.PlaySmile ();
			}
		}
	}

	/// <summary>
	/// Plays the player's results, then runs the AI turn. The AI playback is skipped if GameOver
	/// fired during either turn.
	/// </summary>
	private IEnumerator FinishAttack ()
	{
		yield return StartCoroutine (ProcessPlayerTurnEventData ());
		neighborGame.AITurn ();
		if (!isGameOver) {
			yield return StartCoroutine (ProcessAITurnEventData ());
		}
	}

	/// <summary>
	/// Plays one AI turn. It thaws frozen clouds in lanes that advance, tweens each advance over
	/// 0.4 s and checks the surprise. It then spawns new clouds and may play the thinking line.
	/// Last it clears the queues, checks for running out of flowers, schedules the turn popup and
	/// raises finishedProcessingAITurn.
	/// </summary>
	private IEnumerator ProcessAITurnEventData ()
	{
		// Check is processing turn
		isProcessingTurn = true;

		// Advance
		if (advance.Count > 0) {
			
			// Clouds frozen by a push-back thaw first, with a 0.5 s pause if any did.
			bool frozen = false;
			
			foreach (KeyValuePair<NeighborGame.Region, List<AdvanceCloud>> pair in advance) {
				if (pair.Value.Count > 0) {
					Region region = GetRegion (pair.Key);
					if (regionClouds.ContainsKey (region)) {
						List<GloomCloud> gloomClouds = regionClouds [region];
						for (int i = 0; i < gloomClouds.Count; i++) {
							if (gloomClouds [i].IsFrozen ()) {
								gloomClouds [i].Unfreeze ();
								frozen = true;
							}
						}
					}
				}
			}
			
			if (frozen) {
				yield return new WaitForSeconds (0.5f);
			}
			
			float duration = 0.4f;
			foreach (KeyValuePair<NeighborGame.Region, List<AdvanceCloud>> pair in advance) {
				for (int i = 0; i < pair.Value.Count; i++) {
					AdvanceCloud ac = pair.Value [i];
					
					Region region = GetRegion (ac.region);
					// A cloud's spot is its index divided by the lane's space count along start to
					// end. With 5 spaces, index 2 sits at 40% and the last index, 4, at 80%.
					Vector3 from = Vector3.Lerp (region.GetStartPosition (), region.GetEndPosition (), (float)ac.from / (float)neighborGame.GetSpaces ());
					Vector3 to = Vector3.Lerp (region.GetStartPosition (), region.GetEndPosition (), (float)ac.to / (float)neighborGame.GetSpaces ());
					
					TweenPosition tween = TweenPosition.Begin (this.gloomClouds [ac.cloud].gameObject, duration, to);
					tween.from = from;
					
					// Reaching the last space makes the cloud pulse and the character look sad.
					if (ac.to == neighborGame.GetSpaces () - 1) {
						neighborCharacter.PlaySad ();
						this.gloomClouds [ac.cloud].Pulse ();
					}

					if (ac.to >= 1 && !gloomCloudAdvancedPastStartingPosition) {
						neighborCharacter.PlayFirstGloomCloudAdvanced ();
						gloomCloudAdvancedPastStartingPosition = true;
					}
				}
			}
			
			yield return new WaitForSeconds (duration);
			
			// Plays the surprise the first time all three lanes have a cloud past index 2, with a
			// 1 s pause.
			if (neighborGame.HasCloudInRegionPastIndex (NeighborGame.Region.A, 2) && neighborGame.HasCloudInRegionPastIndex (NeighborGame.Region.B, 2) && neighborGame.HasCloudInRegionPastIndex (NeighborGame.Region.C, 2)) {
				if (!hasPlayedSurprise) {
					neighborCharacter.PlaySurprise ();
					hasPlayedSurprise = true;
					yield return new WaitForSeconds (1f);
				}
			} else {
				hasPlayedSurprise = false;
			}
		}
		
		// Create
		if (create.Count > 0) {
			float duration = 0.3f;
			
			foreach (KeyValuePair<NeighborGame.Region, List<CreateCloud>> pair in create) {
				for (int i = 0; i < pair.Value.Count; i++) {
					CreateCloud cc = pair.Value [i];
					Region region = GetRegion (cc.region);

					// Lane B uses a different prefab from lanes A and C.
					string prefab = "Prefabs/GloomCloudSide";
					if (cc.region == NeighborGame.Region.B) {
						prefab = "Prefabs/GloomCloud";
					}
					
					Transform parent = region.gameObject.transform;
					GameObject cloudObject = NGUITools.AddChild (parent.gameObject, (GameObject)Resources.Load (prefab));
					GloomCloud gloomCloud = cloudObject.GetComponent<GloomCloud> ();
					// HP comes from the model before the size checks below, so IsSmall and the
					// other checks see the real strength.
					gloomCloud.SetHP (cc.cloud.GetHP ());
					regionClouds [region].Add (gloomCloud);
					this.gloomClouds [cc.cloud] = gloomCloud;

					// Grows from scale zero at the lane start to full size over 0.3 s. Large and
					// extra-large share one appear sound.
					cloudObject.transform.localScale = Vector3.zero;
					cloudObject.transform.localPosition = region.GetStartPosition ();
					
					Vector3 to = Vector3.one;
					TweenScale.Begin (cloudObject, duration, to);
					
					if (gloomCloud.IsSmall ()) {
						smallCloudAudioSource.Play ();
					}
					if (gloomCloud.IsMedium ()) {
						mediumCloudAudioSource.Play ();
					}
					if (gloomCloud.IsLarge () || gloomCloud.IsXLarge ()) {
						largeCloudAudioSource.Play ();
					}
				}
			}
			
			yield return new WaitForSeconds (duration);
			
			// Counts lanes holding at least one large or extra-large cloud, one per lane because
			// of the break. Two or more such lanes give a 75% chance of the thinking line.
			int regionsWithLargeClouds = 0;
			foreach (KeyValuePair<Region, List<GloomCloud>> pair in regionClouds) {
				List<GloomCloud> clouds = pair.Value;
				
				for (int i = 0; i < clouds.Count; i++) {
					if (clouds [i].IsLarge () || clouds [i].IsXLarge ()) {
						regionsWithLargeClouds++;
						break;
					}
				}
			}
			
			if (regionsWithLargeClouds >= 2 && Random.Range (0f, 1f) <= 0.75f) {
				neighborCharacter.PlayThinking ();
			}
		}
		
		advance.Clear ();
		create.Clear ();
		
		// The match is lost when any lane with clouds has a color that neither the held flower nor
		// any non-empty basket slot carries. Otherwise the turn popup timer restarts at 12 s.
		if (!isGameOver) {
			foreach (KeyValuePair<Region, List<GloomCloud>> pair in regionClouds) {
				if (pair.Value.Count > 0 && !BasketHasColor (pair.Key.GetColor ())) {
					LoseOutOfFlowers ();
					break;
				}
			}
			
			if (!isGameOver) {
				CancelInvoke ("ShowItsYourTurnPopup");
				Invoke ("ShowItsYourTurnPopup", 12f);
			}
		}
		
		// Not processing turn
		isProcessingTurn = false;

		if (finishedProcessingAITurn != null) {
			finishedProcessingAITurn ();
		}
	}

	/// <summary>
	/// Plays one player turn in three phases: push-backs, then merges, then attacks. It raises
	/// startedProcessingPlayerTurn before anything moves.
	/// </summary>
	private IEnumerator ProcessPlayerTurnEventData ()
	{
		if (startedProcessingPlayerTurn != null) {
			startedProcessingPlayerTurn ();
		}

		// Check is processing turn
		isProcessingTurn = true;
		
		if (pushBack.Count > 0) {
			float duration = 0.4f;
			
			foreach (KeyValuePair<NeighborGame.Region, List<PushBackCloud>> pair in pushBack) {
				Region region = GetRegion (pair.Key);
				if (pair.Value.Count > 0) {
					region.GetWhiteBurst ().PerformBurst (false);
				}
			}
			
			// Each frame, in every lane, the first queued cloud that the white burst's bounds
			// touch is frozen, snapped to its old index, tweened to its new one and dequeued. The
			// break after removing it keeps the index loop valid, so at most one cloud per lane
			// moves per frame. The loop ends on the frame after every list is empty.
			while (true) {
				bool done = true;
				
				foreach (KeyValuePair<NeighborGame.Region, List<PushBackCloud>> pair in pushBack) {
					Region region = GetRegion (pair.Key);
					Burst burst = region.GetWhiteBurst ();
					
					List<PushBackCloud> pushBacks = pair.Value;
					for (int i = 0; i < pushBacks.Count; i++) {
						PushBackCloud pc = pair.Value [i];
						GloomCloud gloomCloud = gloomClouds [pc.cloud];
						
						if (burst.GetBounds ().Intersects (gloomCloud.GetBounds ())) {
							gloomCloud.Freeze ();
							
							Vector3 from = Vector3.Lerp (region.GetStartPosition (), region.GetEndPosition (), (float)pc.from / (float)neighborGame.GetSpaces ());
							Vector3 to = Vector3.Lerp (region.GetStartPosition (), region.GetEndPosition (), (float)pc.to / (float)neighborGame.GetSpaces ());

							gloomCloud.gameObject.transform.localPosition = from;
							gloomCloud.StopPulsing ();

							TweenPosition tween = TweenPosition.Begin (gloomCloud.gameObject, duration, to);
							tween.from = from;
							
							whiteBurstAudioSource.Play ();
							
							pushBacks.Remove (pc);
							break;
						}
					}
					
					if (pushBacks.Count > 0) {
						done = false;
					}
				}
				
				yield return null;
				
				if (done) {
					break;
				}
			}
			
			yield return new WaitForSeconds (duration);
		}
		
		// Merge
		if (merge.Count > 0) {
			foreach (KeyValuePair<NeighborGame.Region, List<MergeCloud>> pair in merge) {
				Region region = GetRegion (pair.Key);
				
				for (int i = 0; i < pair.Value.Count; i++) {
					MergeCloud mc = pair.Value [i];
					
					if (mc.clouds == null || mc.clouds.Count == 0) {
						continue;
					}
					
					for (int j = 0; j < mc.clouds.Count; j++) {
						NeighborGame.Cloud cloud = mc.clouds [j];
						GloomCloud gloomCloud = gloomClouds [cloud];
						
						if (cloud != mc.mainCloud) {
							regionClouds [region].Remove (gloomCloud);
							gloomClouds.Remove (cloud);
							Destroy (gloomCloud.gameObject);
						}
					}
				}
			}
		}
			
		// Attack
		if (attack.Count > 0) {
			float duration = 0.2f;
			
			foreach (KeyValuePair<NeighborGame.Region, List<AttackCloud>> pair in attack) {
				Region region = GetRegion (pair.Key);
				if (pair.Value.Count > 0) {
					List<AttackCloud> attacks = pair.Value;
					int damage = 0;
					for (int i = 0; i < attacks.Count; i++) {
						if (attacks [i].damage > damage) {
							damage = attacks [i].damage;
						}
					}
					
					bool playLargeBurst = false;
					
					if (damage > 1) {
						largeBurstAudioSource.Play ();
						playLargeBurst = true;
					} else if (damage == 1) {
						smallBurstAudioSource.Play ();
					}
					
					region.GetBurst ().PerformBurst (playLargeBurst);
				}
			}
			
			// As with push-backs, one touched cloud per lane is handled per frame. It takes its
			// new HP, then either dissipates and leaves both maps or shows the deflect particles.
			while (true) {
				bool done = true;
				
				foreach (KeyValuePair<NeighborGame.Region, List<AttackCloud>> pair in attack) {
					Region region = GetRegion (pair.Key);
					Burst burst = region.GetBurst ();
					
					List<AttackCloud> attacks = pair.Value;
					// The burst fades with the hits left against the total captured here. With 4
					// hits, alpha is 0.75 after the first and 0 after the last.
					burst.SetTotalIfNotSet (attacks.Count);
					
					for (int i = 0; i < attacks.Count; i++) {
						AttackCloud ac = attacks [i];
						GloomCloud gloomCloud = gloomClouds [ac.cloud];
						
						if (burst.GetBounds ().Intersects (gloomCloud.GetBounds ())) {
							gloomCloud.SetHP (ac.cloud.GetHP ());
							
							if (ac.destroyed) {
								regionClouds [region].Remove (gloomCloud);
								gloomClouds.Remove (ac.cloud);
								NGUITools.PlaySound ((AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_DestroyGloomCloud", typeof(AudioClip)));
								
								GameObject particleObject = NGUITools.AddChild (gloomCloud.gameObject.transform.parent.gameObject, (GameObject)Resources.Load ("Particles/NeighborGame/Gloomcloud_Dissipate"));
								particleObject.transform.position = gloomCloud.gameObject.transform.position;
								particleObject.AddComponent<CFX_AutoDestructShuriken> ();
								ParticleSystem particleEmitter = particleObject.GetComponent<ParticleSystem> ();
								particleEmitter.Play ();
								
								gloomCloud.Dissipate ();
							} else {
								GameObject particleObject = NGUITools.AddChild (gloomCloud.gameObject.transform.parent.gameObject, (GameObject)Resources.Load ("Particles/NeighborGame/Gloomcloud_Deflect"));
								particleObject.transform.position = gloomCloud.gameObject.transform.position;
								particleObject.AddComponent<CFX_AutoDestructShuriken> ();
								ParticleSystem particleEmitter = particleObject.GetComponent<ParticleSystem> ();
								particleEmitter.Play ();
							}
							
							attacks.Remove (ac);
							
							burst.SetAlpha (Mathf.Clamp01 ((float)attacks.Count / (float)burst.GetPreviouslySetTotal ()), true);
							
							break;
						}
					}
					
					if (attacks.Count > 0) {
						done = false;
					}
				}
				
				yield return null;
				
				// Once every hit has landed there is a 1 s hold, then 0.2 s more before
				// playerAttacked.
				if (done) {
					yield return new WaitForSeconds (1f);
					break;
				}
			}
			
			yield return new WaitForSeconds (duration);
			
			if (playerAttacked != null) {
				playerAttacked ();
			}
		}
		
		pushBack.Clear ();
		merge.Clear ();
		attack.Clear ();
		
		// Not processing turn
		isProcessingTurn = false;
	}

	/// <summary>
	/// True if the held flower or any slot with amount above 0 has color as its primary or
	/// secondary color. The held flower is checked inside the slot loop, so it counts only when the
	/// basket has at least one slot.
	/// </summary>
	private bool BasketHasColor (Flower.Color color)
	{
		for (int i = 0; i < basket.slots.Length; i++) {
			if (hoverInfo.neighborFlower != null) {
				Flower flowerForColorCheck = hoverInfo.neighborFlower.GetFlower ();
				if (flowerForColorCheck != null) {
					if (flowerForColorCheck.primaryColor == color || flowerForColorCheck.secondaryColor == color) {
						return true;
					}
				}
			}

			Flower flower = FlowerDataManager.GetFlowerWithKey (basket.slots [i].flower);
			if (flower != null && basket.slots [i].amount > 0) {
				if (flower.primaryColor == color || flower.secondaryColor == color) {
					return true;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Ends the match as a win. It stops the turn popup, hides lanes and basket, shows coins,
	/// particles and rainbow, and restores the colored background. Win music starts at 0.2 volume
	/// and fades up after the delay returned by PlayWin, and the dialog appears 4 s later.
	/// </summary>
	public void Win ()
	{
		isGameOver = true;
		
		HideItsYourTurnPopup ();
		CancelInvoke ("ShowItsYourTurnPopup");
		
		regionParent.gameObject.SetActive (false);
		coinDisplay.gameObject.SetActive (true);
		
		// Burst and linger
		GameObject particleObject = NGUITools.AddChild (winBurstParticleParent.gameObject, (GameObject)Resources.Load ("Particles/NeighborGame/NeighborGame_Win_BurstAndLinger"));
		ParticleSystem particleEmitter = particleObject.GetComponent<ParticleSystem> ();
		particleEmitter.Play ();
		
		rainbow.Show ();
		rainbow.Animate ();
		
		ShowColorBackground ();
		
		neighborBasket.gameObject.SetActive (false);
		
		neighborCharacter.PlayBigSmileHold ();
		NGUITools.PlaySound ((AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_WinSound", typeof(AudioClip)));
		MusicManager.PlayMusic ("Sounds/Music/NeighborGame_WinMusic");
		MusicManager.SetFadeVolume (fadeInInitialValue);
		fadeInDelay = neighborCharacter.PlayWin ();
		shouldFadeInMusic = true;
		
		if (playerWon != null) {
			playerWon ();
		}

		StartCoroutine (Win2 ());
	}
	
	private IEnumerator Win2 ()
	{
		yield return new WaitForSeconds (4f);
		youWinDialog.SetNeighbor (neighbor);
		youWinDialog.Show ();
	}
	
	/// <summary>
	/// Ends the match as a loss. It stops the popup, hides the basket, fades the music out over 5 s
	/// and raises playerLost. Lose2 then hides the lanes, wilts the vase by progress, greys the
	/// background and shows the dialog 2 s after that.
	/// </summary>
	public void Lose ()
	{
		isGameOver = true;
		
		HideItsYourTurnPopup ();
		CancelInvoke ("ShowItsYourTurnPopup");
		
		neighborBasket.gameObject.SetActive (false);
		
		neighborCharacter.PlaySadHold ();
		neighborCharacter.StopAcceptingPlayRequests ();
		NGUITools.PlaySound ((AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_LoseSound", typeof(AudioClip)));
		
		neighborCharacter.PlayLose ();
		shouldFadeOutMusic = true;
		
		if (playerLost != null) {
			playerLost ();
		}

		StartCoroutine (Lose2 ());
	}

	private IEnumerator Lose2 ()
	{
		yield return new WaitForSeconds (2f);
		
		regionParent.gameObject.SetActive (false);
		coinDisplay.gameObject.SetActive (true);
		
		vase.ShowWiltedFlowers (neighborGame.GetProgress ());
		ShowDesaturatedBackground ();
		
		youLoseClouds.Show ();
		
		yield return new WaitForSeconds (2f);
		
		youLoseDialog.SetNeighbor (neighbor);
		youLoseDialog.Show ();
	}

	/// <summary>
	/// Loss path reached from ProcessAITurnEventData rather than from GameOver. It blocks input,
	/// raises playerLost and shows the out-of-flowers popup after 1 s, without any music fade.
	/// </summary>
	private void LoseOutOfFlowers ()
	{
		isGameOver = true;
		
		HideItsYourTurnPopup ();
		CancelInvoke ("ShowItsYourTurnPopup");
		
		neighborCharacter.PlaySadHold ();
		neighborCharacter.StopAcceptingPlayRequests ();
		
		outOfFlowersPopupBlocker.SetActive (true);
		
		if (playerLost != null) {
			playerLost ();
		}

		StartCoroutine (LoseOutOfFlowers2 ());
	}
	
	private IEnumerator LoseOutOfFlowers2 ()
	{
		yield return new WaitForSeconds (1f);
		
		outOfFlowersPopup.SetNeighbor (neighbor);
		outOfFlowersPopup.Show ();
	}

	/// <summary>
	/// Covers inactive children too. Each renderer gets the "Saturation" shader and a grey tint,
	/// and Shader.Find needs that shader to be included in the build.
	/// </summary>
	private void ShowDesaturatedBackground ()
	{
		MeshRenderer[] renderers = background.GetComponentsInChildren<MeshRenderer> (true);
		
		for (int i = 0; i < renderers.Length; i++) {
			renderers [i].material.shader = Shader.Find ("Saturation");
			renderers [i].material.SetColor ("_Color", new Color32 (105, 111, 114, 255));
		}
	}
	
	private void ShowColorBackground ()
	{
		MeshRenderer[] renderers = background.GetComponentsInChildren<MeshRenderer> (true);
		
		for (int i = 0; i < renderers.Length; i++) {
			renderers [i].material.shader = Shader.Find ("tk2d/BlendVertexColor");
		}
	}

	/// <summary>
	/// The first report wins, and every later win or loss is ignored.
	/// </summary>
	public void GameOver (bool win)
	{
		// NeighborGame reports a loss once for each lane that overflows in the same turn.
		if (isGameOver) {
			return;
		}
		if (win) {
			Win ();
		} else {
			Lose ();
		}
	}

	/// <summary>
	/// This and the other four handlers only queue their event by lane. Nothing is shown until the
	/// matching Process coroutine runs.
	/// </summary>
	public void CloudCreated (NeighborGame.Region region, NeighborGame.Cloud cloud, int index)
	{
		CreateCloud c = new CreateCloud ();
		c.region = region;
		c.cloud = cloud;
		c.index = index;
		
		if (!create.ContainsKey (region)) {
			create [region] = new List<CreateCloud> ();
		}
		create [region].Add (c);
	}
	
	public void CloudAdvanced (NeighborGame.Region region, NeighborGame.Cloud cloud, int from, int to)
	{
		// Null clouds are dropped here and in CloudAttacked, because playback indexes gloomClouds
		// by cloud.
		if (cloud == null) {
			return;
		}
		
		AdvanceCloud a = new AdvanceCloud ();
		a.region = region;
		a.cloud = cloud;
		a.from = from;
		a.to = to;
		
		if (!advance.ContainsKey (region)) {
			advance [region] = new List<AdvanceCloud> ();
		}
		advance [region].Add (a);
	}

	public void CloudPushedBack (NeighborGame.Region region, NeighborGame.Cloud cloud, int from, int to)
	{
		PushBackCloud p = new PushBackCloud ();
		p.region = region;
		p.cloud = cloud;
		p.from = from;
		p.to = to;
		
		if (!pushBack.ContainsKey (region)) {
			pushBack [region] = new List<PushBackCloud> ();
		}
		pushBack [region].Add (p);
	}

	public void CloudMerged (NeighborGame.Region region, NeighborGame.Cloud mainCloud, List<NeighborGame.Cloud> clouds)
	{
		MergeCloud m = new MergeCloud ();
		m.region = region;
		m.mainCloud = mainCloud;
		m.clouds = clouds;
		
		if (!merge.ContainsKey (region)) {
			merge [region] = new List<MergeCloud> ();
		}
		merge [region].Add (m);
	}
	
	public void CloudAttacked (NeighborGame.Region region, NeighborGame.Cloud cloud, int damage, bool destroyed)
	{
		if (cloud == null) {
			return;
		}
		
		AttackCloud a = new AttackCloud ();
		a.region = region;
		a.cloud = cloud;
		a.damage = damage;
		a.destroyed = destroyed;
		
		if (!attack.ContainsKey (region)) {
			attack [region] = new List<AttackCloud> ();
		}
		attack [region].Add (a);
	}

	/// <summary>
	/// Model lane to scene lane. An unknown value gives null.
	/// </summary>
	private Region GetRegion (NeighborGame.Region region)
	{
		if (region == NeighborGame.Region.A) {
			return regions [0];
		} else if (region == NeighborGame.Region.B) {
			return regions [1];
		} else if (region == NeighborGame.Region.C) {
			return regions [2];
		}
		return null;
	}
	
	/// <summary>
	/// Scene lane to model lane. A Region outside the first three entries falls back to A.
	/// </summary>
	private NeighborGame.Region GetRegion (Region region)
	{
		if (region == regions [0]) {
			return NeighborGame.Region.A;
		} else if (region == regions [1]) {
			return NeighborGame.Region.B;
		} else if (region == regions [2]) {
			return NeighborGame.Region.C;
		}
		return NeighborGame.Region.A;
	}

	/// <summary>
	/// Only overwrites the snapshot, so the last call in a frame wins. LateUpdate does the work.
	/// </summary>
	public void FlowerHoveredOverRegion (Region region, NeighborFlower neighborFlower, bool created = false, bool attack = false)
	{
		hoverInfo.region = region;
		hoverInfo.neighborFlower = neighborFlower;
		hoverInfo.created = created;
		hoverInfo.attack = attack;
	}

	/// <summary>
	/// Closing the popup pushes its next appearance to 20 s.
	/// </summary>
	public void ItsYourTurnPopupCloseClicked ()
	{
		HideItsYourTurnPopup ();
		CancelInvoke ("ShowItsYourTurnPopup");
		Invoke ("ShowItsYourTurnPopup", 20f);
	}

	/// <summary>
	/// Reloads the "Neighbor" scene for a retry.
	/// </summary>
	public void PlayAgainClicked ()
	{
		MusicManager.PlaySound ((AudioClip)Resources.Load ("Sounds/Effects/NeighborGame_PlayAgainButton", typeof(AudioClip)), 1f);
		FadeOverlay.FadeToScene ("Neighbor");
	}

	public void GoHomeClicked ()
	{
		MusicManager.PlaySound ((AudioClip)Resources.Load ("Sounds/Effects/BGM_PlayButton", typeof(AudioClip)), 1f);
		// Deletes the stored "Basket" scene data before returning to the map.
		SceneDataManager.Delete ("Basket");
		FadeOverlay.FadeToScene ("Map");
	}

	private struct HoverRegionInfo
	{
		public Region region;
		public NeighborFlower neighborFlower;
		public bool created;
		public bool attack;
		
		public void Clear ()
		{
			region = null;
			neighborFlower = null;
			created = false;
			attack = false;
		}
	}

	/// <summary>
	/// from and to are lane space indices, turned into positions in the Process coroutines.
	/// </summary>
	private struct AdvanceCloud
	{
		public NeighborGame.Region region;
		public NeighborGame.Cloud cloud;
		public int from;
		public int to;
	}
	
	private struct AttackCloud
	{
		public NeighborGame.Region region;
		public NeighborGame.Cloud cloud;
		public int damage;
		public bool destroyed;
	}
	
	private struct CreateCloud
	{
		public NeighborGame.Region region;
		public NeighborGame.Cloud cloud;
		public int index;
	}
	
	private struct MergeCloud
	{
		public NeighborGame.Region region;
		public NeighborGame.Cloud mainCloud;
		public List<NeighborGame.Cloud> clouds;
	}

	private struct PushBackCloud
	{
		public NeighborGame.Region region;
		public NeighborGame.Cloud cloud;
		public int from;
		public int to;
	}

	/// <summary>
	/// This and the following delegates back the public hooks that are raised during playback and
	/// at the end of a match.
	/// </summary>
	public delegate void FinishedProcessingAITurn ();

	public delegate void PlayerAttacked ();

	public delegate void PlayerLost ();

	public delegate void PlayerWon ();

	public delegate void StartedProcessingPlayerTurn ();
}
