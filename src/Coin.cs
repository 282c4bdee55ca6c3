/*
 * Coin pickup that is counted into the stage total at Start and into the gained count on the
 * player's first contact. On revive, only coins marked upperThanHalfway are un-collected and
 * subtracted again.
 */
using UnityEngine;

public class Coin : Item {
	Animator animator;
	[SerializeField]bool upperThanHalfway;
	bool alreadyGot;

	void Start()
	{
		onStart();
		controller.TotalCoin++;
		animator = GetComponentInChildren<Animator>();
	}

	void OnTriggerEnter(Collider coll)
	{
		if(!shouldEffect(coll) || alreadyGot) return;	

		alreadyGot = true;
		controller.soundManager.Play("al3_se_coinget");

		controller.GainedCoin++;
		animator.SetTrigger("GetTrigger");
	}

	public override void OnRevive ()
	{
		if(alreadyGot && upperThanHalfway)
		{
			alreadyGot = false;
			controller.GainedCoin--;
			animator.SetTrigger("Revive");
		}
	}
}
