using UnityEngine;

/// <summary>
/// Swaps the garden atlas texture for the low-quality version before scenes use it, then removes
/// itself on the next scene load.
/// </summary>
public class GardenLQAtlasLoader : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// this script loads all low quality versions
		string[] refsa = new string[1]{"Textures/LQAtlases/GardenAtlasReferenceSprite"};
		string[] texsa = new string[1]{"Textures/LQAtlases/GardenAtlasTextureLQ"};
		for(int i = 0; i < refsa.Length; i++)
		{
			GameObject spr1 = Resources.Load(refsa[i]) as GameObject;
			tk2dBaseSprite[] sprs = spr1.GetComponentsInChildren<tk2dBaseSprite>(true);
			if(sprs.Length > 0)
			{
				tk2dBaseSprite tk2dsprite = sprs[0];
				tk2dSpriteCollectionData col = tk2dsprite.Collection;
				Material mat = col.materials[0];
				Texture2D tex = mat.mainTexture as Texture2D;
				
				Texture2D tex2 = Resources.Load(texsa[i], typeof(Texture2D)) as Texture2D;
				// The swap runs only once; later loads find the LQ texture already in place and
				// skip it.
				if(tex != tex2)
				{
					mat.mainTexture = tex2;
					col.textures[0] = tex2;
					
					// now that the textures are swapped, unload the old texture
					Resources.UnloadAsset(tex);
					// The old texture is unloaded and destroyed only after the material and
					// collection no longer refer to it.
					DestroyImmediate(tex);
				
					// keep a hidden copy of the reference sprite alive across scene loads
					GameObject spr2 = Instantiate(spr1) as GameObject;
					// Zero scale keeps the copy invisible while it holds the swapped collection in
					// memory.
					spr2.transform.localScale = Vector3.zero;
					DontDestroyOnLoad(spr2);
				}
				
				tex = null;
				tex2 = null;
				mat = null;
			}
		}
	}
	
	private void OnLevelWasLoaded(int level)
	{
		// destroy self since we preloaded the atlases we need
		Destroy(gameObject);
	}
}
