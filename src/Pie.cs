/*
 * Draws a pie fill for fraction t by rotating two half fills about z.
 */
using UnityEngine;

public class Pie : MonoBehaviour {
    public GameObject leftFrame;
    public GameObject rightFrame;
    public GameObject leftFill;
    public GameObject rightFill;

	void Awake () {
        SetValue(0.15f);
	}

    public void SetValue(float t)
    {
        // Example: t 0.25 gives 90 degrees on the left fill with the right fill hidden, and t 0.75
        // gives 270 degrees on the right fill.
        float deg = t * 360;

        leftFill.transform.localEulerAngles = new Vector3(0, 0, 180);
        rightFill.transform.localEulerAngles = Vector3.zero;

        if (t >= 0.5f)
        {
            rightFill.transform.localEulerAngles = new Vector3(0, 0, deg);
            rightFill.SetActive(true);
        }
        else
        {
            leftFill.transform.localEulerAngles = new Vector3(0, 0, deg);
            rightFill.gameObject.SetActive(false);
        }
    }
}
