/*
 * When a GamePlayer enters while the feature is enabled, passes it this object and the exit point
 * so the player performs the warp.
 */
using UnityEngine;

public class WarpPoint : Item
{
		/// <summary>
		/// ワープポイントから出てくるとき、後の位置。
		/// </summary>
		[SerializeField]
		GameObject ExitPoint = null;

		void OnTriggerEnter(Collider coll)
		{
			if ( GameFetureEnabled == false )
				return;

			GamePlayer player = coll.gameObject.GetComponent<GamePlayer>();
			if (player != null)
				player.Warp(gameObject,ExitPoint);
		}
}
