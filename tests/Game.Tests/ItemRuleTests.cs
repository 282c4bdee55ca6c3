/*
 * Checks how single items on stage 3 react to contacts, a world turn and the revive that follows a
 * death past the halfway area. Each test touches objects with the player or another body and reads
 * back counts, flags, positions and animator triggers; 1.6 s waits let a turn or the revive dialog
 * finish.
 */
using UnityEngine;
using Xunit;

public class ItemRuleTests : PlayerTest
{
	[Fact]
	public void ACoinCountsOnceAndComesBackOnReviveOnlyAboveTheHalfwayArea()
	{
		Stage(3);
		Touch("Alice", "Coin1");
		Touch("Alice", "Coin1");
		Touch("Alice", "HalfwayArea");
		Touch("Alice", "Coin3");
		// Coin1 touched twice counts once, so Coin1 and Coin3 make 2.
		Assert.Equal(2, StageController.Me.GainedCoin);
		Touch("Alice", "DeathZone");
		Engine.Wait(1.6f);
		Click("ReviveBtn");
		// Coin3 was taken after the halfway area and is lost on revive; Coin1, taken before it,
		// stays.
		Assert.Equal(1, StageController.Me.GainedCoin);
		// Coin1 does not come back, so touching it again adds nothing, while Coin3 counts again
		// and brings the total back to 2.
		Assert.False(Trigger("Coin1", "Revive"));
		Engine.Wait(1.1f);
		Touch("Alice", "Coin3");
		Touch("Alice", "Coin1");
		Assert.Equal(2, StageController.Me.GainedCoin);
	}

	[Fact]
	public void ABoostWaitsForTheTurnToEnd()
	{
		Stage(3);
		Click("RotateRightBtn");
		Touch("Alice", "Boost");
		Engine.Frame();
		// One frame into the turn the boost has not yet set the speed to 6; once the turn is over
		// it has.
		Assert.NotEqual(6f, Velocity("Alice").y);
		Engine.Wait(1.6f);
		Assert.Equal(6f, Velocity("Alice").y);
	}

	[Fact]
	public void OnlyAOneShotBoostRevives()
	{
		Stage(3);
		Boost boost = Get<Boost>("Boost");
		boost.OnRevive();
		Assert.False(Trigger("BoostBase", "Revive"));
		boost.RestoreAfterUse = false;
		boost.OnRevive();
		Assert.True(Trigger("BoostBase", "Revive"));
	}

	[Fact]
	public void TheJumpTutorialTriggerStaysArmedForOthers()
	{
		Stage(3);
		Touch("MovingBlock", "JumpTutorialTrigger");
		Assert.False(Active("JumpTutorialCursor"));
		Touch("Alice", "JumpTutorialTrigger");
		Assert.True(Active("JumpTutorialCursor"));
	}

	[Fact]
	public void TheReverseSwitchFlipsItsItemsEachTime()
	{
		Stage(3);
		Item trap = Get<Item>("ReversibleTrap");
		Touch("Alice", "ReverseSwitch");
		Assert.False(trap.GameFetureEnabled);
		Leave("Alice", "ReverseSwitch");
		Touch("Alice", "ReverseSwitch");
		Assert.Equal(new[] { Item.Direction.Front }, trap.EnabledDirection);
		Assert.True(trap.GameFetureEnabled);
	}

	[Theory]
	[InlineData(0, -1, "AppearBottom")]
	[InlineData(0, 1, "Appear")]
	[InlineData(1, 0, "AppearLeft")]
	[InlineData(-1, 0, "AppearRight")]
	public void TheReversibleTrapPicksItsSideFromTheContact(float nx, float ny, string side)
	{
		Stage(3);
		Touch("Alice", "ReversibleTrap", nx, ny);
		Engine.Frame();
		// For example, a normal of (0, -1) fires only AppearBottom, and (1, 0) fires AppearLeft.
		Assert.Equal(new[] { side }, Get<Animator>("ReversibleTrap").Triggers);
	}

	[Fact]
	public void TheReversibleTrapIgnoresOthersAndTheTurn()
	{
		Stage(3);
		Touch("MovingBlock", "ReversibleTrap");
		Click("RotateRightBtn");
		Touch("Alice", "ReversibleTrap");
		Engine.Frame();
		Assert.Empty(Get<Animator>("ReversibleTrap").Triggers);
	}

	[Fact]
	public void TheMovingBlockStopsOnAnotherContactUntilTheRevive()
	{
		Stage(3);
		Touch("MovingBlock", "BobbingBlock");
		Engine.Frame();
		Leave("MovingBlock", "BobbingBlock");
		Touch("Alice", "MovingBlock");
		Engine.Frames(10);
		// Once the block has met BobbingBlock, Alice's contact leaves it at height 1; only the
		// revive sets it moving again.
		Assert.Equal(1f, Position("MovingBlock").y);
		Touch("Alice", "HalfwayArea");
		Touch("Alice", "DeathZone");
		Engine.Wait(1.6f);
		Click("ReviveBtn");
		Engine.Wait(1.1f);
		Assert.NotEqual(1f, Position("MovingBlock").y);
	}
}
