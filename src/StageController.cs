/*
 * Runs one stage: it wires the scene's UI, turns the world 180 degrees on request, tracks the
 * umbrella timers, records results at the goal and handles revival after an ad. Start must run
 * first, because it sets the static Me and looks up every tagged object the other methods use. A
 * rotation goes from RotateRight or RotateLeft through prepareCameraRotate, which nearly stops
 * game time. updateCameraRotate then drives the registered objects and both cameras on real time
 * until CameraRotateTime has passed, and clears WorldState after the cooldown. Items, RotateSteady
 * and RotateBillboard objects register themselves in dictionaries keyed by their GameObject's
 * instance ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

/*
 * ステージ共通のコントローラー
 */
public class StageController : MonoBehaviour
{
	/// <summary>
	/// Mode values stored in WorldState; the shown code only compares them for equality.
	/// </summary>
	public const ulong StateNone = 0;
	public const ulong RotateModeRight = 1;
	public const ulong RotateModeLeft = 2;
	public const ulong StateWarp = 4;

	public const float CameraRotateTime = 1.5f;
	/// <summary>
	/// Seconds after a rotation ends before another may begin; it can be set per stage in the
	/// inspector.
	/// </summary>
	public float RotateCooltime = 1.0f;

	public const int RotateDegree = 180;
	/// <summary>
	/// Game time scale during a rotation, so physics and scaled timers almost stop while the camera
	/// turns on real time.
	/// </summary>
	private const float rotateTimeScale = 0.00001f;

	private const string StoreURL = "https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER";

	/// <summary>
	/// Seconds after opening that the open-umbrella button starts blinking, and after which Update
	/// closes the umbrella by force.
	/// </summary>
	private const float UmbrellaBlinkBeginTime = 2f;
	private const float UmbrellaForceCloseTime = 4f;
	private const float UmbrellaCoolTime = 1f;
	private const string PrefKeyUmbrellaTutorial = "umbrella_tutorial_done";

	/// <summary>
	/// Set in Start; other scripts reach the running stage through it.
	/// </summary>
	public static StageController Me;
	public int StageNo;

	GameObject resultPanel;
	GamePlayer player;
	Item.Direction direction = Item.Direction.Front;

	Dictionary<int, Item> itemSet = new Dictionary<int, Item>();

	/// <summary>
	/// Read by other classes to tell whether a rotation is running; prepareCameraRotate only starts
	/// a rotation while it is StateNone.
	/// </summary>
	[HideInInspector] // used in other class
	public ulong WorldState = StateNone;

	GameObject rotateRightBtnObj;
	GameObject rotateLeftBtnObj;
	UnityEngine.UI.Button rotateRightBtn;
	UnityEngine.UI.Button rotateLeftBtn;
	Animator rotateEffectAnimator;

	/// <summary>
	/// Starts far past CameraRotateTime + RotateCooltime, so the first rotation is allowed at once
	/// and updateCameraRotate starts in its idle branch.
	/// </summary>
	float sinceCameraRotateBegin = 1000f;
	float lastCameraUpdateTime = 10000f;

	MainCamera mainCamera;
	BackgroundCamera bgCamera;

	/// <summary>
	/// The player's move direction; each rotation multiplies it by a unit rotation, and the sign of
	/// its r part picks the front or back direction for items.
	/// </summary>
	[HideInInspector]
	public GrComplex MoveDir;

	GameObject menuBtnObj;
	GameObject menuWindowObj;

	GameObject umbrellaOpenedBtnObj;
	GameObject umbrellaClosedBtnObj;
	GameObject umbrellaDisabledObj;

	Animator cardUiAnimator;
	Animator umbrellaOpenedBtnAnimator;

	[HideInInspector]
	public SoundManager soundManager;

	Dictionary<int,RotateSteady> rotateSteadySet = new Dictionary<int, RotateSteady>();
	Dictionary<int,RotateBillboard> rotateBillboardSet = new Dictionary<int, RotateBillboard>();

	int gainedStars;
	int gainedCoins;
	public int TotalCoin = 0;

	GameObject stageUI;

	/// <summary>
	/// Starts large so that no umbrella timer fires before the umbrella has been opened.
	/// </summary>
	float sinceUmbrellaOpen = 1000f;
	float lastUmbrellaOpenTime;
	float sinceUmbrellaClose = 1000f;

	bool inUmbrellaTutorial = false;
	GameObject umbrellaCursor;

	[HideInInspector]
	public Curtain curtain;

	GameObject tutorialGrayout;

	/// <summary>
	/// Static, so it outlives scene loads; LoadScene clears it on each load started from here.
	/// </summary>
	public static bool halfwayPassed = false;

	GameObject reviveDialogObj;

	AdmobManager admobManager; 

	void Start()
	{
		Me = this;
		// The UI prefab is picked by the device language.
		if (Application.systemLanguage == SystemLanguage.Japanese)
			stageUI = Instantiate(Loader.Load("StageUI")) as GameObject;
		else
			stageUI = Instantiate(Loader.Load("StageUI-en")) as GameObject;

		// Each tag looked up in Start must exist, because the result is dereferenced at once.
		curtain = GameObject.FindWithTag("Curtain").GetComponent<Curtain> ();

		rotateEffectAnimator = GameObject.FindWithTag("RotateEffect").GetComponent<Animator>();

		soundManager = GameObject.FindWithTag("SoundManager").GetComponent<SoundManager>();

		player = GameObject.FindWithTag("GamePlayer").GetComponent<GamePlayer>();

		GameObject[] stageSelectBtns = GameObject.FindGameObjectsWithTag ("StageSelectBtn");
		foreach (GameObject stageSelectBtn in stageSelectBtns) {
			UnityEngine.UI.Button stageSelectButton = stageSelectBtn.GetComponent<UnityEngine.UI.Button> ();
			stageSelectButton.onClick.AddListener (() => {
				LoadScene("StageSelect");
			});
		}

		UnityEngine.UI.Button restartButton = GameObject.FindWithTag ("RestartBtn").GetComponent<UnityEngine.UI.Button>();
		restartButton.onClick.AddListener(() => {
			LoadScene(Application.loadedLevelName);
		});

		// FindWithTag only finds active objects, so each button is found before it is deactivated;
		// later code only toggles the stored references.
		umbrellaClosedBtnObj = GameObject.FindWithTag ("UmbrellaClosedBtn");
		UnityEngine.UI.Button umbrellaClosedBtn = umbrellaClosedBtnObj.GetComponent<UnityEngine.UI.Button>();
		umbrellaClosedBtn.onClick.AddListener(() => {
			openUmbrella ();
		});
		umbrellaClosedBtnObj.SetActive (false);

		umbrellaOpenedBtnObj = GameObject.FindWithTag ("UmbrellaOpenedBtn");
		UnityEngine.UI.Button umbrellaOpenedBtn = umbrellaOpenedBtnObj.GetComponent<UnityEngine.UI.Button>();
		umbrellaOpenedBtn.onClick.AddListener(() => {
			closeUmbrella ();
		});
		umbrellaOpenedBtnAnimator = umbrellaOpenedBtn.GetComponent<Animator> ();
		umbrellaOpenedBtnObj.SetActive (false);

		umbrellaDisabledObj = GameObject.FindWithTag ("UmbrellaDisabledBtn");
		umbrellaDisabledObj.SetActive (false);

		rotateRightBtnObj = GameObject.FindWithTag ("RotateRightBtn");
		rotateRightBtn = rotateRightBtnObj.GetComponent<UnityEngine.UI.Button>();
		rotateRightBtn.onClick.AddListener(() => {
			RotateRight();
		});

		rotateLeftBtnObj = GameObject.FindWithTag ("RotateLeftBtn");
		rotateLeftBtn = rotateLeftBtnObj.GetComponent<UnityEngine.UI.Button>();
		rotateLeftBtn.onClick.AddListener(() => {
			RotateLeft();
		});
		rotateLeftBtnObj.SetActive (false);


		resultPanel = GameObject.FindWithTag ("StageResult");

		UnityEngine.UI.Button shareButton = resultPanel.transform.Find ("ShareBtn").GetComponent<UnityEngine.UI.Button> ();
		shareButton.onClick.AddListener (() => {
			string shareBody = "";
			if(Application.systemLanguage == SystemLanguage.Japanese)
				shareBody = string.Format("「アリスの廻る世界」ステージ{0}をクリアしたよ！ダウンロードはここから！ {1}",StageNo, StoreURL);
			else
				shareBody = string.Format("I have cleared Alice's reversed world stage {0}! Download now {1}",StageNo, StoreURL);
			SocialConnector.Share(shareBody);
		});

		resultPanel.SetActive (false);

		menuBtnObj = GameObject.FindWithTag ("MenuButton");
		UnityEngine.UI.Button menuButton = menuBtnObj.GetComponent<UnityEngine.UI.Button>();
		menuButton.onClick.AddListener(() => {
			toggleMenu();
		});

		UnityEngine.UI.Button menuCloseButton = GameObject.FindWithTag ("MenuCloseBtn").GetComponent<UnityEngine.UI.Button>();
		menuCloseButton.onClick.AddListener(() => {
			toggleMenu();
		});

		menuWindowObj = GameObject.FindWithTag ("MenuWindow");
		menuWindowObj.SetActive (false);

		MoveDir = GrComplex.RmUnit;
		mainCamera = GameObject.FindWithTag ("MainCamera").GetComponent<MainCamera>();
		bgCamera = GameObject.FindWithTag ("BackgroundCamera").GetComponent<BackgroundCamera>();

		tutorialGrayout = Instantiate(Loader.Load("TutorialGrayout")) as GameObject;
		tutorialGrayout.transform.parent = mainCamera.transform;
		tutorialGrayout.transform.localPosition = new Vector3(0, 0, 51);
		tutorialGrayout.SetActive (false);

		cardUiAnimator = GameObject.FindWithTag ("RotateBtn").GetComponent<Animator> ();
		// Stages 1 and 2 start without the rotation card, and the right-rotate button stays hidden
		// until BeginCardTutorial shows it.
		if (StageNo <= 2) {
			cardUiAnimator.SetTrigger ("NoCard");
			rotateRightBtnObj.SetActive (false);
		}

		reviveDialogObj = GameObject.FindWithTag("ReviveConfirmDialog");
		UnityEngine.UI.Button stageSelectBtnOnRevival = reviveDialogObj.transform.FindChild("StageSelectBtn").GetComponent<Button>();
		stageSelectBtnOnRevival.onClick.AddListener(()=>{
			FlurryManager.logEvent(Alice3.Flurry_RefusedAd);
			LoadScene("StageSelect");
		});
		UnityEngine.UI.Button restartBtnOnRevival = reviveDialogObj.transform.FindChild("RestartBtn").GetComponent<Button>();
		restartBtnOnRevival.onClick.AddListener(()=>{
			LoadScene(Application.loadedLevelName);
			FlurryManager.logEvent(Alice3.Flurry_RefusedAd);
		});
		UnityEngine.UI.Button reviveBtnOnRevival = reviveDialogObj.transform.FindChild("ReviveBtn").GetComponent<Button>();
		reviveBtnOnRevival.onClick.AddListener(()=>{
			reviveByAd();
		});
		reviveDialogObj.SetActive(false);

		// AdColony reward results are routed into OnAdColonyResult, which revives the player
		// whatever the outcome.
		AdColony.OnV4VCResult = OnAdColonyResult ;

		admobManager = mainCamera.gameObject.GetComponent<AdmobManager>();
		// The callback given here starts the delayed revive.
		admobManager.InitializeInterstitialAd (() => {
			StartCoroutine(processRevive());
		});
	}

	float prevRealtime = 0.0f;
	void Update() {
		updateCameraRotate ();

		// These timers use scaled time, so they stop while the menu or a tutorial has set the time
		// scale to 0.
		sinceUmbrellaOpen += Time.deltaTime;
		sinceUmbrellaClose += Time.deltaTime;

		// Crossing detection: each trigger fires only on the frame the timer passes its threshold,
		// compared against the previous frame's value kept in lastUmbrellaOpenTime.
		if (sinceUmbrellaOpen > UmbrellaBlinkBeginTime
		    && lastUmbrellaOpenTime <= UmbrellaBlinkBeginTime) {
			umbrellaOpenedBtnAnimator.SetTrigger ("Blink");
		} else if (sinceUmbrellaOpen > UmbrellaForceCloseTime
		           && lastUmbrellaOpenTime <= UmbrellaForceCloseTime) {
			closeUmbrella();
		}
		
		// Stores this frame's rotation clock, which updateCameraRotate reads next frame to choose
		// its branch.
		lastCameraUpdateTime = sinceCameraRotateBegin;
		lastUmbrellaOpenTime = sinceUmbrellaOpen;

		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (menuWindowObj.activeSelf) {
				toggleMenu ();
			}
		}
	}

	void updateCameraRotate() {
		// Real time is used because Time.timeScale is 0.00001 during a rotation, which would stall
		// a deltaTime clock.
		float t = Time.realtimeSinceStartup;
		float dt = t - prevRealtime;
		prevRealtime = t;
		sinceCameraRotateBegin += dt;
		// Last frame's clock between 1.5 and 2.5 s is the cooldown, which ends the rotation state;
		// above 2.5 s is idle, where the card's enabled look follows the player; otherwise the
		// rotation is still animating.
		if ((lastCameraUpdateTime <= CameraRotateTime + RotateCooltime)
		    && (lastCameraUpdateTime > CameraRotateTime)) {
			WorldState = StateNone;
			lastCameraUpdateTime = sinceCameraRotateBegin;
			return;
		} else if (lastCameraUpdateTime > (CameraRotateTime + RotateCooltime)) {
			UiCardEnabled = player.CanRotateWorld();
			lastCameraUpdateTime = sinceCameraRotateBegin;
			return;
		}

		foreach (KeyValuePair<int, RotateSteady> p in rotateSteadySet) {
			p.Value.UpdateCameraRotate ();
		}

		foreach (KeyValuePair<int, RotateBillboard> p in rotateBillboardSet) {
			p.Value.UpdateRotate ();
		}

		mainCamera.UpdateCameraRotate ();
		bgCamera.UpdateCameraRotate ();

		// The first frame past CameraRotateTime restores normal time and the player's constraints;
		// the next frame enters the cooldown branch.
		if (sinceCameraRotateBegin > CameraRotateTime
		    && player != null) {
			player.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ
				| RigidbodyConstraints.FreezeRotation;
			Time.timeScale = 1.0f;
			cardUiAnimator.speed = 1.0f;
		}
	}

	/// <summary>
	/// Duplicate registration of the same GameObject is ignored, so each object is driven once per
	/// frame.
	/// </summary>
	public void RegisterRotateSteady(RotateSteady rs) {
		int key = rs.gameObject.GetInstanceID ();
		if (rotateSteadySet.ContainsKey (key)) {
			return;
		}
		rotateSteadySet.Add (key, rs);
	}

	public void RegisterRotateBillboard(RotateBillboard rb) {
		int key = rb.gameObject.GetInstanceID ();
		if (rotateBillboardSet.ContainsKey (key)) {
			return;
		}
		rotateBillboardSet.Add (key, rb);
	}

	public void RegisterItem(Item item) {
		int key = item.gameObject.GetInstanceID ();
		if (itemSet.ContainsKey (key)) {
			return;
		}
		itemSet.Add (key, item);
		// Applied at once so that an item registered after a rotation matches the current
		// direction.
		updateItemEnabled (item);
	}

	void updateItemEnabled(Item item) {
		// A restricted item is enabled only when the current direction is in its EnabledDirection
		// list; an empty list leaves it disabled.
		if (item.RestrictDirection) {
			item.GameFetureEnabled = false;

			foreach (Item.Direction dr in item.EnabledDirection) {
				if (dr == direction) {
					item.GameFetureEnabled = true;
					break;
				}
			}
		} else {
			item.GameFetureEnabled = true;
		}
	}

	public void RotateRight()
	{
		GrComplex dir = new GrComplex(TrigFunction.Cos(RotateDegree), TrigFunction.Sin(RotateDegree));
		// A refused rotation changes nothing, including the button and card state.
		if (!prepareCameraRotate(RotateModeRight, dir))
			return;

		cardUiAnimator.SetTrigger ("Rotate");

		foreach (KeyValuePair<int, RotateSteady> p in rotateSteadySet) {
			p.Value.RotateRight();
		}

		mainCamera.RotateRight();
		bgCamera.RotateRight ();

		WorldState = RotateModeRight;

		// Only one rotate button is visible at a time, so rotations alternate right and left.
		rotateRightBtnObj.SetActive (false);
		rotateLeftBtnObj.SetActive (true);
	}

	public void RotateLeft()
	{
		GrComplex dir = new GrComplex (TrigFunction.Cos (-RotateDegree), TrigFunction.Sin (-RotateDegree));
		if (!prepareCameraRotate (RotateModeLeft, dir))
			return;

		cardUiAnimator.SetTrigger ("Rotate");

		foreach (KeyValuePair<int, RotateSteady> p in rotateSteadySet) {
			p.Value.RotateLeft();
		}

		mainCamera.RotateLeft();
		bgCamera.RotateLeft ();

		WorldState = RotateModeLeft;

		rotateRightBtnObj.SetActive (true);
		rotateLeftBtnObj.SetActive (false);
	}

	bool prepareCameraRotate(
		ulong mode,
		GrComplex dir
		) {
		// Refused until both the rotation and the cooldown have passed, for example 1.5 + 1.0 =
		// 2.5 s with the default cooldown.
		if(sinceCameraRotateBegin < CameraRotateTime + RotateCooltime)
			return false;

		if(WorldState != StateNone)
			return false;

		if(! player.CanRotateWorld())
			return false;

		if (player.supressInput) {
			return false;
		}

		// The move direction is updated before the animation, so items are re-enabled for the new
		// side at the start of the turn.
		WorldState = mode;
		MoveDir *= dir;
		SetMoveDirection (MoveDir);

		sinceCameraRotateBegin = 0;
		lastCameraUpdateTime = 0;
		// Both clocks restart at 0, which puts updateCameraRotate into its rotating branch.
		Time.timeScale = StageController.rotateTimeScale;

		// 100000 times the 0.00001 time scale gives a speed of 1, so these animations play at
		// normal pace while game time is slowed.
		cardUiAnimator.speed = 100000;
		rotateEffectAnimator.SetTrigger ("invoke");
		rotateEffectAnimator.speed = 100000;
		return true;
	}

	public void SetMoveDirection(GrComplex dir) {
		// r equal to 0 leaves the previous direction unchanged.
		if (dir.r > 0.0f) {
			direction = Item.Direction.Front;
		} else if (dir.r < 0.0f) {
			direction = Item.Direction.Back;
		}

		foreach (KeyValuePair<int, Item> p in itemSet) {
			updateItemEnabled(p.Value);
		}
	}

	public void RemoveItem(Item item) {
		int key = item.gameObject.GetInstanceID ();
		if (itemSet.ContainsKey (key)) {
			itemSet.Remove(key);
		}
	}

	public void RemoveRotateSteady(RotateSteady rs) {
		int key = rs.gameObject.GetInstanceID ();
		if (rotateSteadySet.ContainsKey (key)) {
			rotateSteadySet.Remove(key);
		}
	}
	
	public void RemoveRotateBillboard(RotateBillboard rb) {
		int key = rb.gameObject.GetInstanceID ();
		if (rotateBillboardSet.ContainsKey (key)) {
			rotateBillboardSet.Remove(key);
		}
	}

	/// <summary>
	/// Cubic ease-in-out of progress p = elapsed / CameraRotateTime. For example, 0.375 s gives p =
	/// 0.25 and 0.5 * 0.5^3 = 0.0625, and 1.125 s gives p = 0.75 and 0.5 * (-0.5)^3 + 1 = 0.9375.
	/// Past the end it returns p itself, which is above 1.
	/// </summary>
	public float RotateTerm {
		get {
			float rotateTerm = sinceCameraRotateBegin / CameraRotateTime;
			if(rotateTerm < 0.5f)
			{
				rotateTerm *= 2;
				return 0.5f * rotateTerm * rotateTerm * rotateTerm;
			}
			else if(rotateTerm <= 1.0f)
			{
				rotateTerm = (rotateTerm - 1.0f) * 2;
				return 0.5f * (rotateTerm * rotateTerm * rotateTerm) + 1.0f;
			}
			return rotateTerm;
		}
	}

	public void LoadScene(string name)
	{
		// Time.timeScale is global and persists across scene loads, so it is reset here after a
		// freeze or rotation.
		halfwayPassed = false;
		Time.timeScale = 1.0f;
		Application.LoadLevel (name);
	}

	public void Goal() {
		// Guards against a second goal, which would save again and add a second listener to the
		// next-stage button.
		if (alreadyGoaled) {
			return;
		}
		alreadyGoaled = true;

		Time.timeScale = 0;
		player.supressInput = true;


		// Integer division maps the coin ratio to 0 to 3 stars, for example 5 of 8 coins gives 15
		// / 8 = 1 and 8 of 8 gives 3.
		gainedStars = GainedCoin * 3 / TotalCoin;
		resultPanel.SetActive (true);

		String stageKey = StageSelectController.StarsPrefPrefix + StageNo;
		int beforeStars = PlayerPrefs.GetInt(stageKey, 0);
		int totalStars = 0;

		// 最大を保持する
		if (gainedStars > beforeStars) {
			PlayerPrefs.SetInt (stageKey, gainedStars);
			PlayerPrefs.Save();

			for(int i=1; i <= 20; i++){
				int star = PlayerPrefs.GetInt(StageSelectController.StarsPrefPrefix + i , 0);
				totalStars = totalStars+star;
			}

			Hashtable prop = new Hashtable();
			prop["total star"] = totalStars;

			FlurryManager.logEvent(Alice3.Flurry_TotalStar, prop);
		} else {
			for(int i=1; i <= 20; i++){
				int star = PlayerPrefs.GetInt(StageSelectController.StarsPrefPrefix + i , 0);
				totalStars = totalStars+star;
			}
		}

		int unlockedStage = PlayerPrefs.GetInt(StageSelectController.UnlockedPrefKey, 1);
		// The unlocked stage count only ever grows, and the clear event is logged once, on the
		// first clear.
		if(StageNo + 1 > unlockedStage)
		{
			PlayerPrefs.SetInt (StageSelectController.UnlockedPrefKey, StageNo + 1);

			FlurryManager.logEvent( Alice3.Flurry_StageClear[StageNo] );
		}

		PlayerPrefs.Save ();


		menuBtnObj.SetActive (false);
		umbrellaClosedBtnObj.SetActive (false);
		umbrellaOpenedBtnObj.SetActive (false);
		umbrellaDisabledObj.SetActive (false);



		GameObject star0Obj = resultPanel.transform.Find ("Stars0").gameObject;	
		GameObject star1Obj = resultPanel.transform.Find ("Stars1").gameObject;
		GameObject star2Obj = resultPanel.transform.Find ("Stars2").gameObject;
		GameObject star3Obj = resultPanel.transform.Find ("Stars3").gameObject;

		star0Obj.SetActive (false);
		star1Obj.SetActive (false);
		star2Obj.SetActive (false);
		star3Obj.SetActive (false);


		if (gainedStars == 3) {
			star3Obj.SetActive (true);
		} else if (gainedStars == 2) {
			star2Obj.SetActive (true);
		} else if (gainedStars == 1) {
			star1Obj.SetActive (true);
		} else if (gainedStars == 0) {
			star0Obj.SetActive (true); 
		}

		NumGenerator gainedCoinNumGenerator = resultPanel.transform.Find ("GainedCoinNum").GetComponent<NumGenerator> ();
		gainedCoinNumGenerator.Show (GainedCoin);

		NumGenerator totalCoinNumGenerator = resultPanel.transform.Find ("TotalCoinNum").GetComponent<NumGenerator> ();
		totalCoinNumGenerator.Show (TotalCoin);

		GameObject nextStageObj = GameObject.FindWithTag("NextStageBtn");
		UnityEngine.UI.Button nextStageBtn = nextStageObj.GetComponent<UnityEngine.UI.Button> ();
		nextStageBtn.onClick.AddListener (() => {
			LoadScene("Stage" + (StageNo + 1));
		});

		int requireAmount = 0;
		// TryGetValue leaves 0 when the table has no entry for the next stage, so a missing entry
		// never hides the next-stage button.
		StageSelectController.requiredStarsTable.TryGetValue(StageNo+1 , out requireAmount);
		
		// ステージ16まで来たか、次のステージをアンロックする条件を満たしていない
		if(StageNo == StageSelectController.TotalStage || totalStars < requireAmount)
		{
			nextStageObj.SetActive(false);
		}

		if(StageNo == 1){
			Social.ReportProgress( "ACHIEVEMENT_ID_FIRST_CLEAR",
			                      100.0d, 
			                      (bool success) => {
				return;
			});
		}else if(StageNo== 8){
			Social.ReportProgress( "ACHIEVEMENT_ID_8_CLEAR",
			                      100.0d, 
			                      (bool success) => {
				return;
			});
		}else if(StageNo == 16){
			Social.ReportProgress( "ACHIEVEMENT_ID_16_CLEAR",
			                      100.0d, 
			                      (bool success) => {
				return;
			});
		}
	}

	public int GainedCoin
	{
		get{ 
			return gainedCoins;
		}
		set
		{
			gainedCoins = value;
		}
	}

	void toggleMenu() {
		// Returns while RotateTerm is at most 1, so the menu cannot open or close during a
		// rotation.
		if (RotateTerm <= 1.0f) {
			return;
		}

		if (reviveDialogObj.activeSelf)
			return;

		// Opening freezes time and shows the gray overlay, and closing resumes both.
		if (menuWindowObj.activeSelf) {
			menuWindowObj.SetActive (false);
			notifyTimeResumed ();

			tutorialGrayout.SetActive(false);
		} else {
			menuWindowObj.SetActive (true);
			tutorialGrayout.SetActive(true);

			notifyTimeFreezed ();
		}
	}

	void notifyTimeFreezed() {
		// The time scale is set to 0 before items and the player are notified, and on resume it is
		// set back to 1 only after they are notified.
		Time.timeScale = 0.0f;
		foreach (KeyValuePair<int, Item> p in itemSet) {
			p.Value.OnTimeFreeze();
		}
		player.OnTimeFreeze ();
	}

	void notifyTimeResumed() {
		foreach (KeyValuePair<int, Item> p in itemSet) {
			p.Value.OnTimeResume();
		}
		player.OnTimeResume ();
		Time.timeScale = 1.0f;
	}

	void openUmbrella() {
		// While the umbrella tutorial has not been marked shown, opening is allowed even with
		// input suppressed.
		if (player.supressInput && umbrellaTutorialAlreadyShown) {
			return;
		}

		if (menuWindowObj.activeSelf) {
			return;
		}

		player.OpenUmbrella ();
		umbrellaOpenedBtnObj.SetActive (true);
		umbrellaClosedBtnObj.SetActive (false);

		// The first open during the umbrella tutorial ends it: time resumes, the overlay and
		// cursor go away and the menu button returns.
		if (!umbrellaTutorialAlreadyShown && inUmbrellaTutorial) {
			umbrellaTutorialAlreadyShown = true;
			notifyTimeResumed();
			tutorialGrayout.SetActive(false);
			menuBtnObj.SetActive (true);

			Destroy(umbrellaCursor);
		}

		// Restarts the blink and force-close timers in Update.
		sinceUmbrellaOpen = 0f;
	}

	void closeUmbrella() {
		if (player.supressInput) {
			return;
		}

		// Returns when the umbrella is already closed or disabled, so a force-close after a manual
		// close does nothing.
		if (umbrellaClosedBtnObj.activeSelf || umbrellaDisabledObj.activeSelf) {
			return;
		}

		player.CloseUmbrella (true);
		umbrellaOpenedBtnObj.SetActive (false);
		umbrellaClosedBtnObj.SetActive (true);
		

		sinceUmbrellaClose = 0f;
		// The net effect is that only the disabled icon stays visible until EnableUmbrella runs at
		// least UmbrellaCoolTime after this close.
		DisableUmbrella ();
	}

	public void EnableUmbrella() {
		if (umbrellaDisabledObj.activeSelf
		    && sinceUmbrellaClose > UmbrellaCoolTime) {
			umbrellaDisabledObj.SetActive(false);
			umbrellaClosedBtnObj.SetActive(true);
		}
	}

	public void DisableUmbrella() {
		umbrellaDisabledObj.SetActive (true);
		umbrellaClosedBtnObj.SetActive (false);
		umbrellaOpenedBtnObj.SetActive (false);
	}

	public void GainedUmbrella() {
		umbrellaDisabledObj.SetActive (true);	// tentative disable until closing it
		player.GainedUmbrella ();
	}

	public bool UiCardEnabled
	{
		get {
			return cardEnabled;
		}
		set {
			cardEnabled = value;
			// Mirrored into the card animator, which idle frames in updateCameraRotate refresh
			// from player.CanRotateWorld.
			cardUiAnimator.SetBool("Enabled", value);
		}
	}

	public void BeginCardTutorial() {
		menuBtnObj.SetActive (false);	// hide menu button during tutorial
		player.BeginCardTutorial ();
		cardUiAnimator.SetTrigger ("CardGet");
		rotateRightBtnObj.SetActive (true);
		tutorialGrayout.SetActive(true);

		StartCoroutine(showTutorialWindowDelayed());	
	}

	IEnumerator showTutorialWindowDelayed() {
		// WaitForSeconds counts scaled time, so this delay stretches while the time scale is
		// lowered or 0.
		yield return new WaitForSeconds(CameraRotateTime);
		if (Application.systemLanguage == SystemLanguage.Japanese)
			Instantiate (Loader.Load ("CardTutorialWindow"));
		else
			Instantiate (Loader.Load ("CardTutorialWindow-en"));

		Social.ReportProgress( "ACHIEVEMENT_ID_CARD_GET",
		                      100.0d, 
		                      (bool success) => {
			return;
		});
	}
	
	bool cardEnabled = false;

	bool alreadyGoaled = false;

	/// <summary>
	/// -1 means the saved flag has not been read yet; afterwards it caches the flag.
	/// </summary>
	int umbrellaTutorialDone = -1;
	bool umbrellaTutorialAlreadyShown = false;

	/// <summary>
	/// When set in the inspector, the umbrella tutorial shows even if it was marked done.
	/// </summary>
	[SerializeField]
	bool forceShowUmbrellaTutorial = false;

	public void BeginUmbrellaTutorial() {
		if (inUmbrellaTutorial) {
			return;
		}

		int done = umbrellaTutorialDone < 0 ? PlayerPrefs.GetInt(PrefKeyUmbrellaTutorial, 0) : umbrellaTutorialDone;
		umbrellaTutorialDone = done;
		if (done > 0 && !forceShowUmbrellaTutorial) {
			umbrellaTutorialAlreadyShown = true;
			return;
		}
		// Marked done before it is shown, so it appears at most once unless the inspector flag
		// forces it.
		PlayerPrefs.SetInt (PrefKeyUmbrellaTutorial, 1);
		umbrellaTutorialDone = 1;

		inUmbrellaTutorial = true;

		menuBtnObj.SetActive (false);	// hide menu button during tutorial
		notifyTimeFreezed ();
		tutorialGrayout.SetActive (true);
		umbrellaCursor = Instantiate (Loader.Load ("UmbrellaCursor")) as GameObject;
		RectTransform cursorRect = umbrellaCursor.GetComponent<RectTransform> ();
		// The cursor is parented to the closed-umbrella button and offset by 40 and -20 from that
		// button's anchored position.
		cursorRect.SetParent (umbrellaClosedBtnObj.transform);
		cursorRect.localScale = new Vector3 (1, 1, 1);
		Vector2 pos = umbrellaClosedBtnObj.GetComponent<RectTransform> ().anchoredPosition; 
		pos.x += 40;
		pos.y -= 20;
		cursorRect.anchoredPosition = pos;
	}

	public void BeginJumpTutorial() {
		menuBtnObj.SetActive (false);	// hide menu button during tutorial
		player.BeginJumpTutorial ();
		tutorialGrayout.SetActive (true);
	}

	public void EndTutorial() {
		tutorialGrayout.SetActive (false);
		// Clears the input suppression set during a tutorial.
		player.supressInput = false;
		menuBtnObj.SetActive (true);	// show menu button after all tutorials
	}

	void reviveByAd(){
		// Items are told about the revive before the ad starts.
		foreach (KeyValuePair<int, Item> p in itemSet) {
			p.Value.OnRevive();
		}

		reviveDialogObj.SetActive(false);
		tutorialGrayout.SetActive(false);

		curtain.Fadeout ();

		FlurryManager.logEvent(Alice3.Flurry_PlayAd);

		// About 80% of revives go to AdColony, the rest to the AdMob interstitial; if no ad can
		// be shown, the player is revived without one.
		bool playAdColony = UnityEngine.Random.value <= 0.8f;
		if (playAdColony) {
			// If AdColony cannot show the ad, this takes the same fallback as a failed reward.
			if (!AdColony.ShowV4VC (false /*suppress pop-up*/, "ADCOLONY_ZONE_ID"))
				OnAdColonyResult (false, "", 0);
		}
		else if(admobManager.ShowInterstitialAd()){
			// After an interstitial is shown it is initialized again with the revive callback.
			admobManager.InitializeInterstitialAd(() => {
				StartCoroutine(processRevive());
			});
		}
		else {
			StartCoroutine(processRevive());
		}
	}

	IEnumerator processRevive(){
		// Scaled time, so the wait is longer if the time scale is lowered.
		yield return new WaitForSeconds (1.0f);		// wait for fading-in
		player.Revive ();
		curtain.Fadein ();
	}

	public void ReviveConfirmDialog(){
		StartCoroutine (delayedReviveDialog ());
	}

	IEnumerator delayedReviveDialog(){
		yield return new WaitForSeconds (CameraRotateTime);
		reviveDialogObj.SetActive (true);
		tutorialGrayout.SetActive (true);
	}


	/// <summary>
	/// If the AdColony reward fails, falls back to an interstitial, or to none, so the player can
	/// still be revived.
	/// </summary>
	public void OnAdColonyResult(bool success, string currencyName, int currencyAwarded) {
		// Every branch ends in processRevive, either at once or through the interstitial callback.
		if (success) {
			StartCoroutine(processRevive());
		}
		else if( admobManager.ShowInterstitialAd()){
			admobManager.InitializeInterstitialAd(() => {
				StartCoroutine(processRevive());
			});
		} 
		else {
			StartCoroutine(processRevive());
		}
	}
}
