/*
 * Carries an object around the vertical axis in step with the camera while the stage turns.
 * RotateRight or RotateLeft must come first: they record the start position and angles, save the
 * rigidbody's velocity and make it kinematic. Then each UpdateCameraRotate call moves the object
 * along the turn. On the call where RotateTerm reaches 1, it snaps to the final position and the
 * rigidbody gets its saved velocity back.
 */
using UnityEngine;

public class RotateSteady : MonoBehaviour {

	private const float CameraRange = 3.45f;
	
	/// <summary>
	/// Local copies of state values that are compared with controller.WorldState; only the two turn
	/// modes are checked here.
	/// </summary>
	private const ulong StateNone = 0;
	private const ulong RotateModeRight = 1;
	private const ulong RotateModeLeft = 2;
	private const ulong StateWarp = 4;
	
	private GrComplex playerPos;
	private GrComplex playerBeginPos;
	private GrComplex rotDir;
	private Vector3 preservedVelocity;
	private float cameraPosTheta = 90.0f;
	private StageController controller;
	private Animator animator;
	private Vector3 startEulerAngle;

	private void Start() {
		controller = StageController.Me;
		controller.RegisterRotateSteady(this);
	}
	

	public void UpdateCameraRotate() {
		float dir = 0.0f;
		float rotateTerm = controller.RotateTerm;

		if(controller.WorldState == RotateModeRight) {
			dir = 1.0f;
		} else if(controller.WorldState == RotateModeLeft) {
			dir = -1.0f;
		}

		float cameraTheta;
		// Once the term passes 1, the y angle is fixed at a full -dir * 180 degrees from the start
		// angles.
		if(controller.RotateTerm > 1.0f ) {
			cameraTheta = -dir * 180.0f;
			cameraPosTheta += dir * 180.0f;
			if(rigidbody!=null) {
				if(!Mathf.Approximately(controller.MoveDir.i, 0.0f)) {
					rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				} else {
					rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				}
			}
		} else {
			cameraTheta = -dir * 180.0f * rotateTerm;
		}

		Vector3 bodyPos = transform.position;
		if(controller.RotateTerm < 1.0f) {
			// The turn in radians is RotateTerm times pi, so a term of 0.5 gives pi/2. The start
			// position, as an x-z pair, is multiplied by (cos, dir * sin) of that angle.
			float turnedAngle = controller.RotateTerm * Mathf.PI / 180.0f * 180.0f;
			float s = Mathf.Sin(turnedAngle), c = Mathf.Cos(turnedAngle);
			playerPos = playerBeginPos * new GrComplex(c, dir*s);
			bodyPos.x = playerPos.r;
			bodyPos.z = playerPos.i;
		} else {
			// At the end, the start position is multiplied by rotDir, the value built from
			// RotateDegree in RotateRight or RotateLeft.
			playerPos = playerBeginPos * rotDir;
			bodyPos.x = playerPos.r;
			bodyPos.z = playerPos.i;
			// Once the turn is over the rigidbody is made non-kinematic again and given back its
			// velocity from before the turn.
			if(rigidbody!=null) {
				rigidbody.isKinematic = false;
				rigidbody.velocity = preservedVelocity;
			}
		}
		transform.position = bodyPos;
		// Adds the turn to the angles saved in prepareCameraRotate rather than to the current
		// ones, so repeated calls do not add up.
		transform.localEulerAngles = new Vector3(0.0f, cameraTheta, 0.0f)+startEulerAngle;
	}
	
	public void RotateRight() {
		GrComplex rot = new GrComplex(TrigFunction.Cos(StageController.RotateDegree), TrigFunction.Sin(StageController.RotateDegree));
		prepareCameraRotate(RotateModeRight, rot);
	}

	public void RotateLeft() {
		GrComplex rot = new GrComplex(TrigFunction.Cos(-StageController.RotateDegree), TrigFunction.Sin(-StageController.RotateDegree));
		prepareCameraRotate(RotateModeLeft, rot);
	}
	
	private void prepareCameraRotate(ulong mode, GrComplex dir) {
		rotDir = dir;
		
		// Only a rigidbody that is not kinematic has its velocity saved and cleared before the
		// turn.
		if(rigidbody != null && !rigidbody.isKinematic) {
			preservedVelocity = rigidbody.velocity;
			rigidbody.velocity = Vector3.zero;
			rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
			rigidbody.isKinematic = true;
		}
		
		// The start of the turn is taken as the x-z pair, and the world's y is left out.
		playerPos = new GrComplex(transform.position.x, transform.position.z);
		playerBeginPos = playerPos;
		
		startEulerAngle = transform.localEulerAngles;
	}
	

	void OnDestroy() {
		if (controller != null) {
			controller.RemoveRotateSteady(this);
		}
	}
}
