using UnityEngine;

/// <summary>
/// A neighbour's three colour tags (on its house, its popup and the speech bubbles); grayscale
/// shows them dimmed.
/// </summary>
public class ColorIndicator : MonoBehaviour
{
	public tk2dBaseSprite[] sprites;
	
	public void SetColors(Flower.Color colorA, Flower.Color colorB, Flower.Color colorC)
	{
		sprites[0].color = Flower.GetColorForFlowerColor(colorA);
		sprites[1].color = Flower.GetColorForFlowerColor(colorB);
		sprites[2].color = Flower.GetColorForFlowerColor(colorC);
	}
	
	public void EnableGrayscale()
	{
		SetShader("Grayscale");
	}
	
	public void DisableGrayscale()
	{
		SetShader("tk2d/BlendVertexColor");
	}
	
	private void SetShader(string shader)
	{
		for(int i = 0; i < sprites.Length; i++)
		{
			sprites[i].renderer.material.shader = Shader.Find(shader);
		}
	}
}
