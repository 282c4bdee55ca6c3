/*
 * Sets the static StageController.halfwayPassed flag when the player enters; GamePlayer.Die reads
 * it to choose a revive over a reload.
 */
using UnityEngine;

public class HalfwayArea : Item {

	void OnTriggerEnter(Collider coll)
	{
		if(!shouldEffect(coll)) return;
		
		StageController.halfwayPassed = true;
	}
}
