/*
 * Helpers for 2D work with Bounds. They convert boxes between a transform's local and world space
 * by mapping only the min and max corners, test whether a point lies inside in x and y, and
 * intersect two boxes in x and y.
 */
using UnityEngine;

public static class BoundsExtensions
{
	// assume bounds are centered about world rotation
	public static Bounds LocalToWorldBounds (Transform transformSpace, Bounds localBounds)
	{
		// Only the two corners are mapped; the center's z is forced to 0, while the size keeps the
		// mapped z extent.
		Vector3 c1 = transformSpace.TransformPoint(localBounds.min);
		Vector3 c2 = transformSpace.TransformPoint(localBounds.max);
		
		Vector3 nSize = c2 - c1;
		Vector3 nCenter = c1 + nSize/2;
		nCenter.z = 0;
		
		return new Bounds(nCenter, nSize);
	}
	
	public static Bounds WorldToLocalBounds (Transform transformSpace, Bounds worldBounds)
	{
		Vector3 c1 = transformSpace.InverseTransformPoint(worldBounds.min);
		Vector3 c2 = transformSpace.InverseTransformPoint(worldBounds.max);
		
		Vector3 nSize = c2 - c1;
		Vector3 nCenter = c1 + nSize/2;
		nCenter.z = 0;
		
		return new Bounds(nCenter, nSize);
	}
	
	public static bool ContainsPoint2D (this Bounds bounds, Vector2 point)
	{
		// Points on an edge count as inside, and z is ignored.
		if (bounds.min.x > point.x)
			return false;
		if (bounds.max.x < point.x)
			return false;
		if (bounds.max.y < point.y)
			return false;
		if (bounds.min.y > point.y)
			return false;
		return true;
	}
	
	public static Bounds Intersection2D (Bounds b1, Bounds b2)
	{
	    Bounds result = new Bounds(Vector3.zero, Vector3.zero);
	    
	    // Boxes that only touch, or do not overlap, give a zero-size box at the origin.
	    if (b1.max.x <= b2.min.x || b2.max.x <= b1.min.x ||
	        b1.max.y <= b2.min.y || b2.max.y <= b1.min.y)
	    {
	        return result;
	    }
	    
	    // For example, b1 spanning x 0 to 4 and b2 spanning 2 to 6 overlap from 2 to 4, which
	    // gives width 2 and center x 3.
	    var min_x = b1.min.x > b2.min.x ? b1.min.x : b2.min.x;
	    var max_x = b1.max.x > b2.max.x ? b2.max.x : b1.max.x;
	    var max_y = b1.max.y > b2.max.y ? b2.max.y : b1.max.y;
	    var min_y = b1.min.y > b2.min.y ? b1.min.y : b2.min.y;
	    
	    var width = max_x - min_x;
	    var height = max_y - min_y;
	    
	    result.center = new Vector2(min_x + width / 2, min_y + height / 2);
	    // The Vector2 values leave the z of both center and size at 0.
	    result.size = new Vector2(width, height);
	    return result;
	}
}
