using UnityEngine;

public class Move : MonoBehaviour {
	
	int counter = 0;

	// y座標の移動距離
	float plus = 0.002f;

	bool flg = true;
	///<summary>
	///ブロックの上下移動
	///counterで回数をカウントして、
	///回数が40になった時 移動方向を反転させる。
	/// </summary>
	void Update () {

		// Moves 0.002 per frame, so speed depends on frame rate; after 40 frames (0.08 units) the
		// direction reverses.
		if(flg){
			Vector3 moving = new Vector3(0f,plus,0f);
			transform.Translate(moving);
			counter++;
			
			if(counter == 40){
				counter = 0;
				plus *= -1f;
				
			}
		}//flgが有効時だけ動く。

	}//update

	//プレイ中に Boradをタップしたときに止める処理。
	private void Stopborad()
	{
		 flg = false;
	}
	
}//class
