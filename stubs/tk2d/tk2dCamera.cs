// Stand-in for 2D Toolkit (tk2dCamera): the camera's native resolution.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 960;
	public int nativeResolutionHeight = 640;
}
