// Stand-in for 2D Toolkit (tk2dUIProgressBar): a bar's fill, 0 to 1.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}
