/*
 * Switch that the player triggers to reverse a list of other items. On a valid trigger it plays a
 * sound and an animation, attaches the player's rigidbody to the child FixedJoint, and calls
 * Reverse on each listed item.
 */
using UnityEngine;

public class ReverseItemSwitch : Item {

	[SerializeField]
	private Item[] EffectedItemList;

	private StageController cnt;
	private Animator animator;
	private FixedJoint fixedJoint;
	void Start () {
		onStart();
		cnt = StageController.Me;
		animator = GetComponentInChildren<Animator>();
		fixedJoint = GetComponentInChildren<FixedJoint>();
	}
	
	private void OnTriggerEnter(Collider coll) {
		if (!shouldEffect(coll)) {
			return;
		}
		
		cnt.soundManager.Play("al3_se_switch");
		animator.SetTrigger("Switch");
		fixedJoint.connectedBody = coll.GetComponent<Rigidbody>();
		
		// Reverse is virtual, so each entry runs its own override, such as ReversibleTrap's turn.
		// An item listed twice is reversed twice.
		foreach (Item item in EffectedItemList) {
			item.Reverse();
		}
	}
}
