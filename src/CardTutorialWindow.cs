/*
 * Click handler that unfreezes the tagged player, ends the tutorial on StageController and removes
 * this window.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardTutorialWindow : MonoBehaviour {

	public void OnClick()
	{
		GameObject.FindWithTag("GamePlayer").GetComponent<GamePlayer>().Freezed = false;
		StageController.Me.EndTutorial();
		Destroy(gameObject);
	}

}
