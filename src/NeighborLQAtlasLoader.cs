/*
 * Swaps the texture of the tk2d sprite collection used by a reference prefab from Resources for a
 * low-quality texture, then unloads and destroys the replaced texture. DontDestroyOnLoad keeps the
 * loader through one scene change, and it destroys itself when the next level finishes loading.
 */
using UnityEngine;

public class NeighborLQAtlasLoader : MonoBehaviour 
{
    void Awake() 
    {
        DontDestroyOnLoad(gameObject);
		
		// Override any reference to HQ Sprites in the LQ game object 	                                                     
		string[] tk2dReferencePath = { "Textures/LQAtlases/NeighborAtlasReferenceSprite" };
		// lqTexturePath needs an entry for each index of tk2dReferencePath, because the two arrays
		// are paired by index.
		string[] lqTexturePath = {"Textures/LQAtlases/NeighborAtlasTextureLQ"};
		
		for (int i = 0; i < tk2dReferencePath.Length; i++)
		{
            GameObject referenceGo = (GameObject)Resources.Load(tk2dReferencePath[i]);
			tk2dBaseSprite[] referenceTk2dSprites = referenceGo.GetComponentsInChildren<tk2dBaseSprite>(true);
			// Only the first sprite's collection, with its first material and first texture, is
			// swapped.
			if(referenceTk2dSprites.Length > 0)
			{
				tk2dBaseSprite referenceTk2dSprite = referenceTk2dSprites[0];
				tk2dSpriteCollectionData collection = referenceTk2dSprite.Collection;
				Material material = collection.materials[0];
				Texture2D hqTexture = (Texture2D)material.mainTexture;
				Texture2D lqTexture = (Texture2D)Resources.Load(lqTexturePath[i], typeof(Texture2D));
				// If the material already shows the LQ texture, nothing is unloaded or destroyed.
				if(hqTexture != lqTexture)
				{
					material.mainTexture = lqTexture;
					collection.textures[0] = lqTexture;
					
					Resources.UnloadAsset(hqTexture);
					DestroyImmediate(hqTexture);

                    // Make one more instance of this object so the old HQ textures are unloaded when entering other scenes
                    GameObject referenceGo2 = (GameObject)Instantiate(referenceGo);
                    // Zero scale keeps the persistent copy invisible.
                    referenceGo2.transform.localScale = Vector3.zero;
                    DontDestroyOnLoad(referenceGo2);
				}
				
				hqTexture = null;
				lqTexture = null;
				material = null;
			}	
		}	
	}

    void OnLevelWasLoaded(int level) 
    {
        Destroy(gameObject);
	}
}
