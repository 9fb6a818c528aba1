/*
 * A component whose empty constructor holds no behavior.
 */
using UnityEngine;

public class GameDefinitionsLoader : MonoBehaviour
{
	public GameDefinitionsLoader()
	{
	}
}
