/*
 * Checks of the stage flow: the star rating and saved progress after the goal, and when the turn
 * and menu are refused. They also cover the easing of the turn, items disabled by direction, the
 * one-time umbrella tutorial and the language-specific title, select and stage UI. Goal plays a
 * stage to its end by touching the first given number of its four coins, then the goal, and
 * waiting.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StageRuleTests : PlayerTest
{
	static void Goal(int stageNo, int coins)
	{
		Stage(stageNo);
		foreach (string coin in new[] { "Coin1", "Coin2", "Coin3", "Coin4" }.Take(coins)) Touch("Alice", coin);
		Touch("Alice", "Goal");
		Engine.Wait(2.1f);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(2, 1)]
	[InlineData(4, 3)]
	public void StarsAreRatedFromTheShareOfCoins(int coins, int stars)
	{
		// Of four coins, 0 give no star, 2 give 1 and 4 give 3; exactly one of Stars0 to Stars3 is
		// active, the one matching the rating.
		Goal(3, coins);
		Assert.Equal(stars, PlayerPrefs.GetInt("StageStar3"));
		Assert.Equal(new[] { stars }, Enumerable.Range(0, 4).Where(s => Active("Stars" + s)));
	}

	[Fact]
	public void TheBestStarsAndTheFurthestUnlockAreKept()
	{
		// Higher saved progress must survive a weaker clear, and no Flurry star-total or
		// stage3-clear line is printed for it.
		PlayerPrefs.SetInt("StageStar3", 3);
		PlayerPrefs.SetInt("unlocked_stage", 10);
		Goal(3, 1);
		Assert.Equal(3, PlayerPrefs.GetInt("StageStar3"));
		Assert.Equal(10, PlayerPrefs.GetInt("unlocked_stage"));
		Assert.DoesNotContain(Engine.Output, l => l.StartsWith("[Flurry] total star") || l == "[Flurry] stage3 clear");
	}

	[Fact]
	public void TheNextStageButtonIsHiddenWhenStarsFallShortAndOnTheLastStage()
	{
		Engine.LoadScene("StageSelect");
		Goal(3, 1);
		Assert.False(Active("NextStageBtn"));
		// Stage 16 is cleared with all four coins, yet the button is hidden because it is the last
		// stage.
		Goal(16, 4);
		Assert.False(Active("NextStageBtn"));
	}

	[Fact]
	public void TheTurnIsRefusedInItsCooldownOverABlockAndWhileInputIsSuppressed()
	{
		Stage(3);
		// While the shadow overlaps a block, the turn is refused: WorldState stays 0 and the
		// rotate button stays disabled until the shadow leaves.
		Touch("AliceShadow", "MovingBlock");
		Click("RotateRightBtn");
		Assert.Equal(0ul, StageController.Me.WorldState);
		Assert.False(Get<Animator>("RotateBtn").GetBool("Enabled"));
		Leave("AliceShadow", "MovingBlock");
		Assert.True(Get<Animator>("RotateBtn").GetBool("Enabled"));

		// With the menu open, the turn is refused as well.
		Click("MenuButton");
		Click("RotateRightBtn");
		Assert.Equal(0ul, StageController.Me.WorldState);
		Click("MenuCloseBtn");

		Click("RotateRightBtn");
		// Each later click comes after a wait, and MoveDir.r shows which of the turns took effect.
		Engine.Wait(1.6f);
		Click("RotateLeftBtn");
		Assert.Equal(-1f, StageController.Me.MoveDir.r);
		Engine.Wait(1);
		Click("RotateLeftBtn");
		Assert.Equal(1f, StageController.Me.MoveDir.r);
	}

	[Fact]
	public void TheTurnEasesInAndOut()
	{
		Stage(3);
		FieldInfo since = typeof(StageController).GetField("sinceCameraRotateBegin", BindingFlags.Instance | BindingFlags.NonPublic);
		// Sets the private elapsed time directly and reads RotateTerm: 0.375 gives 0.0625, 0.75
		// gives 0.5, 1.5 gives 1 and 3 gives 2.
		float[] terms = new[] { 0.375f, 0.75f, 1.5f, 3f }.Select(t => { since.SetValue(StageController.Me, t); return StageController.Me.RotateTerm; }).ToArray();
		Assert.Equal(new[] { 0.0625f, 0.5f, 1f, 2f }, terms);
	}

	[Fact]
	public void AnItemRestrictedToNoDirectionIsDisabled()
	{
		Stage(3);
		Item block = Get<Item>("FrontOnlyBlock");
		Assert.True(block.GameFetureEnabled);
		// An empty direction list allows no direction; setting the current direction again
		// refreshes the flags, which disables the block while Coin1 stays enabled.
		block.EnabledDirection = new Item.Direction[0];
		StageController.Me.SetMoveDirection(StageController.Me.MoveDir);
		Assert.False(block.GameFetureEnabled);
		Assert.True(Get<Item>("Coin1").GameFetureEnabled);
	}

	[Fact]
	public void TheMenuIsRefusedDuringATurnAndTheReviveDialog()
	{
		Stage(3);
		// The menu is refused during a turn; later a checkpoint and then an enemy death lead to
		// the revive dialog, where it is refused again.
		Click("RotateRightBtn");
		Click("MenuButton");
		Assert.False(Active("MenuWindow"));
		Engine.Wait(1.6f);
		Touch("Alice", "HalfwayArea");
		Touch("Alice", "Enemy");
		Engine.Wait(1.6f);
		Click("MenuButton");
		Assert.False(Active("MenuWindow"));
	}

	[Fact]
	public void TheUmbrellaTutorialIsShownOnce()
	{
		// With the tutorial already done, taking the umbrella and leaving the floor shows the
		// closed button, with no cursor and no slowdown of time.
		PlayerPrefs.SetInt("umbrella_tutorial_done", 1);
		Stage(3);
		Touch("Alice", "UmbrellaItem");
		Leave("Alice", "Floor");
		Engine.Frame();
		Assert.True(Active("UmbrellaClosedBtn"));
		Assert.Null(Obj("UmbrellaCursor(Clone)"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheLanguagePicksTheLogoTextAndStageUI()
	{
		// Japanese picks logo, textJa and StageUI; a plain Reset picks the English variants.
		Engine.Reset(SystemLanguage.Japanese);
		Engine.LoadScene("Title");
		Assert.True(Active("logo"));
		Assert.False(Active("logo_en"));
		Engine.LoadScene("StageSelect");
		Assert.True(Active("textJa"));
		Assert.False(Active("textEn"));
		Stage(1);
		Assert.NotNull(Obj("StageUI(Clone)"));

		Engine.Reset();
		Engine.LoadScene("StageSelect");
		Assert.True(Active("textEn"));
		Assert.False(Active("textJa"));
		Stage(1);
		Assert.NotNull(Obj("StageUI-en(Clone)"));
	}
}
