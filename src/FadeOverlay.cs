/*
 * Runs a scene transition through a persistent overlay. A static call spawns the overlay prefab.
 * The overlay fades its quad to opaque, passes through an empty scene while freeing unused assets,
 * and then loads the target scene. It waits for each FadeWait found there to report done, then
 * fades out and destroys itself. Static fields keep the current and previous scene names between
 * transitions.
 */
using System.Collections;

using UnityEngine;

using Object=UnityEngine.Object;

public class FadeOverlay : MonoBehaviour
{
	static string previousScene;
	static string currentScene = "MainMenu";

	public static void FadeToScene( string scene )
	{
		// previousScene stays null until the first transition, and currentScene starts at
		// "MainMenu".
		previousScene = currentScene;
		currentScene = scene;

		GameObject go = Object.Instantiate( Resources.Load( "Prefabs/FadeOverlay" , typeof( GameObject ) ) ) as GameObject;
		Object.DontDestroyOnLoad( go );

		FadeOverlay overlay = go.GetComponent<FadeOverlay>();
		// Start runs only after this method returns, so the scene is set before loading begins.
		overlay.scene = currentScene;
	}
	public static string GetPreviousScene()
	{
		return previousScene;
	}

	public GameObject quad;

	string scene;

	void Awake()
	{
		if ( UICamera.current != null ) UICamera.current.enabled = false;
	}

	void Start()
	{
		TweenColor tween = TweenColor.Begin( quad , 0.1f , new Color32( 255 , 255 , 255 , 255 ) );
		EventDelegate.Add( tween.onFinished , ( ) => 
			{
				// Clearing the callbacks keeps _Load from restarting when FadeOut calls
				// TweenColor.Begin again on the same quad.
				tween.onFinished.Clear();
				StartCoroutine( _Load() );
			}
		);
	}


	IEnumerator _Load()
	{

		CoinManager.TransferPromisedAll();
		yield return null;

		// Passing through an empty scene drops the old scene's objects before unused assets are
		// unloaded and collected.
		yield return Application.LoadLevelAsync( "EmptyScene" );
		yield return null;

		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();

		yield return null;


		yield return Application.LoadLevelAsync( scene );
		yield return null;
		yield return null;

		FadeWait[] wait = FindObjectsOfType( typeof( FadeWait ) ) as FadeWait[];
		for (int i = 0; i < wait.Length; i++) 
		{
			// Skips any destroyed since they were found, or while they are waited for.
			if ( wait[i] == null )
				continue;

			while ( wait[i] != null && wait[i].ShouldWait() ) yield return null;
		}

		yield return null;

		FadeOut();
	}

	void FadeOut()
	{
		TweenColor tween = TweenColor.Begin( quad , 0.1f , new Color32( 255 , 255 , 255 , 0 ) );
		EventDelegate.Add( tween.onFinished , ()=> 
			{
				tween.onFinished.Clear();
				Object.Destroy( gameObject );
			}
		);
	}
}
