/*
 * Kills a GamePlayer that enters the trigger, once Item's shouldEffect accepts the collider.
 */
using UnityEngine;

public class DeathZone : Item {

	void OnTriggerEnter(Collider coll)
	{
		if(!shouldEffect(coll)) return;	
		GamePlayer player = coll.gameObject.GetComponent<GamePlayer>();
		if(player!=null)
		player.Die();
	}
}
