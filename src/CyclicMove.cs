/*
 * Moves an object along one axis in a repeating four-phase cycle: it waits at the start position
 * for hidedTime, slides out slideRange over slideTerm, holds there for appearingTime, then slides
 * back over slideTerm.
 */
using UnityEngine;

public class CyclicMove : MonoBehaviour {
	public enum SlideDirection
	{
		Right,
		Left,
		Up,
		Down
	}
	[SerializeField]private SlideDirection slideDirection=SlideDirection.Right;
	[SerializeField]private float slideTerm;
	[SerializeField]private float slideRange;
	[SerializeField]private float appearingTime = 0.5f;
	[SerializeField]private float hidedTime = 0.5f;
	Vector3 slideVec;
	Vector3 startPos;
	float t = 0.0f;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
		// The enum is turned once into a unit vector along x or y.
		if(slideDirection==SlideDirection.Right)
		{
			slideVec = new Vector3(1.0f,0.0f,0.0f);
		}
		else if(slideDirection==SlideDirection.Left)
		{
			slideVec = new Vector3(-1.0f,0.0f,0.0f);
		}
		else if(slideDirection==SlideDirection.Up)
		{
			slideVec = new Vector3(0.0f,1.0f,0.0f);
		}
		else if(slideDirection==SlideDirection.Down)
		{
			slideVec = new Vector3(0.0f,-1.0f,0.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		// Wraps t back by one period. For example, hidedTime 0.5, slideTerm 1 and appearingTime
		// 0.5 give a 3 s period, so t = 3.02 becomes 0.02.
		if(t>hidedTime+slideTerm+appearingTime+slideTerm)
		{
			t -= hidedTime+slideTerm+appearingTime+slideTerm;
		}

		Vector3 newPos = Vector3.zero;
		if(t<hidedTime)
		{
			newPos = startPos;
			transform.position = newPos;
		}
		else if(t<hidedTime+slideTerm)
		{
			// Fraction of the outward slide done so far. With the numbers above, t = 1.0 gives t2
			// = 0.5, so the object sits halfway out.
			float t2 = (t-hidedTime)/slideTerm;
			newPos = startPos;
			newPos += t2*slideRange*slideVec;
		}
		else if(t<hidedTime+slideTerm+appearingTime)
		{
			newPos = startPos;
			newPos += slideRange*slideVec;
		}
		else if(t<hidedTime+slideTerm+appearingTime+slideTerm)
		{
			newPos = startPos + slideVec*slideRange;
			// The return slide uses the same fraction in reverse, going from full range back to
			// startPos.
			float t2 = (t-(hidedTime+slideTerm+appearingTime))/slideTerm;
			newPos -= slideVec*t2*slideRange;
		}
		
		transform.position = newPos;
	}
}
