/*
 * Shows one flower bloom in a basket slot. A press while the bloom is shown and the slot is
 * enabled spawns a separate bloom-with-stem and hands NGUI's current touch to it, so the player
 * drags that copy instead of the slot. After that, the pressed callback fires. SetFlower builds
 * the display bloom and enables the slot. ShowFlower and HideFlower toggle that bloom, and Enable
 * and Disable decide whether presses count.
 */
using UnityEngine;

public class NeighborBasketSlot : MonoBehaviour
{
    public delegate void Pressed();

    public Pressed pressed;

    GameObject flowerObject;
    Flower flower;
    bool flowerHidden = false;

    /// <summary>
    /// This starts false, so presses are ignored until SetFlower or Enable runs.
    /// </summary>
    bool isEnabled;

    void OnPress(bool press)
    {
        // Press event triggered
        if(press && !flowerHidden && isEnabled && flower != null)
        {
            // Create flower object from slot as proxy/helper to pull flower into gameplay use.
            GameObject flowerObject = flower.CreateBloomWithStem();
            flowerObject.transform.parent = gameObject.transform;
            flowerObject.transform.localPosition = Vector3.zero;
            flowerObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            // The spawned prefab is expected to carry a NeighborFlower, which receives the same
            // flower data.
            NeighborFlower newFlower = flowerObject.GetComponent<NeighborFlower>();
            newFlower.SetFlower(flower);

            // Call OnPress of uibutton of flowerobject created, as proxy/helper to pull flower into gameplay use.
            flowerObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            // Pointing the current, pressed and dragged targets at the copy lets the touch that
            // began on the slot carry on as a drag of the new object.
            UICamera.currentTouch.current = flowerObject;
            UICamera.currentTouch.pressed = flowerObject;
            UICamera.currentTouch.dragged = flowerObject;

            if(pressed != null)
            {
                pressed();
            }
        }
    }

    public void SetFlower(Flower _flower)
    {
        flower = _flower;

        flowerObject = flower.CreateBloom();
        flowerObject.transform.parent = gameObject.transform;

        ShowFlower();

        Enable();
    }

    public void Enable()
    {
        isEnabled = true;
    }

    public void Disable()
    {
        isEnabled = false;
    }

    public void ShowFlower()
    {
        // This does nothing before SetFlower has created a bloom.
        if(flowerObject != null)
        {
            Vector3 scale = new Vector3(0.35f, 0.35f, 0.35f);
            // Small-category blooms end up at 0.28 instead of 0.35.
            if (flower.group.category == FlowerGroup.Category.Small)
                scale *= 0.8f;

            flowerObject.transform.localPosition = Vector3.zero;
            flowerObject.transform.localScale = scale;
            flowerObject.SetActive(true);
            flowerHidden = false;
        }
    }

    public void HideFlower()
    {
        if(flowerObject != null)
        {
            flowerObject.SetActive(false);
            flowerHidden = true;
        }
    }
}
