/*
 * Trap that shows a spike animation when the player touches it, and that turns 180 degrees around
 * y when reversed. The side of the contact decides which animation plays. Because the trap is
 * turned when reversed, the left and right triggers swap.
 */
using UnityEngine;

public class ReversibleTrap : Item {

	private const float RotateTime = 0.3f;
	
	private Animator animator;
	
	private float rotateBeginAngle;
	private bool reversed;
	
	/// <summary>
	/// Starting above RotateTime keeps Update idle until the first Reverse.
	/// </summary>
	private float sinceRotateBegin = 100.0f;
	
	private bool SEPlayed;
	
	void Start () {
		onStart();
		animator = GetComponent<Animator>();
		// Needs at least one entry in EnabledDirection.
		reversed = EnabledDirection[0] == Direction.Front;
	}
	
	void OnCollisionStay(Collision coll) {
		if (!shouldEffect(coll)) {
			return;
		}
		
		if (controller.WorldState != StageController.StateNone) {
			return;
		}
		
		
		Vector3 normal = coll.contacts[0].normal.normalized;
		float angle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg;
		
		// The angle of the contact normal in the x-y plane picks the side: a normal of (0, 1)
		// gives 90 degrees and AppearBottom, and (0, -1) gives -90 degrees and Appear.
		if(45<=angle && angle<135) {
			animator.SetTrigger("AppearBottom");
		} else if(135<=angle || angle<-135) {
			animator.SetTrigger(reversed ? "AppearLeft" : "AppearRight");
		} else if(-135<=angle && angle<-45) {
			animator.SetTrigger("Appear");
		} else {
			animator.SetTrigger(reversed ? "AppearRight" : "AppearLeft");
		}
		
		// The sound plays only on the first hit in this object's lifetime, because nothing clears
		// SEPlayed.
		if(!SEPlayed) {
			SEPlayed = true;
			controller.soundManager.Play("al3_se_needle");
		}
	}
	
	public override void Reverse() {
		switchEnabledDirections();
		rotateBeginAngle = transform.localEulerAngles.y;
		sinceRotateBegin = 0.0f;
		reversed = !reversed;
		controller.soundManager.Play("al3_se_gear");
	}
	
	void Update () {
		if (sinceRotateBegin > RotateTime) {
			return;
		}
		
		sinceRotateBegin += Time.deltaTime;
		Vector3 angle = transform.localEulerAngles;
		// The last frame snaps to exactly +180 degrees. Before that the angle grows in step with
		// time, so 0.15 seconds gives +90.
		if(sinceRotateBegin > RotateTime) {
			angle.y = rotateBeginAngle + 180.0f;
		} else {
			angle.y = rotateBeginAngle + 180.0f*sinceRotateBegin/RotateTime;
		}
		transform.localEulerAngles = angle;
	}
	
	public override void OnRevive() {
		animator.SetTrigger("Revive");
	}
}
