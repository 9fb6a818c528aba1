using UnityEngine;

/// <summary>
/// A garden decoration won from a neighbour; shown when a defeated neighbour's reward equals its ID.
/// </summary>
public class Decoration : MonoBehaviour
{
	public GameVariableID decorationID;
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
