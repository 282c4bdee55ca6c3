/*
 * Keeps an object turned to face the camera, but mirrored. Start finds the main camera and
 * registers with the controller, and UpdateRotate aims the object, then adds back its starting y
 * rotation. It unregisters itself on destroy.
 */
using UnityEngine;

public class RotateBillboard : MonoBehaviour {
	
	private StageController controller;
	private GameObject mainCameraObj;
	private float initialRot;
	
	// Use this for initialization
	void Start() {
		controller = StageController.Me;
		mainCameraObj = GameObject.FindWithTag("MainCamera");
		controller.RegisterRotateBillboard(this);
		initialRot = transform.localEulerAngles.y;
	}
	
	public void UpdateRotate() {
		Vector3 cameraPos = mainCameraObj.transform.position;
		cameraPos.y = transform.position.y;
		// Negating x and z reflects the camera position through the vertical axis, at the object's
		// own height.
		cameraPos.x = -cameraPos.x;
		cameraPos.z = -cameraPos.z;
		transform.LookAt(cameraPos);
		Vector3 rotation = transform.localEulerAngles; 
		// LookAt sets the rotation from scratch, so the starting y offset is added back on each
		// call.
		rotation.y += initialRot;
		transform.localEulerAngles = rotation;
	}

	private void OnDestroy() {
		if (controller != null) {
			controller.RemoveRotateBillboard(this);
		}
	}
}
