/*
 * Holds this object's FixedJoint; DetachJoint clears its connected body.
 */
using UnityEngine;

public class ReverseItemSwitchBody : MonoBehaviour {

	FixedJoint fixedJoint;

	void Start () {
		fixedJoint = GetComponent<FixedJoint>();
	}
	
	public void DetachJoint() {
		fixedJoint.connectedBody = null;
	}
}
