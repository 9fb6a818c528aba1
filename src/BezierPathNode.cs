/*
 * Marks the object's position with a black editor gizmo sphere.
 */
using UnityEngine;

public class BezierPathNode : MonoBehaviour
{
	private void OnDrawGizmos ()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawSphere(gameObject.transform.position, 5f);
	}
}
