/*
 * Shows an integer as a row of digit images. Show destroys the current children, then creates one
 * prefab per character of the number, loaded from the Number resource folder and spaced Spacing
 * apart.
 */
using UnityEngine;

public class NumGenerator : MonoBehaviour {

	[SerializeField]
	private float Size = 32.0f;
	[SerializeField]
	private float Spacing = 32.0f;

	public void Show(int num) {
		int childCount = transform.childCount;
		for(int i = 0; i < childCount; i++) {
			Destroy(transform.GetChild(i).gameObject);
		}

		string str = num.ToString();
		Vector2 position = Vector2.zero;

		for(int i = 0; i < str.Length; i++) {
			// Each character becomes the path, so 305 loads Number/3, Number/0 and Number/5 at x
			// 0, 32 and 64 with the default spacing.
			GameObject obj = Instantiate(Loader.Load("Number/"+str[i])) as GameObject;
			RectTransform rt = obj.GetComponent<RectTransform>();
			rt.SetParent(transform);
			rt.anchoredPosition = position;
			position.x += Spacing;
		}
	}
}
