/*
 * Scrolls each material's main texture at its paired speed, so the offsets grow with elapsed time,
 * and resets every offset to zero when the application quits.
 */
using UnityEngine;

/// <summary>
/// マテリアルのタイリングに基づいて背景上をスクロールする画像です。
/// </summary>
public class UVScroll : MonoBehaviour {
	[SerializeField] private Vector2[] speeds;
	[SerializeField] private Material[] materials;

	void Update() {
		for (int i = 0; i < materials.Length; ++i) {
			// Mathf.Repeat wraps the value into [0,1): a speed of 0.25 at time 5 gives 1.25, which
			// becomes an offset of 0.25.
			float x = Mathf.Repeat(Time.time * speeds[i].x, 1.0f);
			float y = Mathf.Repeat(Time.time * speeds[i].y, 1.0f);
			Vector2 offset = new Vector2(x, y);
			if (materials[i] != null) {
				materials[i].SetTextureOffset("_MainTex", offset);
			}
		}
	}

	/// <summary>
	/// The reset matters because changes to shared material assets persist in the editor after play
	/// mode ends.
	/// </summary>
	void OnApplicationQuit() {
		Vector2 offset = new Vector2(0.0f, 0.0f);
		for (int i = 0; i < materials.Length; ++i) {
			if (materials[i] != null) {
				materials[i].SetTextureOffset("_MainTex", offset);
			}
		}
	}
}
