/*
 * Carries a player who stands on a moving platform: while a top contact is active, each frame adds
 * the platform's movement since the previous frame to the player's position.
 */
using UnityEngine;

public class Unslippable : MonoBehaviour {
	private GamePlayer player;
	private bool collisionDetected;
	private Vector3 prevPos;

	void Update() {
		if (collisionDetected) {
			Vector3 diff = transform.position - prevPos;
			player.transform.position += diff;
		}
		prevPos = transform.position;
	}

	void OnCollisionEnter(Collision coll) {
		GamePlayer p = coll.gameObject.GetComponent<GamePlayer>();
		if (p != null) {
			// 上から乗ったとき、プレイヤーは滑らずに足場と一緒に動きます。
			Vector3 normal = coll.contacts[0].normal.normalized;
			// Only a nearly vertical normal, with y below -0.95, counts as standing on top; side
			// hits leave the player free.
			if (normal.y < -0.95f) {
				collisionDetected = true;
				player = p;
			}
		}
	}

	/// <summary>
	/// Any collider leaving clears the flag.
	/// </summary>
	void OnCollisionExit(Collision coll) {
		// 足場から降りたら、プレイヤーは滑ができるようになる。
		collisionDetected = false;
	}
}
