/*
 * Checks of the stage select screen: the lock icons and the star requirement table, achievement
 * reports at star totals, the digit display, and the page and credits buttons. Star counts are
 * seeded through PlayerPrefs before the scene loads, and the scene is reloaded to pick up a
 * changed count.
 */
using UnityEngine;
using Xunit;

public class SelectRuleTests : PlayerTest
{
	[Fact]
	public void TheLockShowsUntilTheStarsSufficeAndTheRequirementsAreTabled()
	{
		PlayerPrefs.SetInt("StageStar1", 1);
		Engine.LoadScene("StageSelect");
		// One star on stage 1 is too few, so stage 2 keeps its lock.
		Assert.True(Obj("Stage2").transform.Find("Lock").gameObject.activeSelf);
		// Stage 5 needs 8 stars, but the entry for stage 9 appears only after the next page is
		// shown.
		Assert.Equal(8, StageSelectController.requiredStarsTable[5]);
		Assert.False(StageSelectController.requiredStarsTable.ContainsKey(9));
		Click("NextPageBtn");
		Engine.Frame();
		Assert.Equal(16, StageSelectController.requiredStarsTable[9]);

		// With two stars the lock is hidden and clicking the stage opens no locked dialog.
		PlayerPrefs.SetInt("StageStar1", 2);
		Engine.LoadScene("StageSelect");
		Assert.False(Obj("Stage2").transform.Find("Lock").gameObject.activeSelf);
		Click("Stage2");
		Assert.False(Active("StageLockedDialog"));
	}

	[Theory]
	[InlineData(23, false, false)]
	[InlineData(24, true, false)]
	[InlineData(48, true, true)]
	public void AchievementsAreReportedAt24And48Stars(int stars, bool reported24, bool reported48)
	{
		Engine.LoadScene("Title");
		// Fills stages three stars at a time, the last taking the rest; 23 gives seven stages of 3
		// and one of 2.
		for (int stage = 1; stars > 0; stage++, stars -= 3) PlayerPrefs.SetInt("StageStar" + stage, System.Math.Min(3, stars));
		Engine.LoadScene("StageSelect");
		Assert.Equal(reported24, Printed("[PlayGames] achievement YOUR_ACHIEVEMENT_ID_24_STARS 100"));
		Assert.Equal(reported48, Printed("[PlayGames] achievement YOUR_ACHIEVEMENT_ID_48_STARS 100"));
	}

	[Fact]
	public void NumbersAreShownDigitByDigitAndReplaced()
	{
		Engine.LoadScene("StageSelect");
		NumGenerator number = Get<NumGenerator>("Number");
		number.Show(7);
		Engine.Frame();
		// Showing 105 after 7 must replace the old digit, leaving only the digits of 105, the
		// third at x 64.
		number.Show(105);
		Engine.Frame();
		Assert.Equal("105", Digits("Number"));
		Assert.Equal(64f, ((RectTransform)Obj("Number").transform.GetChild(2)).anchoredPosition.x);
	}

	[Fact]
	public void ThePagesSwapAndTheCreditsOpenAndClose()
	{
		Engine.LoadScene("StageSelect");
		Click("NextPageBtn");
		Assert.False(Active("FirstHalf"));
		Assert.True(Active("SecondHalf"));
		Click("PrevPageBtn");
		Assert.True(Active("FirstHalf"));
		Assert.False(Active("SecondHalf"));
		Click("CreditsBtn");
		Assert.True(Active("Credits"));
		Click("CloseCreditsBtn");
		Assert.False(Active("Credits"));
	}
}
