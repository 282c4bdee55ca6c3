/*
 * Starts the stage's jump tutorial the first time a player with a jump tutorial cursor enters this
 * trigger.
 */
using UnityEngine;

public class JumpTutorialTrigger : MonoBehaviour {
    private bool done;
    
	private void OnTriggerEnter(Collider coll) {
        if (done)
        {
            return;
        }

        GamePlayer player = coll.gameObject.GetComponent<GamePlayer>();
        if (player == null || player.jumpTutorialCursor == null)
        {
            return;
        }

        StageController.Me.BeginJumpTutorial();
        // Set only after the checks pass, so other colliders never use up this one-shot trigger.
        done = true;
    }
}
