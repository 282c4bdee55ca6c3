/*
 * Moves the camera vertically toward the player's height plus the offset captured at Start, at a
 * speed that grows with the square of the gap.
 */
using UnityEngine;

/// <summary>
/// プレイヤーの上下移動を追従するカメラ機能を実装したコンポーネントです。
/// 主カメラのゲームオブジェクトにアタッチして使用します。
/// </summary>
public class UpdownFollowCamera : MonoBehaviour {
	private const float CameraSmoothing = 2.0f;

	private float cameraOffset; // カメラと、カメラが追従する物体の相対的な位置
	private GamePlayer player;
	
	void Start () {
		player = GameObject.FindWithTag("GamePlayer").GetComponent<GamePlayer>();
		cameraOffset = transform.position.y - player.transform.position.y;
	}
	
	void Update () {
		cameraFollow(Time.deltaTime);
	}
	
	private void cameraFollow(float dt) {
		if (player == null) return;
		Vector3 cameraPos = transform.position;
		float playerPos = player.transform.position.y;
		if (Mathf.Approximately(cameraPos.y, playerPos)) return;

		// Squaring drops the sign, so dir restores it: a gap of 2 with dt 0.02 moves the camera
		// 1*2*2*2*0.02 = 0.16 upward.
		float diff = playerPos + cameraOffset - cameraPos.y;
		int dir = 1;
		if (diff <= 0.0f) dir = -1;

		// 振り子の動きをするようdiffの2乗
		cameraPos.y += dir * CameraSmoothing * diff * diff * dt;
		transform.position = cameraPos;
	}
}
