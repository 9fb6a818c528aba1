// Stand-in for the Unity engine (UnityEngine): a curve, only named here.
namespace UnityEngine
{
	public class AnimationCurve
	{
	}
}
