/*
 * When a GamePlayer collides with it, plays the card sound, starts the card tutorial on
 * StageController and destroys itself, so it fires once.
 */
using UnityEngine;

public class CardTutorialTrigger : MonoBehaviour {

	void OnCollisionEnter(Collision coll)
	{
		GamePlayer player = coll.gameObject.GetComponent<GamePlayer>();

		if(player != null)
		{
			StageController.Me.soundManager.Play("al3_se_cardget");

			StageController.Me.BeginCardTutorial();
			Destroy(gameObject);
		}
	}

}
