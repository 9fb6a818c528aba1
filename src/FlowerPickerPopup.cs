/*
 * Walks the player through choosing a flower: a group picker first, then a one-color or two-color
 * picker for groups with color choices, and a confirm popup for a flower that already has its
 * color. Choosing in either color picker raises flowerSelected at once, while the confirm popup
 * raises it only when Yes is clicked. Awake wires the three pickers' events, hides them all, shows
 * only the group picker, subscribes to StoreManager.purchaseComplete (removed again in OnDestroy)
 * and announces the new popup through the static flowerPickerPopupCreated hook. Start fills the
 * group picker half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlowerPickerPopup : MonoBehaviour, EscapeKeyHandler {
	public PlantFlowerPopupShown plantFlowerPopupShown;

	public FlowerSelected flowerSelected;

	public FlowerPicker flowerPicker;
	public FlowerColorPicker flowerColorPicker;
	public FlowerColorPicker2 flowerColorPicker2;
	public PlantFlowerPopup plantFlowerPopup;

	public delegate void FlowerPickerPopupCreated(FlowerPickerPopup popup);
	public delegate void PlantFlowerPopupShown();
	public delegate void FlowerSelected(FlowerPickerPopup popup, Flower flower);

	public static FlowerPickerPopupCreated flowerPickerPopupCreated;

	private bool willBeDestroyed = false;

	private void Awake() {
		this.flowerPicker.flowerSelected += new FlowerPicker.FlowerSelected(this.FlowerClicked);
		this.flowerColorPicker.flowerColorSelected += new FlowerColorPicker.FlowerColorSelected(this.FlowerColorSelected);
		this.flowerColorPicker2.flowerColorSelected += new FlowerColorPicker2.FlowerColorSelected(this.FlowerColorSelected);

		this.flowerPicker.Hide();
		this.flowerColorPicker.Hide();
		this.flowerColorPicker2.Hide();

		this.flowerPicker.Show();

		StoreManager.purchaseComplete += PurchaseComplete;

		if (flowerPickerPopupCreated != null) {
			flowerPickerPopupCreated(this);
		}
	}

	private IEnumerator Start() {
		yield return new WaitForSeconds(0.5f);
		this.flowerPicker.LoadFlowers(); 
	}

	private void OnDestroy() {
		StoreManager.purchaseComplete -= PurchaseComplete;
	}

	public void Show() {
		this.gameObject.SetActive(true);
		EscapeKeyListener.Add(this);
	}

	public void Hide() {
		// Repeated calls, such as Escape followed by a close button, would otherwise restart the
		// tweens and queue a second Destroy. The flag is never cleared, so once hidden the popup
		// only leaves.
		if (willBeDestroyed) {
			return;
		}
		willBeDestroyed = true;

		TweenScale tween = this.flowerPicker.gameObject.GetComponent<TweenScale>();
		tween.method = UITweener.Method.Linear;
		tween.duration = 0.15f;
		tween.PlayReverse();
		
		TweenScale tween2 = this.flowerColorPicker.gameObject.GetComponent<TweenScale>();
		tween2.method = UITweener.Method.Linear;
		tween2.duration = 0.15f;
		tween2.PlayReverse();
		
		TweenScale tween3 = this.flowerColorPicker2.gameObject.GetComponent<TweenScale>();
		tween3.method = UITweener.Method.Linear;
		tween3.duration = 0.15f;
		tween3.PlayReverse();
		
		// The delay equals the 0.15s tween duration, so the shrink finishes before the object
		// goes.
		Object.Destroy(this.gameObject, 0.15f);
		EscapeKeyListener.Remove(this);
	}

	// Closes the flower color picker and brings back the standard flower picker options.
	public void FlowerColorPickerCloseClicked() {
		this.flowerColorPicker.Hide();
		this.flowerColorPicker2.Hide();
		this.flowerPicker.Show();
	}

	// FlowerPicker selected
	public void FlowerClicked(Flower flower) {
		// A flower with no primary color stands for a whole group, and so does a Special flower
		// with no secondary color. A Special Red/None goes to the two-color picker, while a Small
		// Red/None goes straight to the confirm popup.
		if (flower.primaryColor == Flower.Color.None || (flower.group.category == FlowerGroup.Category.Special && flower.secondaryColor == Flower.Color.None)) {
			this.flowerPicker.Hide();
			if (flower.group.category == FlowerGroup.Category.Special) {
				// This shows all the 2-colored flowers, which are Special flowers.
				this.flowerColorPicker2.Show();
				this.flowerColorPicker2.SetFlowerGroup(flower.group);
			}
			else {
				// This shows all the flowers that only have a primary color.
				this.flowerColorPicker.Show();
				this.flowerColorPicker.SetFlowerGroup(flower.group);
			}
		}
		else {	
			// Open "Are you sure?" screen
			this.plantFlowerPopup.SetFlower(flower);
			this.plantFlowerPopup.Show();
			if (plantFlowerPopupShown != null) {
				this.plantFlowerPopupShown();
			}
			// Replaces any handler of a flower shown before, so Yes plants only this one.
			this.plantFlowerPopup.yesClicked = () => {
				this.FlowerColorSelected(flower);
			};
		}
	}
	
	public void FlowerColorSelected(Flower flower) {
		if (this.flowerSelected != null) {
			this.flowerSelected(this, flower);
		}
	}

	private void PurchaseComplete() {
	}

	public bool EscapeKeyPressed() {
		// Until the tutorial is finished, Escape is consumed by returning true but does nothing.
		if (!TutorialManager.IsTutorialFinished()) {
			return true;
		}
		// Escape on the group picker closes the whole popup; on a color picker it steps back to
		// the group picker.
		if (this.flowerPicker.gameObject.activeSelf) {
			this.Hide();
		}
		else {
			this.FlowerColorPickerCloseClicked();
		}
		return true;
	}
}
