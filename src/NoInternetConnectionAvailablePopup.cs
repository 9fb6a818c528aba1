/*
 * Shows a no-connection popup under the main camera from a Resources prefab, and dismisses it from
 * the close button or the escape key. Dismissing fires popupClosed, plays the scale tween backward
 * over 0.2 s and destroys the object when that time ends. Escape-key registration lasts from Awake
 * to OnDestroy.
 */
using UnityEngine;


public class NoInternetConnectionAvailablePopup : MonoBehaviour, EscapeKeyHandler
{
    public delegate void PopupClosed();

    public PopupClosed popupClosed;

    public TweenScale tweenScale;
    private bool willBeDestroyed;

    public static NoInternetConnectionAvailablePopup Show()
    {
        GameObject popup = NGUITools.AddChild(Camera.main.gameObject, (GameObject)Resources.Load("Prefabs/NoInternetConnectionAvailablePopup"));
        popup.transform.localPosition += new Vector3(0f, 0f, 50f);
        return popup.GetComponent<NoInternetConnectionAvailablePopup>();
    }

	void Awake()
    {
        EscapeKeyListener.Add(this);
	}
	
	void OnDestroy()
    {
        EscapeKeyListener.Remove(this);
	}

    void Hide()
    {
        // Stops a second close during the 0.2 s fade from firing popupClosed twice.
        if (willBeDestroyed)
        {
            return;
        }

        if (popupClosed != null)
        {
            popupClosed();
        }

        willBeDestroyed = true;
        tweenScale.delay = 0f;
        tweenScale.duration = 0.2f;
        tweenScale.method = UITweener.Method.Linear;
        tweenScale.PlayReverse();
        Destroy(gameObject, 0.2f);
    }

    public void CloseClicked()
    {
        this.Hide();
    }

    public bool EscapeKeyPressed()
    {
        this.Hide();
        return true;
    }
}
