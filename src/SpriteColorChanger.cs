/*
 * Each frame writes the additive and multiplicative colors into the assigned sprite's material
 * shader properties, and does nothing while no sprite is set.
 */
using UnityEngine;

public class SpriteColorChanger : MonoBehaviour 
{
	public Color AddColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	public Color MultiColor = Color.white;
	public SpriteRenderer Sprite = null;

	void Update () 
	{
		if (Sprite != null)
		{
			Sprite.material.SetColor("_AdditionalColor", AddColor);
			Sprite.material.SetColor("_Color", MultiColor);
		}
	}
}
