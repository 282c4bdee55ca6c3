/*
 * Each test loads a scene or stage through the PlayerTest helpers and drives it with taps, holds,
 * clicks, contacts and the Escape key. It then advances game time with Engine.Frame, Frames and
 * Wait, and checks active objects, physics values, PlayerPrefs, animator triggers and the lines
 * the game printed. The waits count game time at 1/60 s a frame, so each one sets how far a timed
 * effect has run before the check. The Sample helper records one coordinate of an object over a
 * span of frames for the motion checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job, driven through the player's scenes.</summary>
public class JobTests : PlayerTest
{
	[Fact]
	public void TitleStartsUpOpensTheStageSelectOnATapAndQuitsOnEscape()
	{
		Engine.LoadScene("Title");
		Assert.True(Printed("[AdColony] configured 1.0 YOUR_ADCOLONY_APP_ID zones YOUR_ADCOLONY_ZONE_ID"));
		Assert.True(Printed("[Flurry] launch game"));
		Assert.True(Printed("[PlayGames] sign-in asked: nobody signed in"));
		// systemLanguage stays at its default, English, so the English logo is the one shown.
		Assert.True(Active("logo_en"));
		Assert.False(Active("logo"));
		Tap(100, 100);
		Assert.Equal("StageSelect", Level);

		Engine.LoadScene("Title");
		Engine.Escape();
		// Input reports Escape for one frame only, so a frame has to run for the title to see the
		// key and quit.
		Engine.Frame();
		Assert.True(Engine.Quitted);
	}

	[Fact]
	public void StageSelectShowsBestStarsLocksByStarsAndStartsAStageBehindTheCurtain()
	{
		PlayerPrefs.SetInt("StageStar1", 2);
		PlayerPrefs.SetInt("StageStar2", 1);
		Engine.LoadScene("StageSelect");
		Transform stars = Obj("Stage1").transform.Find("Stars");
		// A best of 2 stars on stage 1 makes only the Star2 image opaque; Star0, Star1 and Star3
		// stay at alpha 0.
		Assert.Equal(new[] { 0f, 0f, 1f, 0f }, new[] { "Star0", "Star1", "Star2", "Star3" }.Select(s => stars.Find(s).GetComponent<Image>().color.a));

		Click("Stage3");
		Assert.True(Active("StageLockedDialog"));
		Assert.Equal("4", Digits("Number"));
		Click("CreditsBtn");
		// The first Escape closes the locked dialog and leaves the credits open; the second closes
		// the credits.
		Engine.Escape();
		Engine.Frame();
		Assert.False(Active("StageLockedDialog"));
		Assert.True(Active("Credits"));
		Engine.Escape();
		Engine.Frame();
		Assert.False(Active("Credits"));

		Click("Stage2");
		Assert.True(Printed("sound al3_se_start"));
		Assert.True(Active("Curtain"));
		// The level is still StageSelect 1.9 s after the click and is Stage2 by 2.1 s.
		Engine.Wait(1.9f);
		Assert.Equal("StageSelect", Level);
		Engine.Wait(0.2f);
		Assert.Equal("Stage2", Level);
	}

	[Fact]
	public void AHeldTouchBesideThePlayerWalksAndTurnsItAndReleaseStops()
	{
		Stage(3);
		Hold(500, 400, 10);
		// A hold at x 500 walks at +0.5 facing 0 degrees, and a release plus one frame stops it; a
		// hold at x 100 walks at -0.5 facing 180.
		Assert.Equal(0.5f, Velocity("Alice").x);
		Assert.True(Get<Animator>("Alice").GetBool("Walking"));
		Assert.Equal(0f, Obj("Alice").transform.localEulerAngles.y);
		Engine.Release();
		Engine.Frame();
		Assert.Equal(0f, Velocity("Alice").x);

		Hold(100, 400, 40);
		Assert.Equal(-0.5f, Velocity("Alice").x);
		Assert.Equal(180f, Obj("Alice").transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void ADoubleTapJumpsAndEndsTheJumpTutorial()
	{
		Stage(3);
		Touch("Alice", "JumpTutorialTrigger");
		Assert.True(Active("JumpTutorialCursor"));
		Assert.False(Active("MenuButton"));
		Tap(320, 300);
		// Two taps make the jump, hide the tutorial cursor and bring back the menu button that was
		// hidden during the tutorial.
		Tap(320, 300);
		Assert.True(Trigger("Alice", "Jumping"));
		Assert.True(Printed("sound al3_se_jump"));
		Assert.False(Active("JumpTutorialCursor"));
		Assert.True(Active("MenuButton"));
		Obj("Alice").SendMessage("Jump");
		// The Jump message on its own sets the vertical speed to 1.
		Assert.Equal(1f, Velocity("Alice").y);
	}

	[Fact]
	public void TheCardTurnsTheWorldByAHalfTurn()
	{
		Stage(3);
		Click("RotateRightBtn");
		// WorldState and the front-only and back-only blocks change at the click, before any frame
		// runs.
		Assert.Equal(StageController.RotateModeRight, StageController.Me.WorldState);
		Assert.False(Get<Item>("FrontOnlyBlock").GameFetureEnabled);
		Assert.True(Get<Item>("BackOnlyBlock").GameFetureEnabled);
		Engine.Frame();
		Assert.True(Obj("RotateSteadyBox").rigidbody.isKinematic);
		// The 1.6 s wait covers the turn; afterwards the box is dynamic again, the camera sits at
		// z 10 facing 180 degrees, the box is at x -2 turned 180, and timeScale is back at 1.
		Engine.Wait(1.6f);
		Assert.False(Obj("RotateSteadyBox").rigidbody.isKinematic);
		Assert.Equal(-1f, StageController.Me.MoveDir.r);
		Assert.Equal(10f, Position("MainCamera").z, 3);
		Assert.Equal(180f, Obj("MainCamera").transform.localEulerAngles.y, 3);
		Assert.Equal(2f, Position("BackgroundCamera").x, 3);
		Assert.Equal(-2f, Position("RotateSteadyBox").x, 3);
		Assert.Equal(180f, Obj("RotateSteadyBox").transform.localEulerAngles.y, 3);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Active("RotateLeftBtn"));
		Assert.False(Active("RotateRightBtn"));
	}

	[Fact]
	public void TheCardTutorialGivesTheCardAndItsWindowEndsIt()
	{
		Stage(1);
		Assert.False(Active("RotateRightBtn"));
		Touch("Alice", "CardTutorialTrigger");
		Leave("Alice", "CardTutorialTrigger");
		Assert.True(Active("RotateRightBtn"));
		// Touching and leaving the trigger hands out the card button and blocks input; the 1.6 s
		// wait lets the tutorial window come up before its OK button is clicked.
		Assert.True(Get<GamePlayer>("Alice").supressInput);
		Engine.Wait(1.6f);
		Click("CardTutorialOKBtn");
		Engine.Frame();
		// The window comes from Instantiate, hence the (Clone) suffix; after OK and one frame it
		// can no longer be found.
		Assert.Null(Obj("CardTutorialWindow-en(Clone)"));
		Assert.False(Get<GamePlayer>("Alice").supressInput);
		Assert.False(Get<GamePlayer>("Alice").Freezed);
		Hold(500, 400, 10);
		Assert.Equal(0.5f, Velocity("Alice").x);
	}

	[Fact]
	public void CoinsAndTheGoalRateTheStageAndShowTheResult()
	{
		Engine.LoadScene("Title");
		Stage(1);
		// Coin1 twice counts once, so 3 of the 4 coins are gained; this gives 2 stars and unlocks
		// stage 2.
		foreach (string coin in new[] { "Coin1", "Coin1", "Coin2", "Coin3" }) Touch("Alice", coin);
		Touch("Alice", "Goal");
		Engine.Wait(3);
		Assert.Null(Obj("Alice"));
		Assert.Equal(2, PlayerPrefs.GetInt("StageStar1"));
		Assert.Equal(2, PlayerPrefs.GetInt("unlocked_stage"));
		Assert.True(Active("Stars2"));
		Assert.False(Active("Stars3"));
		Assert.Equal("3", Digits("GainedCoinNum"));
		Assert.Equal("4", Digits("TotalCoinNum"));
		Assert.True(Active("NextStageBtn"));
		Assert.True(Printed("[PlayGames] achievement ACHIEVEMENT_ID_FIRST_CLEAR 100"));
		Click("ShareBtn");
		Assert.Contains(Engine.Output, l => l.StartsWith("[Share] I have cleared") && l.Contains("stage 1!"));
		Click("NextStageBtn");
		Engine.Frame();
		Assert.Equal("Stage2", Level);
	}

	[Fact]
	public void DeathReloadsTheStageBeforeTheHalfwayAreaAndOffersReviveAfterIt()
	{
		Stage(3);
		GameObject first = Obj("Alice");
		Touch("Alice", "DeathZone");
		Assert.True(Printed("sound al3_se_failed"));
		Assert.NotNull(Obj("EffectDie(Clone)"));
		Engine.Wait(2.1f);
		// first == null goes through Object's operator, where a destroyed object equals null;
		// Assert.Null would still see the live reference.
		Assert.True(first == null);
		Assert.Equal("Stage3", Level);

		Touch("Alice", "HalfwayArea");
		Touch("Alice", "Coin3");
		Touch("Alice", "Lance");
		Engine.Wait(1.6f);
		Assert.True(Active("ReviveConfirmDialog"));
		Click("ReviveBtn");
		Engine.Wait(1.1f);
		Assert.False(Active("ReviveConfirmDialog"));
		Assert.Equal(Position("ReviveAnchor"), Position("Alice"));
		Assert.False(Obj("Alice").rigidbody.isKinematic);
		// Coin3 came after the halfway area, so the revive takes it back and the count returns to
		// 0.
		Assert.Equal(0, StageController.Me.GainedCoin);
	}

	[Fact]
	public void TheUmbrellaOpensInTheAirSlowsTheFallBlinksClosesAndComesBack()
	{
		Stage(3);
		Touch("Alice", "UmbrellaItem");
		Assert.False(Active("UmbrellaItem"));
		Leave("Alice", "Floor");
		Engine.Frame();
		Assert.True(Active("UmbrellaClosedBtn"));
		Assert.NotNull(Obj("UmbrellaCursor(Clone)"));
		// Leaving the floor with the umbrella picked up shows the closed button and a tutorial
		// cursor, and time stops.
		Assert.Equal(0f, Time.timeScale);
		Click("UmbrellaClosedBtn");
		Assert.True(Active("UmbrellaOpenedBtn"));
		Assert.Equal(1, PlayerPrefs.GetInt("umbrella_tutorial_done"));
		Obj("Alice").rigidbody.velocity = new Vector3(0, -2, 0);
		Engine.Frame();
		// Once it is open, a fall at -2 becomes -0.1 within one frame.
		Assert.Equal(-0.1f, Velocity("Alice").y);
		Assert.True(Obj("Umbrella").renderer.enabled);

		int blinks = Get<Animator>("UmbrellaOpenedBtn").Triggers.Count;
		Engine.Wait(2.1f);
		// The baseline counts triggers of any name, while the check counts only Blink; so it holds
		// only if every earlier trigger was a Blink and exactly one more came in the 2.1 s.
		Assert.Equal(blinks + 1, Get<Animator>("UmbrellaOpenedBtn").Triggers.Count(t => t == "Blink"));
		Engine.Wait(2);
		// About 4.1 s after opening, the umbrella closes and is disabled; 1.1 s later it can be
		// opened again in mid-air, and landing disables it.
		Assert.False(Active("UmbrellaOpenedBtn"));
		Assert.True(Active("UmbrellaDisabledBtn"));
		Assert.False(Obj("Umbrella").renderer.enabled);
		Engine.Wait(1.1f);
		Assert.True(Active("UmbrellaClosedBtn"));

		Touch("Alice", "Floor");
		Assert.True(Active("UmbrellaDisabledBtn"));
		Assert.False(Active("UmbrellaClosedBtn"));
	}

	[Fact]
	public void TheMenuPausesAndResumesAndEscapeClosesIt()
	{
		Stage(3);
		Click("MenuButton");
		Assert.True(Active("MenuWindow"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, Obj("Alice").rigidbody.constraints);
		Click("MenuCloseBtn");
		Assert.False(Active("MenuWindow"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Get<GamePlayer>("Alice").supressInput);
		Click("MenuButton");
		Engine.Escape();
		Engine.Frame();
		Assert.False(Active("MenuWindow"));
	}

	[Fact]
	public void GimmicksMoveThePlayerAndThemselves()
	{
		Stage(3);
		Touch("Alice", "Boost");
		Engine.Frame();
		// The boost sets the vertical speed to 6 and fires Disable on its base.
		Assert.Equal(6f, Velocity("Alice").y);
		Assert.True(Trigger("BoostBase", "Disable"));

		Obj("Alice").rigidbody.velocity = new Vector3(0, -2, 0);
		Obj("Alice").transform.position = new Vector3(2, 3.5f, 0);
		Touch("Alice", "Trampoline");
		// A fall at -2 onto the trampoline from (2, 3.5) sends the player up at 2.
		Assert.Equal(2f, Velocity("Alice").y);
		Assert.True(Printed("sound al3_se_mushroom"));

		Touch("Alice", "WarpA");
		Assert.True(Obj("Alice").rigidbody.isKinematic);
		Engine.Wait(3);
		// The warp keeps the player kinematic and, after 3 s, puts it at WarpB's position.
		Assert.Equal(Position("WarpB"), Position("Alice"));
		Assert.False(Obj("Alice").rigidbody.isKinematic);

		Touch("Alice", "ReverseSwitch");
		Assert.Equal(new[] { Item.Direction.Back }, Get<Item>("ReversibleTrap").EnabledDirection);
		// The switch holds the player by a FixedJoint until DetachJoint clears it; within 0.4 s
		// the trap has turned to 180 degrees.
		Assert.Same(Obj("Alice").rigidbody, Get<FixedJoint>("SwitchBody").connectedBody);
		Obj("SwitchBody").SendMessage("DetachJoint");
		Assert.Null(Get<FixedJoint>("SwitchBody").connectedBody);
		Engine.Wait(0.4f);
		Assert.Equal(180f, Obj("ReversibleTrap").transform.localEulerAngles.y, 3);

		Obj("Alice").transform.position = new Vector3(-2, 1.5f, 0);
		Touch("Alice", "MovingBlock");
		// Starting from (-2, 1.5), after 31 frames the block is at height 1.5 and the player at 2.
		Engine.Frames(31);
		Assert.Equal(1.5f, Position("MovingBlock").y, 3);
		Assert.Equal(2f, Position("Alice").y, 3);
		Leave("Alice", "MovingBlock");

		float platformX = Position("UnslippablePlatform").x, aliceX = Position("Alice").x;
		Touch("Alice", "UnslippablePlatform");
		Engine.Frames(10);
		// Over ten frames the player moves with the platform, matching it to one decimal place,
		// while the platform itself moves.
		Assert.Equal(Position("UnslippablePlatform").x - platformX, Position("Alice").x - aliceX, 1);
		Assert.NotEqual(platformX, Position("UnslippablePlatform").x);

		float[] lance = Sample("Lance", 1.4f, p => p.y), mover = Sample("UnslippablePlatform", 3, p => p.x);
		float[] cloud = Sample("FloatingCloud", 2, p => p.y), bobbing = Sample("BobbingBlock", 1.4f, p => p.y);
		// Over the sampled frames the lance spans heights 0 to 0.5 and the mover x 3 to 4; the
		// cloud swings by about 0.2 and the bobbing block by about 0.08.
		Assert.Equal((0f, 0.5f), (lance.Min(), lance.Max()));
		Assert.Equal((3f, 4f), (mover.Min(), mover.Max()));
		Assert.InRange(cloud.Max() - cloud.Min(), 0.19f, 0.2f);
		Assert.InRange(bobbing.Max() - bobbing.Min(), 0.079f, 0.081f);
	}

	[Fact]
	public void ViewsFadeMirrorFollowScrollAndColour()
	{
		Engine.LoadScene("Stage3");
		Engine.Wait(0.5f);
		// 0.5 s into the stage the curtain is half faded; by 1.1 s it is inactive.
		Assert.Equal(0.5f, Get<Image>("Curtain").color.a, 2);
		Engine.Wait(0.6f);
		Assert.False(Active("Curtain"));

		Obj("Alice").transform.position = new Vector3(1.5f, 2, 0);
		Engine.Frame();
		// The shadow mirrors x: a player at x 1.5 puts it at -1.5, turned 180 degrees.
		Assert.Equal(new Vector3(-1.5f, 2, 0), Position("AliceShadow"));
		Assert.Equal(180f, Obj("AliceShadow").transform.localEulerAngles.y);
		Engine.Wait(3);
		Assert.InRange(Position("MainCamera").y, 2.5f, 3f);

		// The scroll offset is time × 0.1 wrapped into 0..1; at 12 s it would be 0.2.
		Assert.Equal(Mathf.Repeat(Time.time * 0.1f, 1), Field<Material[]>(Get<UVScroll>("Background"), "materials")[0].TextureOffsets["_MainTex"].x, 4);
		Material sprite = Get<SpriteRenderer>("SpriteColor").material;
		Assert.Equal(new Color(0.2f, 0, 0, 0), sprite.Colors["_AdditionalColor"]);
		Assert.Equal(Color.white, sprite.Colors["_Color"]);
		Assert.Equal(("Effect", 10), (Get<Renderer>("Particles").sortingLayerName, Get<Renderer>("Particles").sortingOrder));
	}

	[Fact]
	public void TheSoundManagerPlaysItsNamedEffects()
	{
		Engine.LoadScene("Title");
		SoundManager sounds = Get<SoundManager>("SoundManager");
		sounds.Play("al3_se_coinget");
		sounds.Play("no_such_sound");
		// An unknown name still prints a line, with (none) in place of the sound.
		Assert.Equal(new[] { "sound al3_se_coinget", "sound (none)" }, Engine.Output.Skip(Engine.Output.Count - 2));
	}

	/// <summary>
	/// Runs (int)(seconds × 60) + 2 frames and reads the coordinate after each one, so 2 s gives
	/// 122 values.
	/// </summary>
	static float[] Sample(string name, float seconds, System.Func<Vector3, float> axis)
	{
		return Enumerable.Range(0, (int)(seconds * 60) + 2).Select(i => { Engine.Frame(); return axis(Position(name)); }).ToArray();
	}
}
