/*
 * Sells one mystery flower in a popup. SetFlower fills in the name, icon and frames and shows the
 * closed box. OpenClicked charges coins, records the flower in player data, saves, and runs the
 * box animation, then a timed switch to the reveal view. CloseClicked shrinks the popup and
 * destroys it. A static callback announces each new popup along with its close button, and
 * instance callbacks report opening and closing. The popup is registered with the escape key
 * listener between Awake and OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class MysteryFlowerPopup : MonoBehaviour, EscapeKeyHandler
{
    public delegate void MysteryFlowerPopupCreated(MysteryFlowerPopup popup, UIButtonTk2d closeButton);

    public delegate void MysteryFlowerBoxOpened();

    public delegate void MysteryFlowerPopupClosed();

    public static MysteryFlowerPopupCreated mysteryFlowerPopupCreated;
    public MysteryFlowerBoxOpened mysteryFlowerBoxOpened;
    public MysteryFlowerPopupClosed mysteryFlowerPopupClosed;

    //Get ref. to the close button.
    public UIButtonTk2d closeButton;

    public Transform shimmerParticleParent;

    public GameObject openMystery;
    public GameObject displayMystery;
    public MysteryBox mysteryBox;
    public GameObject openButton;
    public GameObject rayMask;

    public Transform iconParent;
    public GameObject largeFrame;
    public GameObject specialFrame;
    public tk2dSlicedSprite nameSprite;
    public tk2dTextMesh nameLabel;

    public TweenScale tweenScale;

    Flower flower;
    int price;

    bool willBeDestroyed = false;

    void Awake()
    {
        // Intantiate the shimmer particle
        GameObject shimmerParticle = NGUITools.AddChild(shimmerParticleParent.gameObject, (GameObject)Resources.Load("Particles/MysteryFlowerPopup/ShimmerLoop", typeof(GameObject)));

        // This static hook fires during Awake, before SetFlower, so listeners can attach to a
        // popup as soon as it exists.
        if (mysteryFlowerPopupCreated != null)
            mysteryFlowerPopupCreated(this, closeButton);

        EscapeKeyListener.Add(this);
    }

    void OnDestroy()
    {
        EscapeKeyListener.Remove(this);
    }

    public void SetFlower(Flower _flower, int _price)
    {
        flower = _flower;
        price = _price;

        // Set flower names
        string flowerName = flower.name;

        // The width is the label's estimated width plus 20 padding, and the backdrop is widened
        // only past 300; a 350-wide name gives 370, while a 250-wide name keeps the sprite's own
        // width.
        float nameWidth = nameLabel.GetEstimatedMeshBoundsForString(flowerName).size.x + 20;

        if (nameWidth > 300)
        {
            nameSprite.dimensions = new Vector2(nameWidth, nameSprite.dimensions.y);
        }

        GameObject iconFlower = flower.CreateIcon();
        iconFlower.transform.parent = iconParent;
        iconFlower.transform.localPosition = Vector3.zero;
        iconFlower.transform.localScale = Vector3.one;

        nameLabel.text = flower.name;
        nameLabel.Commit();

        // Both frames are reset first: Special turns both on, Large turns on only the large frame,
        // and other categories show neither.
        largeFrame.SetActive(false);
        specialFrame.SetActive(false);

        if (flower.group.category == FlowerGroup.Category.Large)
        {
            largeFrame.SetActive(true);
        }

        if(flower.group.category == FlowerGroup.Category.Special)
        {
            largeFrame.SetActive(true);
            specialFrame.SetActive(true);
        }

        ShowBox();
    }

    public void ShowBox()
    {
        openMystery.SetActive(true);
        displayMystery.SetActive(false);

        mysteryBox.SetFlower(flower);
    }

    public void ShowMysteryFlower()
    {
        openMystery.SetActive(false);
        displayMystery.SetActive(true);
    }

    public void HideRayMask()
    {
        rayMask.SetActive(false);
    }

    void PlayCelebrationSound()
    {
        NGUITools.PlaySound((AudioClip)Resources.Load("Sounds/Effects/MysteryFlowerMode_PetalCelebration", typeof(AudioClip)));
    }

    public void OpenClicked()
    {
        int spend = price;

        // With too few coins, a sound plays and the shortfall popup opens; nothing is charged or
        // saved.
        if(CoinManager.GetTotal() < spend)
        {
            NGUITools.PlaySound((AudioClip)Resources.Load("Sounds/Effects/BGM_PlayButton", typeof(AudioClip)));

            InsufficientCoinsPopup.Show("CantAffordMysteryFlower");
            return;
        }

        if(!TutorialManager.IsTutorialFinished())
        {
            PlayerDataSerializer.GetPlayerData().tutorialMysteryFlowerBought++;
        }

        NGUITools.PlaySound((AudioClip)Resources.Load("Sounds/Effects/MysteryFlowerMode_OpenButton", typeof(AudioClip)));

        // After the check above, this leaves spend unchanged unless the price is negative, in
        // which case it becomes 0.
        spend = Mathf.Clamp(spend, 0, CoinManager.GetTotal());
        CoinManager.Spend(spend);

        // Two stored running totals are raised by the amount just charged.
        int spents = ValPlayerPrefs.GetInt("spent_curr", 0);
        ValPlayerPrefs.SetInt("spent_curr", spents + spend);

        int levelspent = ValPlayerPrefs.GetInt("level_spent_curr", 0);
        ValPlayerPrefs.SetInt("level_spent_curr", levelspent + spend);

        PlayerDataSerializer.GetPlayerData().flowers.Add(flower.key);
        PlayerDataSerializer.GetPlayerData().currentMysteryFlowerIndex++;

        // Saving here writes the added flower key and the incremented index together.
        PlayerDataSerializer.Serialize();

        mysteryBox.Animate();

        // Timeline after purchase: the ray mask hides at 0.2 s, the celebration sound plays at 1 s
        // and the reveal view appears at 3 s.
        Invoke("HideRayMask", 0.2f);

        openButton.SetActive(false);

        Invoke("PlayCelebrationSound", 1);

        CancelInvoke("ShowMysteryFlower");
        // Cancelling first leaves a single pending reveal.
        Invoke("ShowMysteryFlower", 3);

        if (mysteryFlowerBoxOpened != null)
        {
            mysteryFlowerBoxOpened();
        }
    }

    public void CloseClicked()
    {
        // Make sure this is not called multiple times.
        if (willBeDestroyed)
            return;

        // The flag is never cleared, so every later call returns early until the object is
        // destroyed.
        willBeDestroyed = true;

        if (mysteryFlowerPopupClosed != null)
        {
            mysteryFlowerPopupClosed();
        }

        // The reverse tween's settings are overridden so the shrink lasts 0.2 s, the same as the
        // destroy delay below.
        tweenScale.delay = 0;
        tweenScale.duration = 0.2f;
        tweenScale.method = UITweener.Method.Linear;
        tweenScale.animationCurve = null;

        tweenScale.PlayReverse();

        GameObject.Destroy(base.gameObject, 0.2f);
    }

    public bool EscapeKeyPressed()
    {
        // While the tutorial is unfinished, escape is consumed without closing the popup.
        if(!TutorialManager.IsTutorialFinished())
        {
            return true;
        }

        CloseClicked();
        return true;
    }
}
