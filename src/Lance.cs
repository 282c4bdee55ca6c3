/*
 * Moves a spike back and forth in a fixed loop: hidden at the start position, sliding out, holding
 * fully out, then sliding back. Start picks a unit axis from slideDirection, and Update places the
 * object on that axis by how far t is into the cycle, playing a sound as each slide-out begins.
 */
using UnityEngine;

public class Lance : Enemy {
	
	public enum SlideDirection {
		Right, Left, Up, Down
	}
	
	[SerializeField]
	private SlideDirection slideDirection;
	[SerializeField]
	private float slideTerm;
	[SerializeField]
	private float slideRange;
	
	Vector3 slideVec;
	Vector3 startPos;
	
	float t;
	float prev_t;
	
	[SerializeField]
	private float appearingTime = 0.5f;
	[SerializeField]
	private float hidedTime = 0.5f;
	[SerializeField]
	private bool playSound = true;

	void Start() {
		onStart();
		startPos = transform.position;
		if(slideDirection==SlideDirection.Right) {
			slideVec = new Vector3(1.0f, 0, 0);
		} else if(slideDirection==SlideDirection.Left) {
			slideVec = new Vector3(-1.0f, 0, 0);
		} else if(slideDirection==SlideDirection.Up) {
			slideVec = new Vector3(0, 1.0f, 0);
		} else if(slideDirection==SlideDirection.Down) {
			slideVec = new Vector3(0, -1.0f, 0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		// One cycle lasts hidedTime + 2*slideTerm + appearingTime. With the defaults and a
		// slideTerm of 0.25 that is 1.5 seconds, and subtracting a whole cycle keeps any
		// overshoot, so t = 1.6 continues at 0.1.
		if(t > hidedTime + slideTerm + appearingTime + slideTerm) {
			t -= hidedTime + slideTerm + appearingTime + slideTerm;
		}
		Vector3 newPos = Vector3.zero;
		// Phases in order: hidden until hidedTime, sliding out over slideTerm, held out for
		// appearingTime, then sliding back over slideTerm.
		if(t < hidedTime) {
			newPos = startPos;
			transform.position = newPos;
		} else if(t < hidedTime + slideTerm) {
			float slideTime = (t-hidedTime) / slideTerm;
			newPos = startPos;
			newPos += slideTime * slideRange * slideVec;
			// prev_t is still below hidedTime only on the first frame of the slide-out, so the
			// sound plays once per cycle.
			if(prev_t<hidedTime && playSound) {
				StageController.Me.soundManager.Play("al3_se_needle");
			}
		} else if(t < hidedTime + slideTerm + appearingTime) {
			newPos = startPos;
			newPos += slideRange * slideVec;
		} else if(t < hidedTime + slideTerm + appearingTime + slideTerm) {
			// Mirror of the slide-out: with slideRange 1, halfway through this phase the spike is
			// 0.5 units from the start position.
			newPos = startPos + slideVec*slideRange;
			float slideTime = (t-(hidedTime + slideTerm + appearingTime)) / slideTerm;
			newPos -= slideVec * slideTime * slideRange;
		}
		transform.position = newPos;
		prev_t =  t;
	}
}
