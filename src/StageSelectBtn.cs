/*
 * Sets up one stage button on the select screen from the saved stars and from the unlock state and
 * star total held by StageSelectController.Me. It also records the button's required stars in the
 * shared static table that StageController.Goal reads.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class StageSelectBtn : MonoBehaviour
{
	[SerializeField]
	int StageNo;
	
	[SerializeField]
	int RequiredStars;

	[SerializeField]
	GameObject lockImg;

	[SerializeField]
	GameObject btnImg;

	void Start()
	{
		StageSelectStars stars = GetComponentInChildren<StageSelectStars>();
		int starCount = PlayerPrefs.GetInt(StageSelectController.StarsPrefPrefix + StageNo, 0);
		stars.Stars = starCount;
		
		UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button>();

		// 解放されていないステージを隠す
		if(StageNo > StageSelectController.Me.UnlockedStage)
		{
			this.gameObject.SetActive(false);
			stars.gameObject.SetActive(false);

			lockImg.SetActive(false);
			btnImg.SetActive(false);
		}
		// アンロックステージ用の処理
		else if(StageNo >= 2)
		{
			// From stage 2 on, the lock image is hidden once the star total reaches RequiredStars;
			// stage 1 keeps its lock image as set in the scene.
			if( RequiredStars <= StageSelectController.Me.totalStar)
			{
				lockImg.SetActive(false);
			}

		}
		

		button.onClick.AddListener(() =>
		                           {
				// An unlocked stage without enough stars opens the locked dialog with the required
				// count, and clicks on a stage that is not unlocked do nothing.
				if (StageNo <= StageSelectController.Me.UnlockedStage 
				    && StageSelectController.Me.totalStar >= RequiredStars)
            	{
            		StageSelectController.Me.LoadStage("Stage" + StageNo);
            	}
				else if (StageNo <= StageSelectController.Me.UnlockedStage)
				{
					StageSelectController.Me.ShowLockedDialog(RequiredStars);
				}
			});

		// Only the first value recorded for a stage number is kept, and it persists in the static
		// table across scenes.
		if (!StageSelectController.requiredStarsTable.ContainsKey (StageNo)) {
						StageSelectController.requiredStarsTable.Add (StageNo, RequiredStars);
				}
	}
}
