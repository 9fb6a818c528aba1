/*
 * Stores two inspector-set position vectors, and also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ObjectLocalPositions : MonoBehaviour
{
    public Vector3 position1;
    public Vector3 position2;
}
