using UnityEngine;
using Extras;

/// <summary>
/// A part of a flower prefab (petals, centre, ...) that shows the flower's primary or secondary
/// colour by tinting the 2D Toolkit sprite it sits on.
/// </summary>
public class ColorizablePart : MonoBehaviour
{
	public ColorInfo.Part part;
	
	public void Colorize(ColorInfo colorInfo)
	{
		GetComponent<tk2dBaseSprite>().color = colorInfo.color.HexStringToColor();
	}
	
	/// <summary>
	/// For colours a tint cannot give (yellow, white): shows the pre-coloured sprite named after the
	/// current one plus suffix, from the resourcePath sprite set, with the colour's tint.
	/// </summary>
	public void ChangeSprite(string resourcePath, string suffix, ColorInfo colorInfo)
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		tk2dSpriteCollectionData collection = ((GameObject)Resources.Load(resourcePath)).GetComponent<tk2dSpriteCollectionData>();
		sprite.SetSprite(collection, sprite.Collection.spriteDefinitions[sprite.spriteId].name + suffix);
		Colorize(colorInfo);
	}
}
