using UnityEngine;

[ExecuteInEditMode]
public class VariablePosition : MonoBehaviour
{
	public Vector3 position4_3;

	public Vector3 position3_2;

	public Vector3 position16_9;

	private void Awake()
	{
		if (!Application.isPlaying)
		{
			return;
		}

		UpdatePosition();
	}

	/// <summary>
	/// Sets an exact position at 4:3, 3:2 and 1.775 and blends linearly in between; narrower or
	/// wider screens clamp to the end positions. E.g. aspect 1.4 is 40% of the way from 4:3 to 3:2,
	/// so it gets 60% of position4_3 and 40% of position3_2.
	/// </summary>
	private void UpdatePosition()
	{
		Vector3 pos = position4_3;
		float now = Screen.width / (float)Screen.height;
		float far4x3 = 4 / 3f;
		float midx3x2 = 3 / 2f;
		// Just under 16/9 (1.7778), so a true 16:9 screen falls in the final branch.
		float far16x9 = 1.775f;

		if (now <= far4x3)
		{
			pos = position4_3;
		}
		else if (now > far4x3 && now < midx3x2)
		{
			float weight = Mathf.InverseLerp(midx3x2, far4x3, now);
			pos = Vector3.Lerp(position3_2, position4_3, weight);
		}
		else if (now == midx3x2)
		{
			pos = position3_2;
		}
		else if (now > midx3x2 && now < far16x9)
		{
			float weight = Mathf.InverseLerp(far16x9, midx3x2, now);
			pos = Vector3.Lerp(position16_9, position3_2, weight);
		}
		else if (now >= far16x9)
		{
			pos = position16_9;
		}

		gameObject.transform.localPosition = pos;
	}
}
