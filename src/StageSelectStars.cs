using UnityEngine;
using UnityEngine.UI;  // need this as UI components lives in a seperated library

/// <summary>
/// ステージセレクト画面の星状態を制御します。
/// </summary>
public class StageSelectStars : MonoBehaviour
{
	/// <summary>
	/// Filled in Awake, so Stars can be set from any Start.
	/// </summary>
	private Image[] starsImg; // 画像へのポインタです。
	private int stars; // 獲得した星数。

	/// <summary>
	/// ステージで獲得した星数を取得/設定します。
	/// 新しい値をセットすると、自動的に表示も変更します。
	/// </summary>
	public int Stars {
		get {
			return stars;
		} 
		set {
			// Clears images 3 to 6, then lights image value + 3. For example, Stars = 2 lights
			// image 5. value + 3 must stay inside the child image array.
			for (int i = 3; i < 7; i ++) {
				turnOffStarAt(i);
			}
			turnOnStarAt(value);
			stars = value;
		}
	}
	
	/// <summary>
	/// 初期化です。
	/// </summary>
	void Awake ()
	{
		// ゲームオブジェクトの画像一覧を取得します。
		starsImg = GetComponentsInChildren<Image> ();
	}
	
	/// <summary>
	/// 星画像を表示する
	/// </summary>
	/// <param name="index">Index.</param>
	void turnOnStarAt (int index) {
		starsImg [index + 3].color = Color.white;
	}
	
	/// <summary>
	/// 星画像を非表示にします。
	/// </summary>
	/// <param name="index">Index.</param>
	void turnOffStarAt (int index) {
		Image img = starsImg [index];
		Color color = Color.black;
		// Black with zero alpha, so the star becomes fully transparent.
		color.a = 0;
		img.color = color;
	}
}
