/*
 * Drives a cloud drawn as four size sprites that share one overlay material, showing at most one
 * of them according to a hit-point value. Awake builds the shared material, colors and starts all
 * four animations, and attaches freeze and unfreeze particle effects. Callers then change the
 * cloud through SetHP, Freeze and Unfreeze, Pulse and StopPulsing, and Dissipate. The frozen flag
 * links Freeze and Unfreeze so the unfreeze burst plays only after a freeze, and Dissipate removes
 * the object once its animation has run.
 */
using UnityEngine;

public class GloomCloud : MonoBehaviour {
	
	public BoxCollider boundsCollider;
	public tk2dSpriteAnimator small;
	public tk2dSpriteAnimator medium;
	public tk2dSpriteAnimator large;
	public tk2dSpriteAnimator xlarge;
	public tk2dSpriteAnimator dissipate;
    public tk2dTextMesh hpText;

	/// <summary>
	/// The small sprite's material after its shader is swapped, shared by all four size sprites so
	/// one color effect applies to whichever size is showing; Awake assigns it and LateUpdate
	/// reassigns it.
	/// </summary>
	private Material material;
    private ParticleSystem freezeParticleEmitter;
    private ParticleSystem unfreezeParticleEmitter;

    private Color32 defaultColor = new Color32(128,128,128,255); // Gray
    private Color32 pulseColor = new Color32(201,37,44,255); // Game Over Red
    /// <summary>
    /// Set by Freeze and cleared by Unfreeze; Unfreeze checks it so the particle swap happens only
    /// once per freeze.
    /// </summary>
    private bool frozen = false;

	void Awake() {
		// Overlay shader allows for a custom color effect that doesn't affect the underlying black outline
		// Overlay shader code found at: http://answers.unity3d.com/questions/16368/how-do-you-set-a-shader-in-code.html
		small.renderer.material.shader = Shader.Find("Overlay");
		// The small sprite's material instance is handed to the other three renderers, so all four
		// draw with the same material object.
		material = small.renderer.material;
		medium.renderer.material = material;
		large.renderer.material = material;
		xlarge.renderer.material = material;

        small.Sprite.color = defaultColor;
        medium.Sprite.color = defaultColor;
        large.Sprite.color = defaultColor;
        xlarge.Sprite.color = defaultColor;

		small.Play();
		medium.Play();
		large.Play();
		xlarge.Play();

		dissipate.gameObject.SetActive(false);
        hpText.gameObject.SetActive(false);

        // Both particle prefabs become children placed at local z of -5, so they move with the
        // cloud and keep that depth offset from it.
        GameObject freezeParticleObject = GameObject.Instantiate(Resources.Load("Particles/NeighborGame/GloomCloud_Freeze", typeof(GameObject))) as GameObject;
        freezeParticleObject.transform.parent = gameObject.transform;
        freezeParticleObject.transform.localPosition = new Vector3(0, 0, -5);
        freezeParticleEmitter = freezeParticleObject.GetComponent<ParticleSystem>();

        GameObject unfreezeParticleObject = GameObject.Instantiate(Resources.Load("Particles/NeighborGame/GloomCloud_Unfreeze", typeof(GameObject))) as GameObject;
        unfreezeParticleObject.transform.parent = gameObject.transform;
        unfreezeParticleObject.transform.localPosition = new Vector3(0, 0, -5);
        unfreezeParticleEmitter = unfreezeParticleObject.GetComponent<ParticleSystem>();
	}

	/// <summary>
	/// Runs after every Update in the frame and puts the shared material back on each sprite, so
	/// whatever material a sprite holds mid-frame, it renders with the one built in Awake.
	/// </summary>
	void LateUpdate() {
		small.renderer.material = material;
		medium.renderer.material = material;
		large.renderer.material = material;
		xlarge.renderer.material = material;
	}

	/// <summary>
	/// Hiding all four first stops an earlier size from staying visible. For example, hp 2 shows
	/// only medium, hp 7 shows xlarge, and 0 or a negative value shows none. The IsSmall to
	/// IsXLarge checks read these same flags.
	/// </summary>
	public void SetHP(int hp) {
		// Reset renderer visibility to disable all sprites
		small.renderer.enabled = false;
		medium.renderer.enabled = false;
		large.renderer.enabled = false;
		xlarge.renderer.enabled = false;
		// Enable an individual sprite renderer given the HP value passed in
		if (hp == 1) {
			small.renderer.enabled = true;
		} else if (hp == 2) {
			medium.renderer.enabled = true;
		} else if (hp == 3) {
			large.renderer.enabled = true;
		} else if (hp >= 4) {
			xlarge.renderer.enabled = true;
		}
	}
	
	public void Dissipate() {
        // A frozen cloud swaps its freeze particles for the unfreeze burst before vanishing; a
        // cloud that is not frozen skips this.
        Unfreeze();

		dissipate.gameObject.SetActive(true);
		dissipate.Play();
        // Clip length in seconds is frame count divided by fps. For example, 12 frames at 24 fps
        // gives 0.5 s, after which the whole cloud object is destroyed.
        var duration = (1.0f / dissipate.CurrentClip.fps) * dissipate.CurrentClip.frames.Length;
        Destroy(this.gameObject, duration);
    }

    public bool IsFrozen() {
		return frozen;
	}
	
	/// <summary>
	/// Calling this again replays the freeze emitter and leaves frozen true.
	/// </summary>
	public void Freeze() {
        freezeParticleEmitter.Play();
		frozen = true;
	}

	public void Unfreeze() {
		if (IsFrozen()) {
            freezeParticleEmitter.Stop();
            unfreezeParticleEmitter.Play();
			frozen = false;
		}
	}

	/// <summary>
	/// Scale ping-pongs toward 0.9 and each sprite's color toward pulseColor, each over 1 s after a
	/// 0.2 s delay. All four sizes are tweened, hidden ones too, so a size switched in by SetHP
	/// matches. StopPulsing starts Once tweens on the same objects to end the loop.
	/// </summary>
	public void Pulse() {
		TweenScale tween = TweenScale.Begin(gameObject, 1.0f, new Vector3(0.9f, 0.9f, 0.9f));
        tween.method = UITweener.Method.EaseInOut;
        tween.style = UITweener.Style.PingPong;
        tween.delay = 0.2f;

        TweenColorTk2d colorTweenSmall = TweenColorTk2d.Begin(small.gameObject, 1.0f, pulseColor);
        colorTweenSmall.method = UITweener.Method.EaseInOut;
        colorTweenSmall.style = UITweener.Style.PingPong;
        colorTweenSmall.delay = 0.2f;

        TweenColorTk2d colorTweenMedium = TweenColorTk2d.Begin(medium.gameObject, 1.0f, pulseColor);
        colorTweenMedium.method = UITweener.Method.EaseInOut;
        colorTweenMedium.style = UITweener.Style.PingPong;
        colorTweenMedium.delay = 0.2f;

        TweenColorTk2d colorTweenLarge = TweenColorTk2d.Begin(large.gameObject, 1.0f, pulseColor);
        colorTweenLarge.method = UITweener.Method.EaseInOut;
        colorTweenLarge.style = UITweener.Style.PingPong;
        colorTweenLarge.delay = 0.2f;

        TweenColorTk2d colorTweenXLarge = TweenColorTk2d.Begin(xlarge.gameObject, 1.0f, pulseColor);
        colorTweenXLarge.method = UITweener.Method.EaseInOut;
        colorTweenXLarge.style = UITweener.Style.PingPong;
        colorTweenXLarge.delay = 0.2f;
	}

	public void StopPulsing() {
		// The scale returns to 1 in 0.1 s with no delay, faster than the color fade that follows.
		TweenScale tween = TweenScale.Begin(gameObject, 0.1f, Vector3.one);
        tween.method = UITweener.Method.EaseOut;
        tween.style = UITweener.Style.Once;

        // The colour tweens go back to gray once, with the same timing as Pulse.
        TweenColorTk2d colorTweenSmall = TweenColorTk2d.Begin(small.gameObject, 1.0f, defaultColor);
        colorTweenSmall.method = UITweener.Method.EaseInOut;
        colorTweenSmall.style = UITweener.Style.Once;
        colorTweenSmall.delay = 0.2f;

        TweenColorTk2d colorTweenMedium = TweenColorTk2d.Begin(medium.gameObject, 1.0f, defaultColor);
        colorTweenMedium.method = UITweener.Method.EaseInOut;
        colorTweenMedium.style = UITweener.Style.Once;
        colorTweenMedium.delay = 0.2f;

        TweenColorTk2d colorTweenLarge = TweenColorTk2d.Begin(large.gameObject, 1.0f, defaultColor);
        colorTweenLarge.method = UITweener.Method.EaseInOut;
        colorTweenLarge.style = UITweener.Style.Once;
        colorTweenLarge.delay = 0.2f;

        TweenColorTk2d colorTweenXLarge = TweenColorTk2d.Begin(xlarge.gameObject, 1.0f, defaultColor);
        colorTweenXLarge.method = UITweener.Method.EaseInOut;
        colorTweenXLarge.style = UITweener.Style.Once;
        colorTweenXLarge.delay = 0.2f;
	}
	
	/// <summary>
	/// Each size check reports whichever sprite SetHP last enabled. Before any SetHP call, it
	/// reports the renderers' starting state.
	/// </summary>
	public bool IsSmall() {
		return small.renderer.enabled == true;
	}

	public bool IsMedium() {
		return medium.renderer.enabled == true;
	}

	public bool IsLarge() {
		return large.renderer.enabled == true;
	}

	public bool IsXLarge() {
		return xlarge.renderer.enabled == true;
	}

    /// <summary>
    /// World-space bounds of the assigned collider, not of the sprites.
    /// </summary>
    public Bounds GetBounds() {
        return boundsCollider.bounds;
    }
}
