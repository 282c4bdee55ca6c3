/*
 * When an affected collider enters, grants the umbrella, plays the pickup sound and hides the
 * item.
 */
using UnityEngine;

public class Umbrella : Item
{
	void OnTriggerEnter(Collider coll) {
		if (shouldEffect(coll) == false) return;

		controller.GainedUmbrella();
		controller.soundManager.Play ("al3_se_coinget");
		gameObject.SetActive(false);
	}
}
