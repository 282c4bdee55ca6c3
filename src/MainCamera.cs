/*
 * Orbits the camera around the vertical axis while the stage turns. It reads the progress of the
 * turn from StageController.RotateTerm and the direction from WorldState, then places the camera
 * on a circle at its starting distance, facing the centre at its own height.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {

	private const float CameraRange = 3.45f;

	private StageController controller;
	
	private GrComplex rotDir;
	private Vector3 preservedVelocity;
	private float cameraDistance;
	private float prevTerm;
	
	private float cameraPosTheta = 90.0f;

	private void Start () {
		cameraDistance = transform.localPosition.z;
		controller = StageController.Me;
	}

	
	public void RotateRight() {
		// Resetting prevTerm lets the next crossing of RotateTerm past 1 be seen as the end of a
		// new turn.
		prevTerm = 0.0f;
	}
	
	public void RotateLeft() {
		prevTerm = 0.0f;
	}
	
	public void UpdateCameraRotate() {
		Vector3 cameraPos = transform.localPosition;
		float cameraTheta = 0.0f;
		float dir = 0.0f;
		float rotateTerm = controller.RotateTerm;

		// RotateModeRight turns one way, RotateModeLeft the other; any other value leaves dir at 0
		// and the camera still.
		if(controller.WorldState == StageController.RotateModeRight) {
			dir = 1.0f;
		} else if(controller.WorldState == StageController.RotateModeLeft) {
			dir = -1.0f;
		}
		// On the first call where RotateTerm goes past 1, the turn is finished: the base angle
		// moves by a full 180 degrees, for example from 90 to 270.
		if(rotateTerm > 1.0f && prevTerm <= 1.0f) {
			cameraTheta = (cameraPosTheta + 180*dir) * Mathf.PI / 180.0f;
			cameraPosTheta += dir * 180.0f;
		} else {
			cameraTheta = (cameraPosTheta + dir * rotateTerm * 180.0f) * Mathf.PI / 180.0f;
		}
		// With theta at 90 degrees, x is about 0 and z equals cameraDistance, which is the
		// starting local z read in Start.
		cameraPos.x = cameraDistance * Mathf.Cos(cameraTheta);
		cameraPos.z = cameraDistance * Mathf.Sin(cameraTheta);
		transform.localPosition = cameraPos;
		transform.LookAt(new Vector3(0f, cameraPos.y, 0f));
		prevTerm = rotateTerm;
	}
}
