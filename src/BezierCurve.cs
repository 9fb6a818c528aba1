/*
 * Holds four control points and evaluates the cubic Bezier curve through them at a parameter t.
 */
using UnityEngine;

public class BezierCurve
{
	public Vector3 point0;
	public Vector3 point1;
	public Vector3 point2;
	public Vector3 point3;
	
	public BezierCurve (Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
	{
		point0 = p1;
		point1 = p2;
		point2 = p3;
		point3 = p4;
	}
	
	public Vector3 Calculate (float t)
	{
		return CalculateBezierPoint(t, point0, point1, point2, point3);
	}
	
	private Vector3 CalculateBezierPoint (float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;
       
        // At t=0 the result is point0 and at t=1 it is point3. At t=0.5 the four points get
        // weights 1/8, 3/8, 3/8 and 1/8. t is not clamped.
        Vector3 p = uuu * p0;
        p += 3 * uu * t * p1;
        p += 3 * u * tt * p2;
        p += ttt * p3;
       
        return p;
    }
}
