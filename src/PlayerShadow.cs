/*
 * Mirrors the player across the x = 0 plane and tracks whether that mirrored spot overlaps
 * blocking objects. While the count of such overlaps is above zero, the stage's card UI is
 * switched off and CanRotate returns false.
 */
using UnityEngine;

public class PlayerShadow : MonoBehaviour {

	private GamePlayer player;
	private int triggerCount;

	void Start() {
		player = GameObject.FindWithTag("GamePlayer").GetComponent<GamePlayer>();
	}

	void Update() {
		Vector3 pos = transform.position;
		Vector3 playerPos = player.transform.position;
		// Only x is negated and y is copied; z keeps the shadow's own value.
		pos.x = -playerPos.x;
		pos.y = playerPos.y;
		transform.position = pos;
		//傾きコピー
        Vector3 rot = player.transform.localEulerAngles;
        rot.y += 180;
        transform.localEulerAngles = rot;
    }

	public bool CanRotate() {
		return triggerCount == 0;
	}

	void OnTriggerEnter(Collider coll) {
		if(isRotateObstacle(coll.gameObject)) {
			triggerCount++;
			// The count allows several blockers to overlap at once; the UI is switched back on
			// only when the last one has been left.
			StageController.Me.UiCardEnabled = false;
		}
	}
	
	void OnTriggerExit(Collider coll) {
		if(isRotateObstacle(coll.gameObject)) {
			triggerCount--;
			if(triggerCount==0) {
				StageController.Me.UiCardEnabled = true;
			}
		}
	}
	
	private bool isRotateObstacle(GameObject obj) {
		Item item = obj.GetComponent<Item>();
		// Everything except the player counts as a blocker, unless it is an Item that has
		// NotRotateObstacle set.
		return obj.GetComponent<GamePlayer>()==null && (item==null || !item.NotRotateObstacle);
	}
	
	public void Jump() {
	}

	public void PlayWalkSE() {
	}
	
}
