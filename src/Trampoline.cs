/*
 * Bounces the player off a trampoline item: when a GamePlayer touches it from above, through a
 * trigger or a solid collision, the player does a trampoline jump and Springing plays the spring
 * animation and sound.
 */
using UnityEngine;

public class Trampoline : Item {
	
	public const float SpringTime = .5f;

	private bool isSpringing;
	private Animator animator;
	private GameObject playerObj;
	
	void Start() {
		onStart();
		animator = GetComponent<Animator> ();
	}

	void OnTriggerEnter(Collider coll) {
		playerObj = coll.gameObject;
		GamePlayer player = coll.gameObject.GetComponent<GamePlayer>();
		// A trigger contact counts at any height above the pad's origin, while a solid collision
		// needs more than 0.01 units.
		if (player != null && player.transform.position.y - gameObject.transform.position.y > 0.0f) {
			player.DoTrampoline(this);
			Springing = true;
		}

	}

	void OnCollisionEnter(Collision coll) {
		playerObj = coll.gameObject;
		GamePlayer player = coll.gameObject.GetComponent<GamePlayer>();
		if (player != null && player.transform.position.y - gameObject.transform.position.y > 0.01f) {
			player.DoTrampoline(this);
			Springing = true;
		}

	}

	public bool Springing {
		get {
			return isSpringing;
		}
		set {
			// Only setting true plays the effects; setting false just clears the flag.
			if (value == true) {
				animator.SetTrigger("Springing");
				controller.soundManager.Play ("al3_se_mushroom");
			}
			isSpringing = value;
		}
	}
}
