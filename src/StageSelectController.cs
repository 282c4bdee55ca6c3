using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ステージセレクトシーンのコントローラです。
///
/// 主な仕事は以下の通り。<br />
/// - ステージ番号による、シーンの遷移
/// </summary>
public class StageSelectController : MonoBehaviour {

	// ステージ数
	public const int TotalStage = 16;

	// ステージ番号からレーティングを求めるためのPlayerPreferesのキープレフィックス
	public const string StarsPrefPrefix = "StageStar";
	
	// ステージが解放されているかの状態を保存するキー名
	public const string UnlockedPrefKey = "unlocked_stage";


	/// <summary>
	/// シーンコントローラへの参照テーブルです。
	/// </summary>
	[HideInInspector]public static StageSelectController Me = null;

	/// <summary>
	/// Lower bound for the unlocked stage. A stored value below this is raised to it.
	/// </summary>
	[SerializeField]
	private int DefaultUnlockedStage = TotalStage;


	#region キャッシュ

	/// <summary>
	/// サウンドマネージャ
	/// </summary>
	private SoundManager sm;

	#endregion // キャッシュ

	#region キャッシュデータ

	/// <summary>
	/// UnlockedStageプロパティの値です。
	/// 負の値のとき未読み込みです。
	/// </summary>
	private int unlockedStage = -1;

	/// <summary>
	/// 最初の16ステージページ。
	/// </summary>
	GameObject firstHalf;

	/// <summary>
	///2番目の16ステージページ。
	/// </summary>
	GameObject secondHalf;

	#endregion // キャッシュデータ

	#region シーン上適用

	/// <summary>
	/// ステージ全体の星数。
	/// </summary>
	[HideInInspector]public int totalStar = 0;

	#endregion // シーン上適用
	
	#region 編集エディタ上设定

	/// <summary>
	/// ロック ダイアログ。
	/// </summary>
	GameObject lockedDialog;

	/// <summary>
	/// 英語 テキスト。
	/// </summary>
	[SerializeField]
	GameObject textEn;
	
	/// <summary>
	/// 日本語 テキスト。
	/// </summary>
	[SerializeField]
	GameObject textJa;

	/// <summary>
	/// 「クリエイターズ」画面。
	/// </summary>
	[SerializeField]
	GameObject credits;

	/// <summary>
	/// 「トランジッション」操作。
	/// </summary>
	Curtain curtain;
	#endregion // 编辑エディタ上设定

	//
	// static member
	//
	public static Dictionary<int, int> requiredStarsTable = new Dictionary<int, int>();

	
	//
	// member method
	//

	#region Unity method
	
	void Start ()
	{
		// Static handle so other scripts can reach this controller. It points at the most recently
		// started instance.
		Me = this;

		sm = GameObject.FindWithTag ("SoundManager").GetComponent<SoundManager> ();

		// デバイスの（言語）設定を取得します。
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			textEn.SetActive(false);
		} else {
			textJa.SetActive(false);
		}
		// 16ステージページ1とページ2オブジェクトを設定します。
		firstHalf = GameObject.FindWithTag ("FirstHalf");
		secondHalf = GameObject.FindWithTag ("SecondHalf");

		// The first page starts active and the second hidden. GotoFirstHalf and GotoSecondHalf
		// keep exactly one of them active.
		secondHalf.SetActive (false);
		
		// ステージ星状況を統計します。
		for (int i = 1; i <= 20; i++) {
			// Reads keys StageStar1 to StageStar20, and a stage with no saved rating counts as 0.
			// totalStar is only ever added to, so the sum builds on its current value.
			int star = PlayerPrefs.GetInt (StarsPrefPrefix + i, 0);
			totalStar += star;
		}

		// 星が24個以上なら実績を報告します。
		if (totalStar >= 24) {
			// Both reports pass 100, so each achievement is reported as complete. At 48 stars both
			// thresholds are met and both are sent. The callback result is ignored.
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_24_STARS", 100.0f, (bool b) => {
			});
		}

		// 星が48個以上なら実績を報告します。
		if (totalStar >= 48) {
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_48_STARS", 100.0f, (bool b) => {
			});
		}

		// 「ロック」ダイアログを設定します。
		lockedDialog = GameObject.FindWithTag ("StageLockedDialog");
		// The dialog is looked up before it is hidden, because FindWithTag only finds active
		// objects.
		lockedDialog.SetActive (false);

		// 「トランジッション」操作を取得します。
		curtain = GameObject.FindWithTag("Curtain").GetComponent<Curtain> ();
		
		// 「クリエイターズ」を隠れます。
		credits.SetActive (false);
	}

	#endregion // Unity method
	
	#region public method

	/// <summary>
	/// ステージ名前を基づいて、ステージを「ロード」し、シーンを遷移します。
	/// この方法は、ステージの「ぶたボタン」で発送します。
	/// </summary>
	/// <param name="name">ステージ名.</param>
	public void LoadStage(string name) {
		// Cleared before every stage load, whichever stage is chosen.
		StageController.halfwayPassed = false;
		
		// 音楽を鳴らします。
		sm.Play("al3_se_start");
		
		// 「トランジッション」動画をスタートします。
		curtain.Fadeout();
		
		// 一定の時間を待っていて、シーンを「ロード」します。
		StartCoroutine(loadStageDelayed(name));
	}
	
	private IEnumerator loadStageDelayed(string name){
		// The two-second wait lets the curtain fade and the start sound play before the scene is
		// replaced. Each call starts its own coroutine.
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel(name);
	}


	/// <summary>
	/// 解放されるステージを得る又は設定する。
	/// </summary>
	/// <value>解放ステージ。</value>
	public int UnlockedStage
	{
		get
		{
			// Read from PlayerPrefs only once, since a negative value means not yet read. The
			// stored value is raised to at least DefaultUnlockedStage.
			if ( unlockedStage < 0 ){
				unlockedStage = PlayerPrefs.GetInt(UnlockedPrefKey,DefaultUnlockedStage);
				unlockedStage = unlockedStage > DefaultUnlockedStage ? unlockedStage : DefaultUnlockedStage;
			}

			return unlockedStage;
		}
		set
		{
			// Writes to PlayerPrefs only when the value actually changes.
			if ( unlockedStage != value ){
				unlockedStage = value;
				PlayerPrefs.SetInt(UnlockedPrefKey,value);
			}
		}
	}
	
	/// <summary>
	/// 2番目の16ステージにナビゲートする ボタン を押すを呼びます。
	/// </summary>
	public void GotoSecondHalf() {
		firstHalf.SetActive (false);
		secondHalf.SetActive (true);
	}
	
	/// <summary>
	/// 最初の16ステージにナビゲートする ボタン を押すを呼びます。
	/// </summary>
	public void GotoFirstHalf() {
		firstHalf.SetActive (true);
		secondHalf.SetActive (false);
	}

	/// <summary>
	/// 「ロック」ダイアログを表示します。
	/// 特別なステージ 　「ぶた」ボタン　のがおした時、ここの方法を呼んでください。
	/// </summary>
	/// <param name="reqStar">クリアのための必要星の数.</param>
	public void ShowLockedDialog(int reqStar) {
		lockedDialog.SetActive (true);
		// Expects a child named "Number" under the dialog that carries a NumGenerator.
		NumGenerator numText = lockedDialog.transform.Find("Number").GetComponent<NumGenerator> ();
		numText.Show(reqStar);
	}
	
	/// <summary>
	/// 「ロック」ダイアログの 「ぶた」　ボタンがおした時呼びます。
	/// </summary>
	public void CloseDialog() {
		lockedDialog.SetActive (false);
	}

	/// <summary>
	/// ゲーム開発者情報を見るために、タイトル画面の 「ぶた」　ボタンをおす時呼びます。
	/// </summary>
	public void ShowCredits() {
		credits.SetActive (true);
	}

	/// <summary>
	/// クリエイターズ画面を閉じます。　「ぶた」ボタンで呼びます。 
	/// </summary>
	public void CloseCredits() {
		credits.SetActive (false);
	}

	#endregion // public method
	
	#region Unity method

	void Update () {
		// Escキーを押す時、「ロック」ダイアログと「クリエイターズ」画面を閉じます。
		if (Input.GetKeyUp(KeyCode.Escape)) {
			// Escape closes one layer per press: the locked dialog first, then the credits.
			if (lockedDialog.activeSelf) {
				lockedDialog.SetActive(false);
			} else if (credits.activeSelf) {
				CloseCredits();
			}
		}
	}
	
	#endregion // Unity method
}
