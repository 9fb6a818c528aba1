/*
 * Represents a neighbor's house on a map. It colors its indicator from the neighbor found by
 * neighborKey, raises housePressed on press-down when selectable, and shows selection through an
 * overlay. PlayFireworks celebrates with sound and particles and brings the checkmark back after
 * three seconds.
 */
using UnityEngine;

public class House : MonoBehaviour {
	public delegate void HousePressed(House house);
	public HousePressed housePressed;
	
	public string neighborKey;
	
	public GameObject	house;
	public GameObject	overlay;
	public GameObject	checkmark;
	
	public ColorIndicator colorIndicator;
	
	private bool selectable;
	
	private void Awake() {
		// An unknown key leaves the indicator's colors as they are.
		Neighbor neighbor = NeighborDataManager.GetNeighborWithKey(neighborKey);
		if (neighbor != null) {
			colorIndicator.SetColors(neighbor.colorA, neighbor.colorB, neighbor.colorC);
		}
		Deselect();
		EnableSelection();
		HideCheckmark();
	}
	
	private void OnPress(bool press) {
		// Only press-down counts, and only while the house is selectable; release events are
		// ignored.
		if (press && housePressed != null && selectable) {
			housePressed(this);
		}
	}

	public void Select() {
		overlay.SetActive(true);
	}
	
	public void Deselect() {
		overlay.SetActive(false);
	}
	
	public bool IsSelected() {
		return overlay.activeSelf;
	}
	
	public void EnableSelection() {
		selectable = true;
	}
	
	public void DisableSelection() {
		selectable = false;
	}
	
	public void PlayFireworks() {
		NGUITools.PlaySound((AudioClip)Resources.Load("Sounds/Effects/Fireworks_Finale2", typeof(AudioClip)));
		GameObject fireworks = NGUITools.AddChild(house.gameObject, (GameObject)Resources.Load("Particles/Map/Map_HouseComplete_Fireworks"));
		fireworks.transform.localPosition = new Vector3(0, -80, -50);
		fireworks.GetComponent<ParticleSystem>().Play();
		fireworks.AddComponent<CFX_AutoDestructShuriken>();
		HideCheckmark();
		
		// Cancelling first means repeated calls keep a single pending ShowCheckmark, due three
		// seconds after the latest call.
		CancelInvoke("ShowCheckmark");
		Invoke("ShowCheckmark", 3);
	}
	
	public void ShowCheckmark() {
		TweenScale.Begin(checkmark, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;
	}
	
	public void HideCheckmark() {
		// A running scale tween would keep growing the checkmark, so it is disabled before the
		// scale goes to zero, the starting point that ShowCheckmark tweens up from.
		TweenScale tweenScale = checkmark.GetComponent<TweenScale>();
		if (tweenScale != null) tweenScale.enabled = false;
		checkmark.transform.localScale = Vector3.zero;
	}
	
	public void ShowColorIndicator() {
		colorIndicator.gameObject.SetActive(true);
	}
	
	public void HideColorIndicator() {
		colorIndicator.gameObject.SetActive(false);
	}
	
	public void EnableGrayscaleColorIndicator() {
		colorIndicator.EnableGrayscale();
	}
	
	public void DisableGrayscaleColorIndicator() {
		colorIndicator.DisableGrayscale();
	}
}
