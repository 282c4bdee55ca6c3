/*
 * Slides the background camera sideways during a world rotation. RotateRight or RotateLeft records
 * the current position and a direction taken from the controller's MoveDir. Repeated
 * UpdateCameraRotate calls then offset x in proportion to the controller's RotateTerm.
 */
using UnityEngine;

public class BackgroundCamera : MonoBehaviour {
	[SerializeField]private float MoveRange = 1.0f;

	float moveTowards;
	
	StageController controller;

	Vector3 startPos;
	Vector3 flippedPos;
	
	void Start(){
		controller = StageController.Me;
	}

	public void UpdateCameraRotate(){
		float term = controller.RotateTerm;
		// From term 1 on, the offset stays at its full 2×MoveRange, which is 2 units with the
		// default MoveRange.
		if(term<1.0f){
			Vector3 temp = startPos;
			temp.x += moveTowards*term*MoveRange*2.0f;
			transform.position = temp;

		}else{

			Vector3 temp = startPos;
			temp.x += moveTowards*MoveRange*2.0f;
			transform.position = temp;
		}
	}

	public void RotateRight(){
		startPos = transform.position;

		moveTowards = - controller.MoveDir.r;
	}

	public void RotateLeft(){
		startPos = transform.position;
		
		moveTowards = - controller.MoveDir.r;
	}
	
	
}
