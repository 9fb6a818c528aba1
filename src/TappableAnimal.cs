/*
 * Shows an animal that rises into view, stays for a set time and then sinks, telling listeners
 * when it is tapped and when it has finished sinking. PopUp enables tapping, starts the rise tween
 * and schedules MoveDown. A tap while enabled disables further taps, starts the sink early and
 * raises animalTapped. The isMovingDown flag keeps the timed and tapped paths from both starting a
 * sink.
 */
using UnityEngine;

public class TappableAnimal : MonoBehaviour {

    public delegate void AnimalTapped(Animal animal);
    public delegate void MovedDown(Animal animal);

    public AnimalTapped animalTapped;
    public MovedDown movedDown;

    private Animal animal;
    private bool isEnabled = false;
    private bool isMovingDown = false;

    /// <summary>
    /// Taps are ignored unless PopUp has enabled them, and the first tap disables them so one
    /// pop-up reports one tap.
    /// </summary>
    void OnPress(bool press) {
        if (isEnabled) {
            Disable();
            MoveDown();
            if (animalTapped != null) {
                animalTapped.Invoke(animal);
            }
        }
    }

    public void SetAnimal(Animal _animal) {
        animal = _animal;
    }

    /// <summary>
    /// Reads the first child sprite, inactive ones included, and returns 150 when there is none.
    /// </summary>
    float GetHeight() {
        tk2dBaseSprite[] sprites = gameObject.GetComponentsInChildren<tk2dBaseSprite>(true);
        if (sprites == null || sprites.Length == 0) {
            return 150;
        }

        tk2dBaseSprite sprite = sprites[0];
        float height = sprite.Collection.spriteDefinitions[sprite.spriteId].boundsData[1].y;

        return height;
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void PopUp(float timeOnScreen) {
        Enable();
        isMovingDown = false;

        // Starts one sprite height below the origin so the tween rises exactly into place.
        gameObject.transform.localPosition = new Vector3(0, -GetHeight(), 0);
        float duration = 0.8f;
        TweenPosition tweenPosition = TweenPosition.Begin(this.gameObject, duration, new Vector3(0, 0, 0));
        tweenPosition.method = UITweener.Method.EaseOut;
        tweenPosition.onFinished.Clear();

        // With timeOnScreen 2, the sink starts 2.8 seconds after PopUp unless a tap starts it
        // first.
        Invoke("MoveDown", duration + timeOnScreen);
    }

    void MoveDown() {
        // Cancels the scheduled call so a tapped animal does not get a second sink later.
        CancelInvoke("MoveDown");

        if (isMovingDown) {
            return;
        }
        isMovingDown = true;

        TweenPosition tweenPosition = TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, -GetHeight(), 0));
        tweenPosition.method = UITweener.Method.EaseIn;
        tweenPosition.onFinished.Clear();
        EventDelegate.Add(tweenPosition.onFinished, delegate (){
            if (movedDown != null) {
                movedDown.Invoke(animal);
                isMovingDown = false;
            }
        });

    }



    void Enable() {
        isEnabled = true;
    }

    void Disable() {
        isEnabled = false;
    }

}
