/*
 * Evaluates a cubic Bezier curve whose control points are the world positions of the first four
 * transforms, read again on each call.
 */
using UnityEngine;

public class BezierPath : MonoBehaviour
{
	public Transform[] transforms;
	
	public Vector3 Calculate (float t)
	{
		Vector3 p0 = transforms[0].position;
		Vector3 p1 = transforms[1].position;
		Vector3 p2 = transforms[2].position;
		Vector3 p3 = transforms[3].position;
		
		float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;
       
        Vector3 p = uuu * p0;
        p += 3 * uu * t * p1;
        p += 3 * u * tt * p2;
        p += ttt * p3;
       
        return p;
	}
}
