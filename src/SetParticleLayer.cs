/*
 * Copies the inspector sorting layer name and order onto the sibling ParticleSystem's renderer
 * once at Start, in edit mode as well as play mode.
 */
using UnityEngine;

// パーティクルの深さを設定するスクリプト
[ExecuteInEditMode]
public class SetParticleLayer : MonoBehaviour 
{
	public string SortingLayerName = "Default";
	public int SortingOrder = 0;
	
	private ParticleSystem particle = null;
	
	void Start () 
	{
		particle = gameObject.GetComponent<ParticleSystem>();

		particle.renderer.sortingLayerName = SortingLayerName;
		particle.renderer.sortingOrder = SortingOrder;
	}
}
