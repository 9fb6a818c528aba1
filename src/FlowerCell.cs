/*
 * Shows one flower as a tappable cell: SetFlower builds the icon, picks a label that fits and
 * turns on frames for the group's category, while Lock and Unlock toggle an overlay that also
 * sends taps to the store. The scale tween is driven from outside through SetAnimationDelay,
 * ResetScale and Animate.
 */
using UnityEngine;

public class FlowerCell : MonoBehaviour
{
    public FlowerClicked flowerClicked;
    public TweenScale tweenScale;
    public Transform iconParent;
    public GameObject largeFrame;
    public GameObject specialFrame;
    public GameObject lockedFrame;
    public tk2dTextMesh nameLabel;
    private Flower flower;

    private void OnClick()
    {
        // A tap reaches the callback only when one is set and the cell is unlocked; otherwise it
        // opens the Market merchandising.
        if ((this.flowerClicked != null) && !this.lockedFrame.activeSelf)
        {
            this.flowerClicked(this.flower);
        }
        else
        {
            StoreManager.ShowMerchandising("Market");
        }
    }

    public Flower GetFlower()
    {
        return this.flower;
    }

    public void SetFlower(Flower _flower)
    {
        this.flower = _flower;
        GameObject icon = this.flower.CreateIcon();
        // The icon is parented and reset to zero offset and unit scale so it sits at the parent's
        // origin whatever the prefab's own transform was.
        icon.transform.parent = this.iconParent;
        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = Vector3.one;
        string text = this.flower.name;
        // Names estimated wider than 160 units fall back to the bare group name, dropping the
        // colour words.
        if (this.nameLabel.GetEstimatedMeshBoundsForString(text).size.x > 160f)
        {
            text = this.flower.group.name;
        }
        this.nameLabel.text = text;
        this.nameLabel.Commit();
        // Frames and lock are cleared first so a reused cell keeps nothing from an earlier flower;
        // Special turns on both frames, Large only one.
        this.largeFrame.SetActive(false);
        this.specialFrame.SetActive(false);
        this.Unlock();
        if (this.flower.group.category == FlowerGroup.Category.Large)
        {
            this.largeFrame.SetActive(true);
        }
        if (this.flower.group.category == FlowerGroup.Category.Special)
        {
            this.largeFrame.SetActive(true);
            this.specialFrame.SetActive(true);
        }
    }

    public void SetAnimationDelay(float delay)
    {
        this.tweenScale.delay = delay;
    }

    public void ResetScale()
    {
        this.tweenScale.gameObject.transform.localScale = this.tweenScale.from;
    }

    public void Animate()
    {
        this.tweenScale.PlayForward();
    }

    public void Lock()
    {
        this.lockedFrame.SetActive(true);
    }

    public void Unlock()
    {
        this.lockedFrame.SetActive(false);
    }

    public delegate void FlowerClicked(Flower flower);
}
