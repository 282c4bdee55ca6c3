/*
 * Platform that slides while the player stands on it, carrying the player along. It moves up to
 * MaxMoveRange from where it started. Collision callbacks set the flags, Update moves the block,
 * and a revive puts it back.
 */
using UnityEngine;

public class MovingBlock : Item {

	[SerializeField]
	private float MoveSpeed = 1.0f;
	[SerializeField]
	private float MaxMoveRange = 1.5f;

	private Vector3 moveVec;

	private GamePlayer player;
	private bool hitObstacle;
	private float accumMove;

	private Vector3 initialPos;

	private bool collisionDetected;

	private void Start() {
		initialPos = transform.position;
		onStart();
		float rotate = transform.localEulerAngles.z;

		float rad = rotate * Mathf.PI / 180.0f;
		GrComplex dir = new GrComplex(Mathf.Cos(rad), Mathf.Sin(rad));
		GrComplex perpendicular = GrComplex.ImUnit*dir;
		// moveVec comes from the block's z rotation: the angle is turned into a GrComplex,
		// multiplied by ImUnit, and its r and i parts become x and y, scaled by MoveSpeed.
		moveVec = new Vector3(perpendicular.r, perpendicular.i, 0.0f) * MoveSpeed;
	}

	private void Update () {
		// Movement needs all three: the player contact is still active, no other object has been
		// hit, and the range is not used up.
		if(collisionDetected && !hitObstacle && accumMove < MaxMoveRange) {
			Vector3 delta = moveVec*Time.deltaTime;
			transform.position += delta;
			player.transform.position += delta;
			// accumMove adds up the length of each step, so with speed 1 and range 1.5 the block
			// stops after about 1.5 seconds of riding.
			accumMove += Vector3.Distance(delta, Vector3.zero);
		}
	}

	private void OnCollisionStay(Collision coll) {
		GamePlayer gp = coll.gameObject.GetComponent<GamePlayer>();
		if(gp != null) { // プレイヤーであれば
			Vector3 normal = coll.contacts[0].normal.normalized;
			// Only a contact whose normal points almost straight along -y counts as riding; side
			// contacts from the player clear the flag.
			if(normal.y < -0.95f) {
				collisionDetected = true;
				player = gp;
			} else {
				collisionDetected = false;
			}
		} else {
			// Any non-player contact stops the block until the next revive.
			hitObstacle = true;
		}
	}
	
	private void OnCollisionExit(Collision coll) {
		collisionDetected = false;
	}
	
	public override void OnRevive() {
		// collisionDetected is left as it is; the next contact callback sets it again.
		transform.position = initialPos;
		accumMove = 0;
		hitObstacle = false;
	}
}
