/*
 * Sets up the title scene: configures AdColony with the app version and zone, shows the logo that
 * matches the device language, logs a launch event, activates Google Play Games and starts sign-in
 * if needed. After that, a click loads stage select and Escape quits.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// タイトルシーンのコントローラです。
/// </summary>
public class TitleController : MonoBehaviour {

	public const string AdColonyAppId = "YOUR_ADCOLONY_APP_ID";
	public const string AdColonyZoneId = "YOUR_ADCOLONY_ZONE_ID";

	private const string app_version = "1.0";

	[SerializeField]
	private GameObject logo;

	[SerializeField]
	private GameObject logo_en;

	private SoundManager sm;

	// Use this for initialization
	void Start () {
		sm = GameObject.FindWithTag ("SoundManager").GetComponent<SoundManager>();
		
		// The zone list passed here holds only the one configured zone.
		AdColony.Configure (app_version,TitleController.AdColonyAppId,new string[]{TitleController.AdColonyZoneId});
		
		// Japanese devices keep logo and hide logo_en; every other language keeps logo_en.
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			logo_en.SetActive (false);		
		}else {
			logo.SetActive (false);
		}

		FlurryManager.logEvent (Alice3.Flurry_Launch);

		// Googleゲームサービス
		// 公開： https://developers.google.com/games/services/common/concepts/signin
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		// InitializeInstance comes before Activate so that the platform made active for Social
		// uses this default configuration.
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();

		// ユーザーを認証します。
		if (!Social.localUser.authenticated)
		{
			// The callback ignores the result, so startup continues whether or not sign-in
			// succeeds.
			Social.localUser.Authenticate((bool success) => {
			});
		}



	}

	// Update is called once per frame
	void Update () {
		// ゲームが始める。
		if (Input.GetMouseButtonUp(0)) {
			// A mouse release is checked first, so if it happens in the same frame as Escape, the
			// game starts and the app does not quit.
			GameStart();
		} else if (Input.GetKeyUp(KeyCode.Escape)) {
			Application.Quit();
		}
	}

	/// <summary>
	/// ゲームを始めるの方法です。ステージセレクト画面に移動します。
	/// </summary>
	public void GameStart() {
		Application.LoadLevel("StageSelect");
	}

}
