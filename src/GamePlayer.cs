/*
 * Player controller. Each frame it either carries the player along an active warp or reads mouse
 * or touch input for walking, air swinging and double-tap jumps. It then caps fall speed, sets
 * animator flags, clamps x and fires any reserved boost once the world is idle. Ground and wall
 * contact come from the collision callbacks, which count colliders and test contact normals. Die
 * either asks StageController for a revive confirmation or reloads the level; Revive puts the
 * player and both cameras back at the revive anchor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class GamePlayer : MonoBehaviour {
	
	[SerializeField]float StartSpeed = 8f;
	[SerializeField]float Gravity = 2.5f;
	/// <summary>
	/// Fall-speed cap used only while the umbrella is open; MaxFreefallSpeed caps falling at all
	/// other times.
	/// </summary>
	[SerializeField]float FallSpeedLimit = 0.1f;
	[SerializeField]float MaxFreefallSpeed = 3f;
	[SerializeField]float WalkSpeed = 0.5f;
	[SerializeField]float SwingSpeed = 1.0f;
	[SerializeField]float JumpSpeed = 1.0f;
	[SerializeField]float JumpInputOffset = 2.0f;

	
	const ulong StateNone = 0;
	const ulong RotateModeRight = 1;
	const ulong RotateModeLeft = 2;
	const ulong StateWarp = 4;
	/// <summary>
	/// Half-width of the walkable strip: x is clamped to ±4.23 every frame.
	/// </summary>
	const float HorizontalMovableRange = 4.23f;
	const float WarpSpeed = 3;
	const float ClickIntervalTime = 0.2f;
	/// <summary>
	/// A press released within 0.2 s counts as a click. A later press within 0.5 s of that click is
	/// a double tap, and jumps must be more than 0.5 s apart.
	/// </summary>
	const float DoubleClickIntervalTime = 0.5f;
	/// <summary>
	/// Used in two places: a contact counts as ground when its normal.y is within 0.05 of 1, and
	/// the cursor is too close to walk toward when it is within 0.05 in x.
	/// </summary>
	const float CollisionAsGroundRange = 0.05f;
	
	
	
	private Camera mainCamera;
	private bool fallSpeedLimitEnabled = false;
	
	
	private bool lastGroundedState = true;
	
	private ulong playerState;
	
	private Animator animator;
	
	private StageController controller;
	/// <summary>
	/// Number of colliders currently touching, not counting card tutorial triggers. It goes up on
	/// enter and down on exit.
	/// </summary>
	private int collisionCount;
	
	GameObject[] umbrellas;
	
	PlayerShadow playerShadow;
	
	bool collisionIsGrounded;
	/// <summary>
	/// Set by OnCollisionStay from contact normals. A wall on one side blocks input-driven walking
	/// toward that side.
	/// </summary>
	bool collisionRight;
	bool collisionLeft;
	bool hasUmbrella;
	
	Animator shadowAnimator;
	
	GameObject tutorialCursor;
	[HideInInspector]
	public GameObject jumpTutorialCursor;
	
	float sinceLastClick = 100;
	float sinceJumped = 100;
	
	/// <summary>
	/// Set by a Boost on contact and consumed in Update once the world is idle.
	/// </summary>
	Boost reservedBoost;
	
	[HideInInspector]
	public bool supressInput;
	
	Vector3 reviveAnchorPos;
	/// <summary>
	/// True when the scene has a ReviveAnchor; Die offers a revive only in that case.
	/// </summary>
	bool existsHalfway;
	
	bool isDead;
	
	bool inJumpTutorial;
	
	Vector3 cameraOffset;
	Vector3 cameraInitialPos;
	GameObject cameraObj;
	GameObject bgCamera;
	Vector3 bgCameraOffset;
	
	bool isMouseDown;
	float sinceMouseDown;

	void Start()
	{
		Physics.gravity = new Vector3(0f,-Gravity,0f);
		rigidbody.velocity = new Vector3(0,StartSpeed,0);
		cameraObj = GameObject.FindWithTag("MainCamera");
		mainCamera = cameraObj.GetComponent<Camera>();
		cameraOffset = cameraObj.transform.position - transform.position;
		cameraInitialPos = cameraObj.transform.position;
		bgCamera = GameObject.FindWithTag("BackgroundCamera");
		bgCameraOffset = bgCamera.transform.position - transform.position;
		controller = StageController.Me;
		animator = GetComponent<Animator> ();
		
		umbrellas = GameObject.FindGameObjectsWithTag ("Umbrella");
		foreach(GameObject umb in umbrellas)
		{
			umb.renderer.enabled = false;
		}
		
		GameObject shadow = GameObject.FindWithTag("PlayerShadow");
		shadowAnimator = shadow.GetComponent<Animator>();
		playerShadow = shadow.GetComponent<PlayerShadow>();
		
		tutorialCursor = GameObject.FindWithTag("TutorialCursor");
		jumpTutorialCursor = GameObject.FindWithTag("JumpTutorialCursor");
		if(jumpTutorialCursor!=null) jumpTutorialCursor.SetActive(false);
		
		// The shadow starts hidden on stages up to 2; BeginCardTutorial makes it visible.
		if(controller.StageNo<=2)
		{
			shadowAnimator.SetBool("Visible",false);
		}
		
		GameObject ra = GameObject.FindWithTag("ReviveAnchor");
		if(ra!=null)
		{
			reviveAnchorPos = ra.transform.position;
			existsHalfway = true;
		}
		else
		{
			existsHalfway = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(playerState==StateWarp)
		{
			updateWarp();
		}
		else
		{
			updateMouseInput();
		}
		
		Vector3 vel = rigidbody.velocity;
		
		// Two caps apply. With the umbrella open, a fall of -2 becomes -FallSpeedLimit (-0.1 by
		// default); otherwise falls stop at -MaxFreefallSpeed.
		if(fallSpeedLimitEnabled && vel.y < -FallSpeedLimit)
		{
			vel.y = -FallSpeedLimit;
			rigidbody.velocity = vel;
		}
		if(vel.y < -MaxFreefallSpeed)
		{
			vel.y = -MaxFreefallSpeed;
			rigidbody.velocity = vel;
		}
		
		if(!isGrounded ())
		{
			animatorBool("Walking", false);
		}
		
		if(!isGrounded ()) {
			animatorBool("Falling", true);
			animatorBool("Landing", false);
			
			// Once the umbrella has been picked up, every airborne frame calls EnableUmbrella and
			// BeginUmbrellaTutorial on the controller.
			if(hasUmbrella)
			{
				controller.EnableUmbrella();
				controller.BeginUmbrellaTutorial();
			}
		}
		
		restrictHorizontalMove();
		
		lastGroundedState = isGrounded();
		
		// The boost waits until WorldState is StateNone so it never fires mid-rotation.
		if(reservedBoost!=null && controller.WorldState==StageController.StateNone)
		{
			reservedBoost.BoostPlayer();
			reservedBoost = null;
		}
	}
	
	void restrictHorizontalMove()
	{
		Vector3 pos = transform.position;
		if(pos.x<-HorizontalMovableRange)
		{
			pos.x = -HorizontalMovableRange;
			transform.position = pos;
		}
		else if(pos.x>HorizontalMovableRange)
		{
			pos.x = HorizontalMovableRange;
			transform.position = pos;
		}
	}
	
	/// <summary>
	/// Moves toward warpExit at WarpSpeed units per second. When the remaining distance is shorter
	/// than one frame's step (0.05 at 60 fps), it snaps to the exit and restores physics and
	/// rendering.
	/// </summary>
	void updateWarp()
	{
		Vector3 pos = transform.position;
		Vector3 warpVec = warpExit.transform.position - pos;
		if(Vector3.Distance(warpVec,Vector3.zero)<WarpSpeed*Time.deltaTime)
		{
			playerState = StateNone;
			transform.position = warpExit.transform.position;
			rigidbody.isKinematic = false;
			renderer.enabled = true;
		}
		else
		{
			transform.position = pos + warpVec.normalized*Time.deltaTime*WarpSpeed; 
		}
	}
	
	void updateMouseInput()
	{
		// The timers advance before the early returns, so they keep counting while input is
		// blocked.
		sinceMouseDown += Time.deltaTime;
		sinceLastClick += Time.deltaTime;
		sinceJumped += Time.deltaTime;
		if(isHitUILayer()) return;
		if(Freezed) return;
		if(supressInput) return;
		
		Vector3 inputPos = Input.mousePosition;
		// Depth to the z = 0 plane, signed by MoveDir.r: a camera at z = -10 with r = 1, or at z =
		// 10 with r = -1, gives a depth of 10.
		inputPos.z = -mainCamera.transform.position.z * controller.MoveDir.r;
		Vector3 inputWorldPos = mainCamera.ScreenToWorldPoint(inputPos);
		
		Vector3 vel = rigidbody.velocity;
		
		if(Input.GetMouseButtonUp(0))
		{
			isMouseDown = false;
			if(isGrounded ())
			{
				animatorBool("Walking", false);
			}
			// A release within 0.2 s of the press marks a click, the first half of a double tap.
			if(sinceMouseDown<ClickIntervalTime)
			{
				sinceLastClick = 0;
			}
			vel.x = 0;
			rigidbody.velocity = vel;
		}
		
		Vector3 toCursor = inputWorldPos - transform.position;
		bool tooNearForMove = Mathf.Abs(toCursor.x) < CollisionAsGroundRange;
		if(!isMouseDown && Input.GetMouseButtonDown(0))
		{
			isMouseDown = true;
			sinceMouseDown = 0;
		}
		toCursor.z = 0;
		// Reduces x to its sign, ±1. An x of exactly 0 gives NaN, but in that case tooNearForMove
		// is true and the walking branch is skipped.
		toCursor.x = Mathf.Abs(toCursor.x)/toCursor.x;
		if(isMouseDown && tutorialCursor!=null)
		{
			Destroy(tutorialCursor);
		}
		
		// Jump example: a tap released after 0.15 s, then a new press 0.3 s later, while grounded,
		// with the world idle and the last jump over 0.5 s ago. Only the animation and sound start
		// here; Jump() sets the vertical speed.
		if(isMouseDown&&isGrounded()&&controller.WorldState==StageController.StateNone&&sinceMouseDown<ClickIntervalTime
		   &&sinceLastClick<DoubleClickIntervalTime&&sinceJumped>DoubleClickIntervalTime)
		{
			
			animatorTrigger("Jumping");
			controller.soundManager.Play("al3_se_jump");
			sinceJumped = 0;
			if(inJumpTutorial)
			{
				inJumpTutorial = false;
				jumpTutorialCursor.SetActive(false);
				controller.EndTutorial();
			}
		}
		else if (isMouseDown&&!tooNearForMove&&controller.WorldState==StageController.StateNone&&(!isGrounded()||(sinceJumped>DoubleClickIntervalTime&&sinceMouseDown>0.1f)))
		{
			// Walking needs the cursor off to one side and the world idle; on the ground it also
			// needs the press held over 0.1 s and no jump in the last 0.5 s, so a quick tap
			// doesn't walk. Movement toward a side is blocked only while a wall touches that side.
			if(collisionCount==0||(toCursor.x>0&&!collisionRight)||(toCursor.x<0&&!collisionLeft))
			{
				toCursor.y = 0;
				
				if(isGrounded())
				{
					vel.x = toCursor.x * WalkSpeed;
				}
				else
				{
					vel.x =	toCursor.x * SwingSpeed;
				}
				rigidbody.velocity = vel;
				Vector3 temp = transform.localEulerAngles;
				// These branches turn the player to face the cursor: yaw 0 for +x and 180 for -x,
				// for either sign of MoveDir.r.
				if(temp.y>90 && toCursor.x>0 && controller.MoveDir.r > 0)
				{
					temp.y = 0;
					Quaternion rotq = Quaternion.AngleAxis(temp.y, new Vector3(0,1,0));
					rigidbody.rotation = rotq;
				}
				else if(temp.y>90 && toCursor.x>0 && controller.MoveDir.r < 0)
				{
					temp.y = 0;
					Quaternion rotq = Quaternion.AngleAxis(temp.y, new Vector3(0,1,0));
					rigidbody.rotation = rotq;
				}
				else if(temp.y<90 && toCursor.x<0 && controller.MoveDir.r > 0)
				{
					temp.y = 180;
					Quaternion rotq = Quaternion.AngleAxis(temp.y, new Vector3(0,1,0));
					rigidbody.rotation = rotq;
				}
				else if(temp.y<90 && toCursor.x<0 && controller.MoveDir.r < 0)
				{
					temp.y = 180;
					Quaternion rotq = Quaternion.AngleAxis(temp.y, new Vector3(0,1,0));
					rigidbody.rotation = rotq;
				}
				
				
				if(isGrounded())
				{
					animatorBool("Walking", true);
				}
			}
		}
		else if(tooNearForMove)
		{
			vel.x = 0;
			rigidbody.velocity = vel;
			animatorBool("Walking", false);
		}
		
	}
	
	bool isHitUILayer()
	{
		PointerEventData pointer = new PointerEventData(EventSystem.current);
        pointer.position = Input.mousePosition;
 
        List<RaycastResult> raycastResult = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointer, raycastResult);
 
        foreach (RaycastResult rayRes in raycastResult)
        {
            // Layer 5 is Unity's built-in UI layer, so presses over UI are ignored for movement.
            if(rayRes.gameObject.layer==5)
        	return true;
        }
		return false;
	}
	
	public void Die()
	{
		// isDead makes repeat hits during the same life do nothing.
		if(isDead) return;
		
		isDead = true;
		supressInput = true;
		
		controller.soundManager.Play("al3_se_failed");
		
		Instantiate(Loader.Load("EffectDie"),transform.position,Quaternion.identity);
		
		animatorBool("Visible",false);

		rigidbody.isKinematic = true;
		// A revive is offered only when a halfway area has been passed and the scene has a
		// ReviveAnchor; otherwise the level reloads.
		if(StageController.halfwayPassed && existsHalfway)
		{
			controller.ReviveConfirmDialog();
		}
		else
		{
			StartCoroutine(Reload());
		}
	}

	public void Revive()
	{
		isDead = false;
		supressInput = false;
		
		animatorBool("Visible",true);
		
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		transform.position = reviveAnchorPos;
		
		Vector3 nextCameraPos = cameraInitialPos;
		nextCameraPos.y = transform.position.y + cameraOffset.y;
		// Camera z keeps its start value when the camera's yaw is under 90 degrees and is negated
		// otherwise. For example, -10 becomes 10 once the camera is rotated to 180.
		nextCameraPos.z = cameraObj.transform.localEulerAngles.y < 90? nextCameraPos.z : -nextCameraPos.z;
		cameraObj.transform.position = nextCameraPos;
		
		Vector3 bgCameraNextPos = bgCamera.transform.position;
		bgCameraNextPos.y = transform.position.y + bgCameraOffset.y;
		bgCamera.transform.position = bgCameraNextPos;
	}
	
	/// <summary>
	/// One second after death the curtain fades out, and after one more second the current level
	/// reloads.
	/// </summary>
	IEnumerator Reload()
	{
		yield return new WaitForSeconds(1.0f);
		controller.curtain.gameObject.SetActive(true);
		controller.curtain.Fadeout();
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevelAsync(Application.loadedLevel);
	}
	
	GameObject warpExit;
	public void Warp(GameObject from,GameObject to)
	{
		// The warp is ignored while already warping, or when entered from the object last used as
		// an exit, so arriving at an exit doesn't send the player straight back.
		if(playerState==StateWarp||warpExit==from)return;
		rigidbody.isKinematic = true;
		playerState = StateWarp;
		warpExit = to;
		renderer.enabled = false;
	}
	
	bool isGrounded()
	{
		// Grounded needs a ground-facing contact seen in OnCollisionStay and at least one collider
		// still touching.
		return collisionIsGrounded && collisionCount>0;
	}
	
	public bool CanRotateWorld()
	{
		return playerShadow.CanRotate();
	}
	
	float preservedSpeed;

	public void DoTrampoline(Trampoline t)
	{
		preservedSpeed = rigidbody.velocity.y;
		
		// Only a downward speed is mirrored: -3 becomes +3, and anything above -0.01 is left
		// unchanged.
		if(preservedSpeed>=-0.01f)
			return;
		
		Vector3 temp = rigidbody.velocity;
		temp.y = -preservedSpeed;
		rigidbody.velocity = temp;
	}
	
	void OnCollisionEnter(Collision coll)
	{
		CardTutorialTrigger tut = coll.gameObject.GetComponent<CardTutorialTrigger>();
		// Card tutorial triggers are skipped here and in OnCollisionExit, which keeps
		// collisionCount balanced.
		if(tut!=null) return;

		collisionCount++;
		
		int groundCollisionCount = 0;
		ContactPoint[] points = coll.contacts;
		foreach(ContactPoint point in points)
		{
			if(Mathf.Abs(point.normal.y-1)<CollisionAsGroundRange)
			{
				groundCollisionCount++;
			}
		}
		if(groundCollisionCount>0)
		{
			controller.soundManager.Play("al3_se_land");
			// Landing closes the umbrella without a sound and disables it on the controller.
			if(hasUmbrella)
			{
				CloseUmbrella(false);
				controller.DisableUmbrella();
			}
		}
	}
	
	void OnCollisionStay(Collision coll)
	{
		ContactPoint[] points = coll.contacts;
		int groundCollisionCount = 0;
		// The side flags are rebuilt from this collision's contacts alone. With two colliders
		// touching, the later callback in a step decides them.
		collisionRight = false;
		collisionLeft = false;
		foreach(ContactPoint point in points)
		{
			if(Mathf.Abs(point.normal.y-1)<CollisionAsGroundRange)
			{
				groundCollisionCount++;
			}
			else if(point.normal.x>0.7f)
			{
				collisionLeft = true;
			}
			else if(point.normal.x < -0.7f)
			{
				collisionRight = true;
			}
		}
		if(groundCollisionCount>0)
		{
			animatorBool("Landing", true);
			animatorBool("Falling", false);
			collisionIsGrounded = true;
		}
		else
		{
			animatorBool("Falling",true);
		}
	}
	
	void OnCollisionExit(Collision coll)
	{
		// The card trigger is ignored as in OnCollisionEnter; with no contact left the player is
		// no longer grounded.
		if(coll.gameObject.GetComponent<CardTutorialTrigger>()!=null) return;
		collisionCount--;
		if(collisionCount<=0)
			collisionIsGrounded = false;
	}
	
	void animatorTrigger(string s)
	{
		animator.SetTrigger(s);
		shadowAnimator.SetTrigger(s);
	}
	
	void animatorBool(string s,bool b)
	{
		animator.SetBool(s,b);
		shadowAnimator.SetBool(s,b);
	}
	
	public void Jump()
	{
		Vector3 vel = rigidbody.velocity;
		vel.y = JumpSpeed;
		rigidbody.velocity = vel;
	}
	
	public void OnTimeFreeze()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezePosition|RigidbodyConstraints.FreezeRotation;
		supressInput = true;
	}
	
	public void OnTimeResume()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation|RigidbodyConstraints.FreezePositionZ;
		supressInput = false;
	}
	
	public void OpenUmbrella()
	{
		fallSpeedLimitEnabled = true;
		foreach(GameObject umb in umbrellas)
		{
			umb.renderer.enabled = true;
		}
		controller.soundManager.Play("al3_se_umbrella");
	}
	
	public void CloseUmbrella(bool withSE = true)
	{
		fallSpeedLimitEnabled = false;
		foreach(GameObject umb in umbrellas)
		{
			umb.renderer.enabled = false;
		}
		
		if(withSE)
		{
			controller.soundManager.Play("al3_se_umbrella");
		}
	}
	
	public void GainedUmbrella()
	{
		hasUmbrella = true;
	}
	
	bool freezed;
	
	/// <summary>
	/// Setting true locks position and stops walking; setting false restores the usual lock on z
	/// position only. Unlike OnTimeFreeze, this doesn't touch supressInput.
	/// </summary>
	public bool Freezed{
		get{ return freezed;}
		set{
			if(value)
			{
				rigidbody.constraints = RigidbodyConstraints.FreezePosition|RigidbodyConstraints.FreezeRotation;
				freezed = true;
				animatorBool("Walking",false);
			}
			else
			{
				freezed = false;
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation|RigidbodyConstraints.FreezePositionZ;
			}
		}
	}
	
	
	//walking animation event
	public void PlayWalkSE()
	{
		controller.soundManager.Play("al3_se_walk");
	}
	
	public void ReserveBoost(Boost boost)
	{
		reservedBoost = boost;
	}
	
	public void BeginCardTutorial()
	{
		Freezed = true;
		supressInput = true;
		shadowAnimator.SetBool("Visible",true);
	}

	/// <summary>
	/// The jump tutorial ends on the first jump in updateMouseInput, which hides the cursor and
	/// calls EndTutorial.
	/// </summary>
	public void BeginJumpTutorial()
	{
		inJumpTutorial = true;
		jumpTutorialCursor.SetActive(true);
	}
	
	void OnDestroy()
	{
		if(shadowAnimator!=null)
			Destroy(shadowAnimator.gameObject);
	}
}
