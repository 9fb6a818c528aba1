/*
 * Confirmation popup for planting a flower: Yes runs the yesClicked callback, and both answers
 * clear it and hide the popup. Show resets the scale and tweens forward, while Hide tweens
 * backward and deactivates the object when the tween ends. Escape handling is registered from Show
 * to Hide.
 */
using UnityEngine;

public class PlantFlowerPopup : MonoBehaviour, EscapeKeyHandler
{
    public delegate void YesClicked();
    private bool visible = false;
    
    public YesClicked yesClicked;

    public tk2dTextMesh messageLabel;
    public GameObject yesButton;
    public GameObject noButton;
    public TweenScale tweenScale;

    public void Show()
    {
        visible = true;
        gameObject.SetActive(true);
        // Clears the deactivate handler added by an earlier Hide, which would otherwise switch the
        // popup off as soon as it finishes opening.
        tweenScale.onFinished.Clear();
        tweenScale.gameObject.transform.localScale = tweenScale.from;
        tweenScale.PlayForward();
        EscapeKeyListener.Add(this);
    }

    public void Hide()
    {
        visible = false;
        tweenScale.PlayReverse();
        EventDelegate.Add(tweenScale.onFinished, delegate()
        {
            gameObject.SetActive(false);
        });
        EscapeKeyListener.Remove(this);
    }

    public void SetFlower(Flower flower)
    {
        messageLabel.text = "Plant " + flower.name + "?";
		messageLabel.Commit();
    }

    public void Yes()
    {
        if (yesClicked != null)
        {
            yesClicked();
        }
        yesClicked = null;
        Hide();
    }

    public void No()
    {
        if (!visible)
        {
            return;
        }
        yesClicked = null;
        Hide();
    }

    public bool EscapeKeyPressed()
    {
        if (!TutorialManager.IsTutorialFinished())
        {
            // Ignore back button presses when in tutorial
            return true;
        }
        No();
        return true;
    }
}
