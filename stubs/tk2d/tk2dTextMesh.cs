// Stand-in for 2D Toolkit (tk2dTextMesh): a text that keeps its string and draws nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	/// <summary>Builds the mesh from the text; nothing is drawn.</summary>
	public void Commit() { }

	/// <summary>Bounds of the text as drawn: 16 units a character wide, 32 high.</summary>
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		return new Bounds(Vector3.zero, new Vector3(16f * str.Length, 32f, 0f));
	}
}
