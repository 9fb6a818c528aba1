// Stand-in for 2D Toolkit (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dClippedSprite): sprites that keep their colour, sprite and size and draw nothing.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	/// <summary>Index of the sprite in the collection.</summary>
	public int spriteId;

	tk2dSpriteCollectionData collection;

	/// <summary>The sprite collection (atlas); one stands for all of them until another is set.</summary>
	public tk2dSpriteCollectionData Collection { get { return (object)collection != null ? collection : tk2dSpriteCollectionData.Shared; } }

	/// <summary>Shows the sprite of that name.</summary>
	public void SetSprite(string name) { spriteId = Collection.GetSpriteIdByName(name); }

	/// <summary>Shows the sprite of that name from the collection given.</summary>
	public void SetSprite(tk2dSpriteCollectionData newCollection, string name) { collection = newCollection; SetSprite(name); }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	/// <summary>Size in pixels.</summary>
	public Vector2 dimensions = new Vector2(50f, 50f);
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	/// <summary>The part shown, in 0 to 1 of the sprite.</summary>
	public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}
