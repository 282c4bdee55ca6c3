/*
 * Base component for stage objects. On Start it registers itself with the shared StageController,
 * and on destroy it removes itself again. It answers collision checks through shouldEffect, which
 * lets only a GamePlayer trigger an effect and only while GameFetureEnabled is true. Reverse flips
 * the EnabledDirection entries, and the time-freeze, resume and revive hooks do nothing here so
 * that subclasses can override only the ones they need.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	//状態に応じてエフェクトの有効フラグを用意しておく．

	protected StageController controller;
	public bool NotRotateObstacle;

	//回転時無効化フラグ
	public bool RestrictDirection;
	public enum Direction { Front, Back };
	public Direction[] EnabledDirection;
	[HideInInspector]
	public bool GameFetureEnabled = true; //リバーストラップ用
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start() {
		onStart();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	protected void onStart() {
		// Subclasses that declare their own Start call this themselves, so the controller field is
		// set and the item is registered before their own setup runs.
		controller = StageController.Me;
		controller.RegisterItem(this);
	}
	
	/// <summary>
	/// 破棄した時に呼ばれる
	/// </summary>
	private void OnDestroy() {
		if (controller != null) {
			controller.RemoveItem(this);
		}
	}
	
	/// <summary>
	/// 衝突時の判定用
	/// </summary>
	protected bool shouldEffect(Collider coll) {
		// Both overloads give the same answer: the contact must carry a GamePlayer component and
		// the flag must be set; a player touching while the flag is false has no effect.
		return coll.gameObject.GetComponent<GamePlayer>() != null && GameFetureEnabled;
	}
	
	/// <summary>
	/// 衝突時の判定用
	/// </summary>
	protected bool shouldEffect(Collision coll) {
		return coll.gameObject.GetComponent<GamePlayer>() != null && GameFetureEnabled;
	}
	
	/// <summary>
	/// 状態反転時の処理
	/// </summary>
	public virtual void Reverse() {
		switchEnabledDirections();
	}
	
	/// <summary>
	/// 時間停止時
	/// </summary>
	public virtual void OnTimeFreeze() {
	}
	
	/// <summary>
	/// 時止め解除
	/// </summary>
	public virtual void OnTimeResume() {
	}
	
	/// <summary>
	/// 復活時の処理．
	/// </summary>
	public virtual void OnRevive() {
	}
	
	/// <summary>
	/// Each entry toggles between Front and Back, and the flag is recomputed from the sign of
	/// controller.MoveDir.r. The last entry decides the final value, an empty array changes
	/// nothing, and an r of exactly 0 gives false in both branches.
	/// </summary>
	protected void switchEnabledDirections() {
		for (int i = 0; i < EnabledDirection.Length; i++) {
			if (EnabledDirection[i] == Direction.Front) {
				EnabledDirection[i] = Direction.Back;
				GameFetureEnabled = controller.MoveDir.r < 0;
			} else {
				EnabledDirection[i] = Direction.Front;
				GameFetureEnabled = controller.MoveDir.r > 0;
			}
		}
	}
}
