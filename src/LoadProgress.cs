/*
 * Declares the interface a loading step implements: start loading, then report progress, an
 * optional message, completion and blocking.
 */
using UnityEngine;

public abstract class LoadProgress : MonoBehaviour {
	protected float progress = 0;
	protected bool isDone = false;
	
	public abstract void Load();
	public abstract float GetProgress();
	public abstract bool HasMessage();
	public abstract string GetMessage();
	public abstract bool IsDone();
	public abstract bool IsBlocking();
}
