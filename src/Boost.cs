/*
 * Boost pad. On contact it only reserves itself on the GamePlayer, which calls BoostPlayer once
 * the world isn't rotating. BoostPlayer sets upward speed to BoostForce and fires the parent
 * animator's Disable trigger. RestoreAfterUse is passed to that animator as Restorable.
 */
using UnityEngine;

public class Boost : Item
{
	public float BoostForce;
	public bool RestoreAfterUse = true;
	public GameObject kira_1;
	public GameObject kira_2;
	public GameObject kira_3;
	public GameObject kira_4;
	Animator parentAnimator;
	Rigidbody plRigid;
	
	void Start()
	{
		onStart();
		parentAnimator = transform.parent.GetComponent<Animator>();
		parentAnimator.SetBool("Restorable",RestoreAfterUse);
	}

	void OnTriggerEnter(Collider coll)
	{
		if(!shouldEffect(coll)) return;	

		// Kept for BoostPlayer, which runs on a later frame from GamePlayer.Update.
		plRigid = coll.rigidbody;
		coll.gameObject.GetComponent<GamePlayer>().ReserveBoost(this);
	}

	public void BoostPlayer()
	{
		controller.soundManager.Play("al3_se_wing");
		Vector3 vec = plRigid.velocity;
		if(vec.y<0) vec.y = -vec.y;
		vec.y = BoostForce;
		plRigid.velocity = vec;
		parentAnimator.SetTrigger("Disable");
	}

	public override void OnRevive()
	{
		// Pads marked as not restorable come back only through this Revive trigger.
		if(!RestoreAfterUse)
			parentAnimator.SetTrigger("Revive");
	}
}
