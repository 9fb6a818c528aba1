/*
 * Declares the base of every planter step: subclasses set themselves up, report progress,
 * completion and prices, and can swap in a helper animal, sharing the UI references and state kept
 * here.
 */
using UnityEngine;

abstract public class PlanterStep  : MonoBehaviour
{
    public string           helperAnimalName;
    public string           helperAnimalAnalyticsName;
    public GameObject       helperAnimalIcon;
    public tk2dTextMesh     hintLabel;
    public Flower           flower;
    public bool             shouldPlayPurchaseHelperAudio;

    /// <summary>
    /// Shared with subclasses, which add to progress and set isDone once it reaches 1.
    /// </summary>
    protected float progress;
    protected bool isDone;

    public abstract void Setup();
    public abstract void Skip();
    public abstract void EnableHelperAnimal();
    public abstract bool IsHelperAnimalPurchasable();

    public abstract float GetProgress();
    public abstract bool IsDone();
    public abstract int GetSkipPrice();
    public abstract int GetHelperAnimalPrice();

    ////////////

    public virtual void ShowHelperIcon() { helperAnimalIcon.SetActive(true); }

    public virtual void HideHelperIcon() { helperAnimalIcon.SetActive(false); }

    /// <summary>
    /// Hides the hint label's parent object rather than the label alone.
    /// </summary>
    public virtual void HideSpeechBubble() { hintLabel.gameObject.transform.parent.gameObject.SetActive(false); }
}
