// Stand-in for 2D Toolkit (tk2dSpriteCollectionData, tk2dSpriteDefinition): a sprite atlas's material, texture and sprites, a component of the collection's prefab.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	/// <summary>The one collection every sprite uses until another is set: the art is not here.</summary>
	public static readonly tk2dSpriteCollectionData Shared = new tk2dSpriteCollectionData();

	public Material[] materials;
	public Texture[] textures;
	public tk2dSpriteDefinition[] spriteDefinitions = { new tk2dSpriteDefinition() };

	tk2dSpriteCollectionData()
	{
		Texture2D texture = new Texture2D(1, 1);
		Material material = new Material(Shader.Find("tk2d/BlendVertexColor"));
		material.mainTexture = texture;
		materials = new Material[] { material };
		textures = new Texture[] { texture };
	}

	/// <summary>The id of the named sprite, added when first named.</summary>
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++) if (spriteDefinitions[i].name == name) return i;
		List<tk2dSpriteDefinition> list = new List<tk2dSpriteDefinition>(spriteDefinitions);
		list.Add(new tk2dSpriteDefinition { name = name });
		spriteDefinitions = list.ToArray();
		return list.Count - 1;
	}
}

public class tk2dSpriteDefinition
{
	public string name = "";
	/// <summary>Centre and size of the sprite's mesh; zero, as no art is here.</summary>
	public Vector3[] boundsData = { Vector3.zero, Vector3.zero };
}
