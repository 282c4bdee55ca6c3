using UnityEngine;

public class Floating : MonoBehaviour {
	Vector3 initialPos;
	float t;
	[SerializeField]float MoveRange=0.1f;
	[SerializeField]float Term=2.0f;

	// Use this for initialization
	void Start () {
		initialPos = transform.position;
		// Random starting phase keeps several floating objects out of sync.
		t = Random.Range(0.0f,Term);
	}
	
	// Update is called once per frame
	void Update () {
		t+=Time.deltaTime;
		Vector3 pos = initialPos;
		// One full sine wave every Term seconds, swinging MoveRange above and below the start
		// height.
		pos.y += MoveRange*Mathf.Sin(t/Term*3.1415926f*2.0f);
		transform.position = pos;
	}
}
