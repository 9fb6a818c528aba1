/*
 * Drives a neighbor character's body, head and eye animations and its voice lines. Awake attaches
 * the head objects to a bone found by name, plays idle and adds two audio sources. Each expression
 * method reads clip names from NeighborCharacterAnimationData and passes them to PlayBodyAnimation
 * and PlayHeadAnimation. Those two can record a "hold", which LateUpdate enforces by clamping the
 * clip's time every frame. Each voice method picks a random file from NeighborCharacterAudioData,
 * plays it on the ordinary or the high-priority source, and returns its length in seconds. After
 * StopAcceptingPlayRequests, animation requests are ignored.
 */
using UnityEngine;
using SmoothMoves;

public class NeighborCharacter : MonoBehaviour
{
	public GameObject headMesh;
	public GameObject headSprite;
	public Animation headAnimation;
	public Animation eyeAnimation;

	private BoneAnimation boneAnimation;
	private NeighborCharacterAnimationData animationData;
	private NeighborCharacterAudioData audioData;

	/// <summary>
	/// Name of the body clip to freeze at holdBodyClamp; null or empty means no hold.
	/// </summary>
	private string holdBodyAnimation;
	private float holdBodyClamp;
	private string holdHeadAnimation;
	private float holdHeadClamp;
	
	private AudioSource audioSource;
	private AudioSource highPriorityAudioSource;
	
	/// <summary>
	/// Set only by StopAcceptingPlayRequests; nothing in this class clears it.
	/// </summary>
	private bool stopAcceptingPlayRequests;
	
	private void Awake()
	{
		// Both lookups must come before PlayIdle below, which reads animationData and plays on
		// boneAnimation.
		boneAnimation = gameObject.GetComponentInChildren<BoneAnimation>();
		animationData = gameObject.GetComponent<NeighborCharacterAnimationData>();

		if (headMesh != null && headSprite != null)
		{
			// Both head objects are parented to the first transform named "Head_Sprite" under the
			// rig. The sprite copies the mesh's parent, zeroes its local rotation and takes its
			// own z offset.
			headMesh.transform.parent = FindTransformWithNameInChildren("Head_Sprite", boneAnimation.gameObject.transform);
			headMesh.transform.localPosition = new Vector3(0, 0, -30);

			headSprite.transform.parent = headMesh.transform.parent;
			headSprite.transform.localEulerAngles = Vector3.zero;
			headSprite.transform.localPosition = new Vector3(0, 0, -150);
		}

		PlayIdle();
		
		audioData = gameObject.GetComponent<NeighborCharacterAudioData>();
		// Two sources let a high-priority line stop the ordinary one while playing on its own
		// source.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;
		highPriorityAudioSource = gameObject.AddComponent<AudioSource>();
		highPriorityAudioSource.playOnAwake = false;
	}
	
	private void OnDestroy()
	{
		if (boneAnimation != null)
		{
			// The material is detached from the renderer before Resources.UnloadAsset releases it.
			Material mat = boneAnimation.renderer.sharedMaterial;
			boneAnimation.renderer.sharedMaterial = null;
			Resources.UnloadAsset(mat);
		}
	}
	
	/// <summary>
	/// LateUpdate runs after the frame's animation update. If a held clip has passed its clamp, it
	/// is rewound and sampled so the clamped pose shows; for example, a clamp of 1.2 with time 1.35
	/// is reset to 1.2. The head hold applies to both the head and eye animations, which play the
	/// same clip name.
	/// </summary>
	private void LateUpdate()
	{
		if (!string.IsNullOrEmpty(holdBodyAnimation) && boneAnimation[holdBodyAnimation].enabled)
		{
			if (boneAnimation[holdBodyAnimation].time > holdBodyClamp)
			{
				boneAnimation[holdBodyAnimation].time = holdBodyClamp;
				boneAnimation.Sample();
			}
		}

		if (!string.IsNullOrEmpty(holdHeadAnimation))
		{
			if (headAnimation != null && headAnimation[holdHeadAnimation].enabled)
			{
				if (headAnimation[holdHeadAnimation].time > holdHeadClamp)
				{
					headAnimation[holdHeadAnimation].time = holdHeadClamp;
					headAnimation.Sample();
				}
			}

			if (eyeAnimation != null && eyeAnimation[holdHeadAnimation].enabled)
			{
				if (eyeAnimation[holdHeadAnimation].time > holdHeadClamp)
				{
					eyeAnimation[holdHeadAnimation].time = holdHeadClamp;
					eyeAnimation.Sample();
				}
			}
		}
	}
	
	/// <summary>
	/// Depth-first search that checks p itself, then each child subtree in order, and returns the
	/// first match or null.
	/// </summary>
	private Transform FindTransformWithNameInChildren(string name, Transform p)
	{
		if (p.name == name) return p;

		for (int i = 0; i < p.childCount; i++)
		{
			Transform t = FindTransformWithNameInChildren(name, p.GetChild(i));
			if (t != null) return t;
		}

		return null;
	}

	/// <summary>
	/// Moves obj under the named rig part, zeroing its local x and y but keeping its local z.
	/// Nothing happens if the part is not found.
	/// </summary>
	public void ParentToPart(string name, GameObject obj)
	{
		Transform newParent = FindTransformWithNameInChildren(name, boneAnimation.gameObject.transform);
		if (newParent != null)
		{
			obj.transform.parent = newParent;
			obj.transform.localPosition = new Vector3(0, 0, obj.transform.localPosition.z);
		}
	}
	
	public void StopAcceptingPlayRequests()
	{
		stopAcceptingPlayRequests = true;
	}
	
	private void PlayBodyAnimation(string anim, bool queued = false, bool hold = false, float clamp = 0)
	{
		if (stopAcceptingPlayRequests)
			return;
			
		// Every accepted request clears the earlier hold, so a new clip is never frozen by an old
		// clamp.
		holdBodyAnimation = null;
		if (hold && !string.IsNullOrEmpty(anim))
		{
			holdBodyAnimation = anim;
			holdBodyClamp = clamp;
		}
		
		if (queued)
			boneAnimation.PlayQueued(anim);
		else
			boneAnimation.Play(anim);
	}

	/// <summary>
	/// Sends the same clip name, wrap-mode change and queueing to both headAnimation and
	/// eyeAnimation. Either one may be null and is then skipped, but the hold is still recorded.
	/// </summary>
	private void PlayHeadAnimation(string anim, bool queued = false, bool changeWrapMode = false, WrapMode wrapMode = WrapMode.Default, bool hold = false, float clamp = 0)
	{
		if (stopAcceptingPlayRequests)
			return;
			
		holdHeadAnimation = null;
		if (hold && !string.IsNullOrEmpty(anim))
		{
			holdHeadAnimation = anim;
			holdHeadClamp = clamp;
		}
		
		if (headAnimation != null)
		{
			if (changeWrapMode)
				headAnimation[anim].wrapMode = wrapMode;
				
			if (queued)
				headAnimation.PlayQueued(anim);
			else
				headAnimation.Play(anim);
		}

		if (eyeAnimation != null)
		{
			if (changeWrapMode)
				eyeAnimation[anim].wrapMode = wrapMode;
				
			if (queued)
				eyeAnimation.PlayQueued(anim);
			else
				eyeAnimation.Play(anim);
		}
	}

	public void PlayIdle()
	{
		PlayBodyAnimation(animationData.bodyIdle);
		PlayHeadAnimation(animationData.headIdle);
	}
	
	public void PlaySmile()
	{
		PlayBodyAnimation(animationData.bodySmile);
		PlayHeadAnimation(animationData.headSmile);
	}

	public void PlayBigSmile()
	{
		PlayBodyAnimation(animationData.bodySmile);
		PlayHeadAnimation(animationData.headBigSmile);
	}

	public void PlaySad()
	{
		PlayBodyAnimation(animationData.bodySad);
		PlayHeadAnimation(animationData.headSad);
	}
	
	public void PlaySadHold()
	{
		PlayBodyAnimation(animationData.bodySadHold, false, true, animationData.bodySadHoldClamp);
		PlayHeadAnimation(animationData.headSadHold, false, false, WrapMode.Default, true, animationData.headSadHoldClamp);
	}
	
	public void PlayDisappointed()
	{
		PlayBodyAnimation(animationData.bodyDisappointed);
		PlayHeadAnimation(animationData.headDisappointed);
	}
	
	public void PlaySurprise()
	{
		PlayBodyAnimation(animationData.bodySurprise);
		PlayHeadAnimation(animationData.headSurprise);
	}
	
	public void PlayThinking()
	{
		PlayBodyAnimation(animationData.bodyThinking);
		PlayHeadAnimation(animationData.headThinking);
	}
	
	public void PlayBlink()
	{
		PlayBodyAnimation(animationData.bodyBlink);
		PlayHeadAnimation(animationData.headBlink);
	}
	
	public void PlayDoubleBlink()
	{
		PlayBodyAnimation(animationData.bodyDoubleBlink);
		PlayHeadAnimation(animationData.headDoubleBlink);
	}
	
	public void PlayLookDown(bool queued)
	{
		PlayBodyAnimation(animationData.bodyLookDown, queued);
		PlayHeadAnimation(animationData.headLookDown, queued);
	}
	
	public void PlayBigSmileHold()
	{
		PlayBodyAnimation(animationData.bodyBigSmileHold);
		PlayHeadAnimation(animationData.headBigSmileHold);
		// Queues the blink clip behind headBigSmileHold and sets it to loop, so blinking continues
		// once the hold clip ends.
		PlayHeadAnimation(animationData.headBigSmileBlink, true, true, WrapMode.Loop);
	}

	public void PlaySmileSize1()
	{
		PlayBodyAnimation(animationData.bodySmileSize1);
		PlayHeadAnimation(animationData.headSmileSize1);
	}
	
	public void PlaySmileSize2()
	{
		PlayBodyAnimation(animationData.bodySmileSize2);
		PlayHeadAnimation(animationData.headSmileSize2);
	}

	/// <summary>
	/// Returns 0 without playing when path is null, such as from an empty file list. The chosen
	/// source's previous clip is unloaded before the new one is assigned, and a high-priority
	/// request also stops the ordinary source. A path that loads nothing still starts the source
	/// and returns 0.
	/// </summary>
	private float PlaySound(string path, bool useHighPriorityAudioSource = false)
	{
		if (path == null)
			return 0;
		
		AudioClip clip = (AudioClip)Resources.Load(path, typeof(AudioClip));
		if (useHighPriorityAudioSource)
		{
			audioSource.Stop();
			if (highPriorityAudioSource.clip != null)
			{
				AudioClip prev = highPriorityAudioSource.clip;
				highPriorityAudioSource.clip = null;
				Resources.UnloadAsset(prev);
			}
			highPriorityAudioSource.clip = clip;
			highPriorityAudioSource.volume = NGUITools.soundVolume;
			highPriorityAudioSource.Play();
		}
		else
		{
			if (audioSource.clip != null)
			{
				AudioClip prev = audioSource.clip;
				audioSource.clip = null;
				Resources.UnloadAsset(prev);
			}
			audioSource.clip = clip;
			audioSource.volume = NGUITools.soundVolume;
			audioSource.Play();
		}
		
		if (clip == null)
			return 0;
		
		return clip.length;
	}
	
	/// <summary>
	/// Random.Range with ints excludes its upper bound, so 3 files give index 0, 1 or 2. With
	/// resourcesPath "A" and file "b", the result is "A/b".
	/// </summary>
	private string GetRandomSound(string[] files)
	{
		if (files.Length == 0)
			return null;

		return audioData.resourcesPath + "/" + files[Random.Range(0, files.Length)];
	}

	public float PlayFirstVisit()
	{
		string path = GetRandomSound(audioData.firstEncounterAudio);
		return PlaySound(path);
	}
	
	/// <summary>
	/// Loss and win lines use the high-priority source, which cuts off any ordinary line still
	/// playing.
	/// </summary>
	public float PlayLose()
	{
		string path = GetRandomSound(audioData.failureAudio);
		return PlaySound(path, true);
	}
	
	public float PlayRetry()
	{
		string path = GetRandomSound(audioData.replayAudio);
		return PlaySound(path);
	}

	public float PlayWin()
	{
		string path = GetRandomSound(audioData.victoryAudio);
		return PlaySound(path, true);
	}

	public float PlayFirstGloomCloudCreated()
	{
		string path = GetRandomSound(audioData.firstGloomCloudAudio);
		return PlaySound(path);
	}

	public float PlayFirstFlowerDelivered()
	{
		string path = GetRandomSound(audioData.firstFlowerDeliveredAudio);
		return PlaySound(path);
	}
	
	public float PlaySecondFlowerDelivered()
	{
		string path = GetRandomSound(audioData.secondFlowerDeliveredAudio);
		return PlaySound(path);
	}

	public float PlayFlowerDelivered()
	{
		string path = GetRandomSound(audioData.flowerDeliveredAudio);
		return PlaySound(path);
	}
	
	public float PlayFirstGloomCloudAdvanced()
	{
		string path = GetRandomSound(audioData.firstCloudAdvancedAudio);
		return PlaySound(path);
	}

	public float PlayGloomCloudAdvanced()
	{
		string path = GetRandomSound(audioData.cloudAdvancedAudio);
		return PlaySound(path);
	}
	
	public bool StaggerFlowerDeliveredAudioPlayback()
	{
		return audioData.staggerFlowerDeliveredAudioPlayback;
	}
}
