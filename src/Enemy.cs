/*
 * Kills the player when a collider that passes Item's shouldEffect enters the trigger.
 */
using UnityEngine;

public class Enemy : Item {

	void OnTriggerEnter(Collider coll)
	{
		if(shouldEffect(coll))
		{
			GamePlayer player = coll.GetComponent<GamePlayer>();
			player.Die();
		}
	}
}
