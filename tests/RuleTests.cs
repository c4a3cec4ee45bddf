/*
 * Pins down the edge rules behind the jobs. These cover saved levels at the menu, level start and
 * checkpoints, what a reset cancels, and how grabbing, summoning, linked levers, lerped platforms
 * and a missing UI button behave.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// No save and a saved level of 1 both leave Continue off.
	/// </summary>
	[Fact]
	public void Menu_ContinueOnlyFromLevelTwo()
	{
		Application.LoadLevel("Main");
		Engine.Step();
		Assert.False(Scenes.Continue.interactable);
		PlayerPrefs.SetInt("Level", 1);
		Application.LoadLevel("Main");
		Engine.Step();
		Assert.False(Scenes.Continue.interactable);
	}

	/// <summary>
	/// Saved level 3 marks the checkpoint but leaves the hero at the origin. The second load acts
	/// as a new game even though the test never clears isContinue.
	/// </summary>
	[Fact]
	public void LevelStart_ContinueMarksEarlierCheckpointsAndNewGameMovesNothing()
	{
		PlayerPrefs.SetInt("Level", 3);
		LevelKnower.isContinue = true;
		Level();
		Assert.True(UnityEngine.Object.FindObjectOfType<CheckPoint>().checkpointed);
		Assert.Equal(Vector3.zero, Hero.transform.position);
		Level();
		Assert.False(UnityEngine.Object.FindObjectOfType<CheckPoint>().checkpointed);
		Assert.False(Hero.GetComponent<SummonScript>().enabled);
	}

	/// <summary>
	/// A check point for area 2 leaves a saved 5 untouched.
	/// </summary>
	[Fact]
	public void CheckPoint_LowerAreaNeverLowersSavedLevel()
	{
		PlayerPrefs.SetInt("Level", 5);
		Level();
		Put(Hero, 4, 0);
		Assert.Equal(5, PlayerPrefs.GetInt("Level"));
	}

	/// <summary>
	/// The second R comes during the first reset's fade, so OnGameReset fires only once.
	/// </summary>
	[Fact]
	public void WorldReset_RDuringTheFadeDoesNothing()
	{
		int resets = 0;
		WorldController.Reset count = () => resets++;
		WorldController.OnGameReset += count;
		Level();
		Engine.Step(80);
		Press(KeyCode.R, 10);
		Press(KeyCode.R, 200);
		WorldController.OnGameReset -= count;
		Assert.Equal(1, resets);
	}

	/// <summary>
	/// With delay 0.2, R brings a second shot within 20 frames and turns the platform back towards
	/// x 20.
	/// </summary>
	[Fact]
	public void WorldReset_RestartsShooterAndSendsPlatformBack()
	{
		Shooter shooter = null;
		MovingPlatform platform = null;
		Level(() =>
		{
			shooter = Shooter(0.2f);
			platform = Platform(MovingPlatform.PlatformMoveType.Move, 0);
		});
		Engine.Step(12);
		Assert.Single(shooter.audio.played);
		Press(KeyCode.R);
		float x = platform.transform.position.x;
		Engine.Step(20);
		Assert.Equal(2, shooter.audio.played.Count);
		Assert.True(platform.transform.position.x < x);
	}

	/// <summary>
	/// R during the ride freezes the elevator between 1.5 and 19, plays Open and stops the sound.
	/// </summary>
	[Fact]
	public void WorldReset_CancelsTheElevatorRideAndOpensIt()
	{
		ElevatorScript elevator = null;
		Level(() => elevator = Elevator());
		Engine.Step(80);
		Put(Hero, 20, 0);
		Press(KeyCode.R, 55);
		float y = elevator.transform.position.y;
		Engine.Step(50);
		Assert.InRange(elevator.transform.position.y, 1.5f, 19);
		Assert.Equal(y, elevator.transform.position.y);
		Assert.True(elevator.animation.IsPlaying("Open"));
		Assert.False(SoundSource.isPlaying);
	}

	/// <summary>
	/// F is ignored while grabbing, and moving the spirit to x 4 ends the grab.
	/// </summary>
	[Fact]
	public void Grab_DriftingAwayLetsGoAndNoSwapWhileGrabbing()
	{
		Level();
		var spirit = Summon().theSpirit;
		Put(Hero, 1.05f, 0);
		Press(KeyCode.E);
		Press(KeyCode.F);
		Assert.Equal(1.05f, Hero.transform.position.x, 3);
		Put(spirit.transform, 4, 0);
		Assert.False(Hero.grab || Hero.GetComponent<Animator>().GetBool("Grab"));
		Assert.Null(Hero.wantToGrabObject);
	}

	/// <summary>
	/// The spirit would appear 1.7 ahead, at x 9.7, beside the box at 9.5, so only the error clip
	/// plays.
	/// </summary>
	[Fact]
	public void Summon_BlockedSpotGivesErrorAndNoSpirit()
	{
		Level();
		var summon = Hero.GetComponent<SummonScript>();
		summon.enabled = true;
		Put(Hero, 8, 0);
		Press(KeyCode.LeftShift);
		Assert.Equal(new[] { "error" }, Played(SoundSource));
		Assert.Null(summon.theSpirit);
	}

	/// <summary>
	/// Pressing a makes b's door go back, and a's timer of 2 closes its own door again. When b's
	/// door is hidden, b's handle reads 40. After three presses of a, door A ends up open.
	/// </summary>
	[Fact]
	public void Lever_LinkedTimedAndHiddenDoorGoBackLeft()
	{
		Transform doorA = null, doorB = null;
		Switch a = null, b = null;
		Level(() =>
		{
			doorA = Scenes.Make("DoorA").transform;
			doorB = Scenes.Make("DoorB").transform;
			a = Lever(20, doorA, new Vector3(0, 3));
			b = Lever(22, doorB, new Vector3(0, 3));
			Scenes.Set(a, "otherSwitch", b, "hasTimer", true, "timer", 2f);
		});
		Engine.Step(10);
		b.Pressed();
		Engine.Step(60);
		a.Pressed();
		Engine.Step(65);
		Assert.Equal(new Vector3(0, 3), doorA.position);
		Assert.Equal(Vector3.zero, doorB.position);
		Engine.Step(110);
		Assert.Equal(Vector3.zero, doorA.position);
		b.Pressed();
		Engine.Step(60);
		doorB.gameObject.SetActive(false);
		Engine.Step(10);
		Assert.Equal(40, Get<GameObject>(b, "switchObject").transform.eulerAngles.z, 3);
		a.Pressed();
		Engine.Step(30);
		a.Pressed();
		Engine.Step(30);
		a.Pressed();
		Engine.Step(60);
		Assert.Equal(new Vector3(0, 3), doorA.position);
	}

	/// <summary>
	/// The later per-frame move is under half the early one but still positive.
	/// </summary>
	[Fact]
	public void Platform_LerpSlowsDown()
	{
		MovingPlatform platform = null;
		Level(() => platform = Platform(MovingPlatform.PlatformMoveType.Lerp, 0));
		Engine.Step(5);
		float x = platform.transform.position.x;
		Engine.Step();
		float early = platform.transform.position.x - x;
		Engine.Step(40);
		x = platform.transform.position.x;
		Engine.Step();
		Assert.InRange(platform.transform.position.x - x, 0.001f, early / 2);
	}

	[Fact]
	public void UIExample_WithoutButtonLogsErrorAndTweensNothing()
	{
		// Console.Error is restored before asserting, so a failure here cannot leave it captured
		// for later tests.
		var errors = new StringWriter();
		TextWriter console = Console.Error;
		Console.SetError(errors);
		UIExampleCS example = null;
		Engine.Scenes["test"] = () => example = Scenes.Make("UI").AddComponent<UIExampleCS>();
		Application.LoadLevel("test");
		Engine.Step(60);
		Console.SetError(console);
		Assert.Contains("Button not assigned", errors.ToString());
		Assert.Equal(Vector3.zero, example.transform.position);
	}
}
