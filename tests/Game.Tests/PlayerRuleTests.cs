/*
 * Scripted checks of how the player character answers deaths, warps, the trampoline, falling,
 * touch input and world turns, all on stage 3. Each test drives the engine through the helpers
 * inherited from PlayerTest. It feeds contacts and presses, advances frames or waits, then reads
 * printed output, physics state or animator flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerRuleTests : PlayerTest
{
	[Fact]
	public void ASecondDeathIsIgnored()
	{
		Stage(3);
		Touch("Alice", "DeathZone");
		// Alice is already dead from the death zone, so this enemy contact must not kill her
		// again: the failure sound is printed once and, after a frame, only one death effect
		// exists.
		Touch("Alice", "Enemy");
		Assert.Single(Engine.Output, "sound al3_se_failed");
		Engine.Frame();
		Assert.Single(Engine.Objects, o => o.name == "EffectDie(Clone)");
	}

	[Fact]
	public void AWarpIsIgnoredWhileWarpingFromTheExitJustUsedAndByOthers()
	{
		Stage(3);
		// A non-player object touching the warp must not trigger it.
		Touch("MovingBlock", "WarpA");
		Touch("Alice", "WarpA");
		Engine.Frames(30);
		// This touch comes 30 frames into Alice's own warp and is ignored; after the wait she sits
		// at WarpB's position.
		Touch("Alice", "WarpB");
		Engine.Wait(3);
		Assert.Equal(Position("WarpB"), Position("Alice"));
		// Re-entering the exit just used must not start a new warp, so the rigidbody stays
		// non-kinematic.
		Leave("Alice", "WarpB");
		Touch("Alice", "WarpB");
		Assert.False(Obj("Alice").rigidbody.isKinematic);
	}

	[Fact]
	public void TheTrampolineReflectsOnlyDownwardSpeedFromAboveAndIgnoresOthers()
	{
		Stage(3);
		// Contacts from non-player objects must not bounce, so no mushroom sound is printed.
		Touch("MovingBlock", "Trampoline");
		Touch("JumpTutorialTrigger", "Trampoline");
		Assert.False(Printed("sound al3_se_mushroom"));
		// Above the trampoline but moving up at 1, Alice keeps her upward speed unchanged.
		Obj("Alice").transform.position = new Vector3(2, 3.5f, 0);
		Obj("Alice").rigidbody.velocity = new Vector3(0, 1, 0);
		Touch("Alice", "Trampoline");
		Assert.Equal(1f, Velocity("Alice").y);
		Leave("Alice", "Trampoline");
		// Moving down at -2 but from y 2.5 rather than 3.5, the speed is not reflected and stays
		// -2.
		Obj("Alice").transform.position = new Vector3(2, 2.5f, 0);
		Obj("Alice").rigidbody.velocity = new Vector3(0, -2, 0);
		Touch("Alice", "Trampoline");
		Assert.Equal(-2f, Velocity("Alice").y);
	}

	[Fact]
	public void TheFreeFallIsCappedAndTheWalkKeptWithinTheStage()
	{
		Stage(3);
		// One frame caps the fall from -5 to -3 and pulls x from 6 back to 4.23; the left edge
		// mirrors this at -4.23.
		Obj("Alice").rigidbody.velocity = new Vector3(0, -5, 0);
		Obj("Alice").transform.position = new Vector3(6, 0, 0);
		Engine.Frame();
		Assert.Equal(-3f, Velocity("Alice").y);
		Assert.Equal(4.23f, Position("Alice").x);
		Obj("Alice").transform.position = new Vector3(-6, 0, 0);
		Engine.Frame();
		Assert.Equal(-4.23f, Position("Alice").x);
	}

	[Fact]
	public void ATouchOnAButtonOrThePlayersColumnDoesNotMoveButInTheAirItSwingsEvenAgainstAWall()
	{
		Stage(3);
		// A press over a button must not walk Alice.
		Hold(560, 90, 20);
		Assert.Equal(0f, Velocity("Alice").x);
		Engine.Release();
		Engine.Wait(1);
		// A press at x 320, the player's column, neither sets a horizontal speed nor the Walking
		// flag.
		Hold(320, 400, 20);
		Assert.Equal(0f, Velocity("Alice").x);
		Assert.False(Get<Animator>("Alice").GetBool("Walking"));
		Engine.Release();
		Engine.Wait(1);
		Leave("Alice", "Floor");
		// Off the floor and against a wall whose normal is (1, 0), a press to the right still
		// swings her, giving horizontal speed 1.
		Touch("Alice", "FrontOnlyBlock", 1, 0);
		Hold(500, 400, 20);
		Assert.Equal(1f, Velocity("Alice").x);
	}

	[Fact]
	public void NoJumpWhileTheWorldTurns()
	{
		Stage(3);
		// Taps while the world is turning must not fire the Jumping trigger.
		Click("RotateRightBtn");
		Tap(320, 300);
		Tap(320, 300);
		Assert.False(Trigger("Alice", "Jumping"));
	}
}
