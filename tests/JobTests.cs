/*
 * Drives the game's scripts on the engine library under stubs, scene by scene. Each test builds or
 * names a scene, loads it with Application.LoadLevel, advances frames with Engine.Step, then
 * asserts on positions, flags, fades and the clips that audio sources recorded. GameTest's
 * constructor clears the static state that would otherwise carry from one test to the next, and
 * the assembly attribute stops tests from running in parallel over that shared state. Helpers
 * build extra fixtures, write their private fields through Scenes.Set and read them back through
 * Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game's scripts on the engine stand-in in the start's scenes; each test loads its own.</summary>
public abstract class GameTest
{
	/// <summary>
	/// Scenes.Register comes first so the named scenes exist. xUnit builds a new instance for each
	/// test, but static fields, prefs and input persist, so the rest undoes whatever an earlier
	/// test changed.
	/// </summary>
	protected GameTest()
	{
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		LevelKnower.isContinue = false;
		MainMenu.didFinish = false;
		WorldController.canRestart = true;
		Input.SetAxis("Horizontal", 0);
		Engine.Quit = false;
	}

	protected static PlayerAction Hero => Scenes.Hero;

	/// <summary>Level "1" with the extra objects, after its first frame.</summary>
	protected static void Level(Action extra = null)
	{
		// extra runs inside the scene build, after level 1's objects exist. Added fixtures and
		// changes, such as the tilted box, are therefore in place before the single Step that
		// gives the level its first frame. The scene is named test, which is why Job21 expects
		// test to stay loaded until the return to Main.
		Engine.Scenes["test"] = () => { Engine.Scenes["1"](); extra?.Invoke(); };
		Application.LoadLevel("test");
		Engine.Step();
	}

	protected static void Press(KeyCode key, int frames = 1)
	{
		Input.Press(key);
		Engine.Step(frames);
	}

	protected static void Put(Component thing, float x, float y, int frames = 1)
	{
		// Steps after teleporting so trigger enters at the new spot fire. A trigger message is
		// sent only when a pair starts to overlap, so moving away and back, as Job06 does, makes
		// the return a fresh enter.
		thing.transform.position = new Vector3(x, y);
		Engine.Step(frames);
	}

	protected static T Get<T>(object target, string field)
	{
		// Reaches private fields too. With a wrong name, GetField returns null and the call throws
		// NullReferenceException.
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		// Allows a distance of 0.01, far looser than the 1e-5 that Vector3 == uses, for tweened
		// values that only approach their target. Vector2 arguments convert with z 0.
		Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");
	}

	protected static List<string> Played(AudioSource source) => source.played.Select(c => c.name).ToList();

	/// <summary>
	/// The shared source that the summon, error, door and move clips are checked on.
	/// </summary>
	protected static AudioSource SoundSource => Sound.source;

	protected static SummonScript Summon()
	{
		// The single step before the press matches Job18. The 15 frames after LeftShift are more
		// than the 14 after which Job18 finds the spirit at its final spot.
		var summon = Hero.GetComponent<SummonScript>();
		summon.enabled = true;
		Engine.Step();
		Press(KeyCode.LeftShift, 15);
		return summon;
	}

	protected static Switch Lever(float x, Transform door, Vector3 newPos)
	{
		// A 0.5 by 0.5 trigger at height 0.8 on the Grabbable layer. Its child Handle is the
		// switchObject whose z angle the tests read, and with completeTime 1, Job12 sees the door
		// halfway at y 1.5.
		var lever = Scenes.Trigger("Lever", new Vector3(x, 0.8f), new Vector2(0.5f, 0.5f), null).gameObject;
		lever.layer = Scenes.Grabbable;
		var handle = lever.AddComponent<Switch>();
		Scenes.Set(handle, "leverClip", Scenes.Clip("lever"), "Door", door, "newPos", newPos, "completeTime", 1f, "switchObject", Scenes.Make("Handle", lever.transform));
		return handle;
	}

	protected static Shooter Shooter(float shootDelay)
	{
		// The arrow prefab starts inactive, and the shooter at (-5, 1) throws it right with (500,
		// 0), towards a hero at the origin.
		var arrow = Scenes.Trigger("Arrow", Vector3.zero, new Vector2(0.5f, 0.1f), null).gameObject;
		arrow.SetActive(false);
		arrow.AddComponent<Arrow>();
		var shooter = Scenes.Make("Shooter").AddComponent<Shooter>();
		shooter.transform.position = new Vector3(-5, 1);
		shooter.gameObject.AddComponent<AudioSource>();
		Scenes.Set(shooter, "shootClip", Scenes.Clip("shot"), "shootDelay", shootDelay, "shootVector", new Vector2(500, 0), "throwObjectPrefab", arrow);
		return shooter;
	}

	protected static ElevatorScript Elevator()
	{
		// A 1 by 2 trigger centred at (20, 1), so a hero put at (20, 0) stands inside it.
		var elevator = Scenes.Trigger("Elevator", new Vector3(20, 1), new Vector2(1, 2), null).gameObject;
		elevator.AddComponent<Animation>();
		var script = elevator.AddComponent<ElevatorScript>();
		var move = Scenes.Clip("move");
		move.length = 1;
		Scenes.Set(script, "elevatorDoor", Scenes.Clip("door"), "elevatorMove", move);
		return script;
	}

	protected static MovingPlatform Platform(MovingPlatform.PlatformMoveType type, float delay)
	{
		// A solid 2 by 0.5 platform centred at (20, 2), so its top is at y 2.25, where Job15
		// stands the hero. The waypoint children sit at x 20 and 24.
		var platform = Scenes.Solid("Platform", new Vector3(20, 2), new Vector2(2, 0.5f), null).gameObject.AddComponent<MovingPlatform>();
		platform.tag = "Platform";
		platform.gameObject.layer = Scenes.Ground;
		platform.platformMoveType = type;
		var points = new List<Transform> { Scenes.Make("A", platform.transform).transform, Scenes.Make("B", platform.transform).transform };
		points[0].position = new Vector3(20, 2);
		points[1].position = new Vector3(24, 2);
		Scenes.Set(platform, "wayPoints", points, "speed", 2f, "delay", delay);
		return platform;
	}
}

public class JobTests : GameTest
{
	/// <summary>
	/// The background's blue reaches exactly 1 and falls back below 0.01 within 320 frames. Then
	/// the logo hides, the credits fade from clear to opaque, and Main loads.
	/// </summary>
	[Fact]
	public void Job01_Splash()
	{
		Application.LoadLevel("Logo");
		Engine.Step();
		Assert.True(Scenes.LogoImage.color.b < 0.05f && !Scenes.Credits.gameObject.activeSelf);
		float brightest = 0;
		for (int frame = 0; frame < 320; frame++, Engine.Step())
			brightest = Math.Max(brightest, Camera.main.backgroundColor.b);
		Assert.Equal(1, brightest);
		Assert.True(Camera.main.backgroundColor.b < 0.01f);
		Engine.Step(100);
		Assert.False(Scenes.LogoImage.gameObject.activeSelf);
		Assert.True(Scenes.Credits.gameObject.activeSelf);
		Engine.Step(100);
		Assert.True(Scenes.Credits.color.a <= 0);
		Engine.Step(300);
		Assert.True(Scenes.Credits.color.a >= 1);
		Engine.Step(100);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	/// <summary>
	/// Saved level 2 enables Continue, which level 1 or no save does not (see RuleTests). The cover
	/// is opaque at frame 25 and inactive by frame 135.
	/// </summary>
	[Fact]
	public void Job02_Menu()
	{
		PlayerPrefs.SetInt("Level", 2);
		Application.LoadLevel("Main");
		Engine.Step(25);
		Assert.Equal(1, Scenes.Cover.color.a);
		Assert.True(Scenes.Continue.interactable);
		Engine.Step(110);
		Assert.False(Scenes.Cover.gameObject.activeSelf);
	}

	/// <summary>
	/// After Play(true) the cover is active but still clear. Once level 1 loads, saved level 2 puts
	/// the hero at the checkpoint (4, 0).
	/// </summary>
	[Fact]
	public void Job03_PlayAndContinue()
	{
		PlayerPrefs.SetInt("Level", 2);
		Application.LoadLevel("Main");
		Engine.Step(150);
		Scenes.Menu.Play(true);
		Engine.Step(35);
		Assert.True(Scenes.Cover.gameObject.activeSelf && Scenes.Cover.color.a <= 0);
		Engine.Step(110);
		Assert.Equal("1", Application.loadedLevelName);
		Engine.Step();
		Assert.Equal(new Vector3(4, 0), Hero.transform.position);
	}

	[Fact]
	public void Job04_Exit()
	{
		Application.LoadLevel("Main");
		Engine.Step();
		Scenes.Menu.Exit();
		Assert.True(Engine.Quit);
	}

	/// <summary>
	/// Counting Level's step as frame 1, the fade stays opaque through frame 25 and is clear by
	/// frame 76.
	/// </summary>
	[Fact]
	public void Job05_LevelStart()
	{
		PlayerPrefs.SetInt("Level", 2);
		LevelKnower.isContinue = true;
		Level();
		Assert.Equal(1, Scenes.Fade.color.a);
		Assert.Equal(new Vector3(4, 0), Hero.transform.position);
		Assert.True(Hero.GetComponent<SummonScript>().enabled);
		Engine.Step(24);
		Assert.Equal(1, Scenes.Fade.color.a);
		Engine.Step(51);
		Assert.True(Scenes.Fade.color.a <= 0);
	}

	/// <summary>
	/// Staying at x 4 saves level 2, sets the camera's lower clamp to (2, 0) and records the area.
	/// After clearing the area and re-entering, it stays null, so the check point acts once.
	/// </summary>
	[Fact]
	public void Job06_CheckPoint()
	{
		Level();
		var checkPoint = UnityEngine.Object.FindObjectOfType<CheckPoint>();
		Put(Hero, 4, 0, 101);
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.Equal(new Vector2(2, 0), Get<Vector2>(UnityEngine.Object.FindObjectOfType<Camera2DFollow>(), "minXYClamp"));
		Assert.Same(Get<Transform>(checkPoint, "area"), Hero.areaPlayerIN);
		Hero.areaPlayerIN = null;
		Put(Hero, 0, 0);
		Put(Hero, 4, 0);
		Assert.Null(Hero.areaPlayerIN);
	}

	/// <summary>
	/// Dying at x 7 makes R possible. The reset returns the hero to (4, 0) and restores the hidden
	/// box, active at (9.5, 0.5) with the 30 degree tilt that extra gave it, while the spirit is
	/// dropped.
	/// </summary>
	[Fact]
	public void Job07_WorldReset()
	{
		Level(() =>
		{
			Scenes.Trigger("Hider", new Vector3(20, 0.5f), Vector2.one, null).gameObject.AddComponent<BoxHider>();
			UnityEngine.Object.FindObjectOfType<BoxScript>().transform.eulerAngles = new Vector3(0, 0, 30);
		});
		var box = UnityEngine.Object.FindObjectOfType<BoxScript>();
		Put(Hero, 4, 0);
		var spirit = Summon().theSpirit;
		Put(box, 20, 0.5f);
		Assert.False(box.gameObject.activeSelf);
		Put(Hero, 7, 0);
		Assert.Equal(PlayerAction.PlayerStatus.Dead, Hero.playerStatus);
		Press(KeyCode.R, 51);
		Assert.Equal(PlayerAction.PlayerStatus.Normal, Hero.playerStatus);
		Assert.Equal(new Vector3(4, 0), Hero.transform.position);
		Assert.True(box.gameObject.activeSelf);
		Assert.Equal(new Vector3(9.5f, 0.5f), box.transform.position);
		Assert.Equal(30, box.transform.eulerAngles.z, 3);
		Assert.False(spirit.activeSelf);
		Engine.Step(100);
		Assert.True(Scenes.Fade.color.a <= 0 && WorldController.canRestart);
	}

	/// <summary>
	/// Full left input moves the hero to about x -3 in 50 frames and flips it. Consecutive footstep
	/// clips always differ.
	/// </summary>
	[Fact]
	public void Job08_Walk()
	{
		Level();
		Input.SetAxis("Horizontal", -1);
		Engine.Step(50);
		Assert.Equal(-3, Hero.transform.position.x, 1);
		Assert.True(Hero.transform.localScale.x < 0);
		Assert.Equal(1, Hero.GetComponent<Animator>().GetFloat("Speed"));
		var steps = Played(Hero.audio);
		Assert.True(steps.Count >= 2);
		Assert.All(steps.Zip(steps.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
	}

	/// <summary>
	/// A second Space press over the landing adds no second jump sound, and the hero ends at y 0 in
	/// Normal state.
	/// </summary>
	[Fact]
	public void Job09_Jump()
	{
		Level();
		Press(KeyCode.Space, 15);
		Assert.Equal(new[] { "jump" }, Played(Hero.audio));
		float height = Hero.transform.position.y;
		Assert.True(height > 0.5f);
		Press(KeyCode.Space, 60);
		Assert.Single(Hero.audio.played);
		Assert.Equal(0, Hero.transform.position.y, 3);
		Assert.Equal(PlayerAction.PlayerStatus.Normal, Hero.playerStatus);
	}

	/// <summary>
	/// A dead hero ignores the horizontal axis.
	/// </summary>
	[Fact]
	public void Job10_FallDeath()
	{
		Level();
		Put(Hero, 0, 15, 100);
		Assert.Equal(PlayerAction.PlayerStatus.Dead, Hero.playerStatus);
		Assert.True(Hero.GetComponent<Animator>().GetBool("Dead"));
		Assert.True(Get<GameObject>(Hero, "deadR").activeSelf);
		Input.SetAxis("Horizontal", 1);
		Engine.Step(10);
		Assert.Equal(0, Hero.transform.position.x);
	}

	/// <summary>
	/// The hero grabs from x 8.65, 0.85 left of the box at 9.5, and that gap holds while walking:
	/// box 10.4, hero 9.55. A jump press while grabbing keeps the hero on the ground.
	/// </summary>
	[Fact]
	public void Job11_Grab()
	{
		Level();
		var box = UnityEngine.Object.FindObjectOfType<BoxScript>();
		Put(Hero, 8.65f, 0);
		Press(KeyCode.E);
		Assert.True(Hero.grab && Hero.GetComponent<Animator>().GetBool("Grab"));
		Input.SetAxis("Horizontal", 1);
		Engine.Step(25);
		Assert.Equal(10.4f, box.transform.position.x, 1);
		Assert.Equal(9.55f, Hero.transform.position.x, 1);
		Press(KeyCode.Space, 5);
		Assert.Equal(0, Hero.transform.position.y, 3);
		Press(KeyCode.E);
		Assert.False(Hero.grab);
	}

	/// <summary>
	/// The lever at x 0.6 is in reach of the hero at the origin. The door rises through 1.5 to 3,
	/// and E again brings it back. The quiet lever has no clip and still works through Pressed.
	/// </summary>
	[Fact]
	public void Job12_LeverAndDoor()
	{
		Transform door = null, quietDoor = null;
		Switch lever = null, quiet = null;
		Level(() =>
		{
			door = Scenes.Make("Door").transform;
			door.position = new Vector3(2, 0);
			lever = Lever(0.6f, door, new Vector3(2, 3));
			quietDoor = Scenes.Make("QuietDoor").transform;
			quiet = Lever(20, quietDoor, new Vector3(0, 3));
			Scenes.Set(quiet, "leverClip", null);
		});
		Engine.Step(10);
		Press(KeyCode.E, 9);
		Assert.Equal(-40, Get<GameObject>(lever, "switchObject").transform.eulerAngles.z, 3);
		Engine.Step(25);
		Assert.Equal(1.5f, door.position.y, 1);
		Engine.Step(25);
		Assert.Equal(new Vector3(2, 3), door.position);
		Press(KeyCode.E, 60);
		Assert.Equal(new Vector3(2, 0), door.position);
		quiet.Pressed();
		Engine.Step(60);
		Assert.Equal(new Vector3(0, 3), quietDoor.position);
	}

	/// <summary>
	/// BoxHider at x 20 removes the spirit and clears theSpirit, parks the box inactive at (100,
	/// 100), and kills the hero. A spot at x 7 also kills.
	/// </summary>
	[Fact]
	public void Job13_DeadlyPlaces()
	{
		Level(() => Scenes.Trigger("Hider", new Vector3(20, 0.5f), Vector2.one, null).gameObject.AddComponent<BoxHider>());
		var spirit = Summon().theSpirit;
		Put(spirit.transform, 20, 0);
		Assert.False(spirit.activeSelf);
		Assert.Null(Hero.GetComponent<SummonScript>().theSpirit);
		var box = UnityEngine.Object.FindObjectOfType<BoxScript>();
		Put(box, 20, 0.5f);
		Assert.Equal(new Vector3(100, 100), box.transform.position);
		Assert.False(box.gameObject.activeSelf);
		Put(Hero, 20, 0);
		Assert.Equal(PlayerAction.PlayerStatus.Dead, Hero.playerStatus);
		Hero.playerStatus = PlayerAction.PlayerStatus.Normal;
		Put(Hero, 7, 0);
		Assert.Equal(PlayerAction.PlayerStatus.Dead, Hero.playerStatus);
	}

	/// <summary>
	/// The first shot comes after 26 frames and has killed the hero 25 frames later. The arrow is
	/// then parked at (100, 100), and a second shot follows within 50 frames.
	/// </summary>
	[Fact]
	public void Job14_ShooterAndArrow()
	{
		Shooter shooter = null;
		Level(() =>
		{
			shooter = Shooter(0.5f);
			Scenes.Solid("Ground", new Vector3(5, 1), new Vector2(0.5f, 2), null);
		});
		var arrow = Get<GameObject>(shooter, "throwObject");
		Engine.Step(26);
		Assert.Single(shooter.audio.played);
		Assert.True(arrow.activeSelf);
		Engine.Step(25);
		Assert.Equal(PlayerAction.PlayerStatus.Dead, Hero.playerStatus);
		Engine.Step(30);
		Assert.False(arrow.activeSelf);
		Assert.Equal(new Vector3(100, 100), arrow.transform.position);
		Engine.Step(50);
		Assert.Equal(2, shooter.audio.played.Count);
	}

	/// <summary>
	/// Riders keep their offsets: as the platform goes from 20 to 22, the hero goes from 19.5 to
	/// 21.5 and the box from 20.5 to 22.5. By frame 252 the platform and hero are back.
	/// </summary>
	[Fact]
	public void Job15_MovingPlatform()
	{
		MovingPlatform platform = null;
		Level(() => platform = Platform(MovingPlatform.PlatformMoveType.Move, 0.5f));
		var box = UnityEngine.Object.FindObjectOfType<BoxScript>();
		box.transform.position = new Vector3(20.5f, 2.75f);
		Put(Hero, 19.5f, 2.25f, 25);
		Assert.Equal(20, platform.transform.position.x, 3);
		Engine.Step(50);
		Assert.Equal(22, platform.transform.position.x, 1);
		Assert.Equal(21.5f, Hero.transform.position.x, 1);
		Assert.Equal(22.5f, box.transform.position.x, 1);
		Engine.Step(177);
		Assert.Equal(20, platform.transform.position.x, 1);
		Assert.Equal(19.5f, Hero.transform.position.x, 1);
	}

	/// <summary>
	/// Entering plays the door clip, then the move clip 25 frames later, and the ride ends at y
	/// 19.9. Re-entering at the top plays nothing more.
	/// </summary>
	[Fact]
	public void Job16_Elevator()
	{
		ElevatorScript elevator = null;
		Level(() => elevator = Elevator());
		Put(Hero, 20, 0);
		Assert.True(elevator.animation.IsPlaying("Close"));
		Assert.Equal(new[] { "door" }, Played(SoundSource));
		Engine.Step(25);
		Assert.Equal(new[] { "door", "move" }, Played(SoundSource));
		Engine.Step(50);
		Assert.Equal(19.9f, elevator.transform.position.y, 3);
		Put(Hero, 0, 0);
		Put(Hero, 20, 19.9f);
		Assert.Equal(2, SoundSource.played.Count);
	}

	/// <summary>
	/// The instruction shows on the first visit only and hides after 375 frames.
	/// </summary>
	[Fact]
	public void Job17_PowerGiver()
	{
		Level();
		var giver = UnityEngine.Object.FindObjectOfType<PowerGiverScript>();
		var instruction = Get<GameObject>(giver, "instruction");
		Put(Hero, 1.5f, 0);
		Assert.True(Hero.GetComponent<SummonScript>().enabled);
		Assert.False(Get<GameObject>(giver, "power").activeSelf);
		Assert.True(instruction.activeSelf);
		Engine.Step(375);
		Assert.False(instruction.activeSelf);
		Put(Hero, 0, 0);
		Put(Hero, 1.5f, 0);
		Assert.False(instruction.activeSelf);
	}

	/// <summary>
	/// The spirit faces left and, 14 frames after the press, stands at (1.7, 0) on layer 10 as a
	/// solid. F swaps it with the hero at 0.
	/// </summary>
	[Fact]
	public void Job18_SummonAndSwap()
	{
		Level();
		var summon = Hero.GetComponent<SummonScript>();
		summon.enabled = true;
		Engine.Step();
		Press(KeyCode.LeftShift);
		var spirit = summon.theSpirit;
		Assert.Equal(new[] { "summon" }, Played(SoundSource));
		Assert.True(spirit.activeSelf && spirit.transform.localScale.x < 0);
		Engine.Step(13);
		Assert.Equal(new Vector3(1.7f, 0), spirit.transform.position);
		Assert.Equal(10, spirit.layer);
		Assert.False(spirit.GetComponent<Collider2D>().isTrigger);
		Press(KeyCode.F);
		Assert.Equal(1.7f, Hero.transform.position.x, 3);
		Assert.Equal(0, spirit.transform.position.x, 3);
	}

	/// <summary>
	/// The nuller spans x -5.2 to -4.8. A hero at -4.9 grabbing a spirit at -4.2 loses both the
	/// grab and the spirit, and a spirit put inside it is removed as well.
	/// </summary>
	[Fact]
	public void Job19_SpiritNuller()
	{
		Level(() => Scenes.Trigger("Nuller", new Vector3(-5, 1), new Vector2(0.4f, 2), null).gameObject.AddComponent<SpiritNullerScript>());
		Put(Hero, -5, 0);
		Put(Hero, 0, 0);
		var summon = Summon();
		var spirit = summon.theSpirit;
		Put(Hero, 1.05f, 0);
		Press(KeyCode.E);
		Assert.Same(spirit.transform, Hero.wantToGrabObject);
		spirit.transform.position = new Vector3(-4.2f, 0);
		Put(Hero, -4.9f, 0);
		Assert.Null(Hero.wantToGrabObject);
		Assert.Null(summon.theSpirit);
		Assert.False(spirit.activeSelf);
		Put(Hero, 0, 0);
		spirit = Summon().theSpirit;
		Put(spirit.transform, -5, 0);
		Assert.False(spirit.activeSelf);
	}

	/// <summary>
	/// Look-ahead is (3, 0) after moving right and (-3, 0) after moving left. A max clamp of x 1
	/// holds the camera at 1 even with the hero at 20. With a wider clamp and the box as target,
	/// the camera settles on x 9.5.
	/// </summary>
	[Fact]
	public void Job20_CameraFollow()
	{
		Level();
		var follow = UnityEngine.Object.FindObjectOfType<Camera2DFollow>();
		Assert.False(follow.transform.Cast<Transform>().Single().gameObject.activeSelf);
		Put(Hero, 1, 0);
		Assert.Equal(new Vector3(3, 0), Get<Vector3>(follow, "lookAheadPos"));
		Assert.InRange(follow.transform.position.x, 0.001f, 1);
		Put(Hero, 0, 0);
		Assert.Equal(new Vector3(-3, 0), Get<Vector3>(follow, "lookAheadPos"));
		follow.Follow(true, Vector2.zero, new Vector2(1, 3));
		Put(Hero, 20, 0, 101);
		Assert.Equal(1, follow.transform.position.x, 3);
		follow.Follow(true, Vector2.zero, new Vector2(30, 3));
		follow.Follow(UnityEngine.Object.FindObjectOfType<BoxScript>().transform, true);
		Engine.Step(500);
		Assert.Equal(9.5f, follow.transform.position.x, 1);
	}

	/// <summary>
	/// Reaching x 12 sets didFinish. The test scene stays loaded for 45 frames, and within 10 more
	/// the fade is opaque and Main has loaded.
	/// </summary>
	[Fact]
	public void Job21_LevelEnd()
	{
		Level();
		Engine.Step(80);
		Put(Hero, 12, 0);
		Assert.True(MainMenu.didFinish);
		Engine.Step(45);
		Assert.Equal("test", Application.loadedLevelName);
		Engine.Step(10);
		Assert.True(Scenes.Fade.color.a >= 1);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	/// <summary>
	/// With didFinish set, Main shows the ending: Continue and Play are off, the hero's control and
	/// summoning turn off with Speed back to 0, the clamp becomes (3, 0.9), and Play returns before
	/// the cover leaves.
	/// </summary>
	[Fact]
	public void Job22_Ending()
	{
		PlayerPrefs.SetInt("Level", 2);
		MainMenu.didFinish = true;
		Application.LoadLevel("Main");
		Engine.Step(150);
		Assert.False(Scenes.Continue.interactable || Scenes.Play.gameObject.activeInHierarchy);
		Assert.True(Hero.gameObject.activeInHierarchy && Scenes.Menu.GetComponent<Camera2DFollow>().shouldFollowNow);
		Input.SetAxis("Horizontal", 1);
		Engine.Step(50);
		Assert.False(Hero.enabled || Hero.GetComponent<SummonScript>().enabled);
		Assert.Equal(0, Hero.GetComponent<Animator>().GetFloat("Speed"));
		Engine.Step(100);
		Assert.Equal(new Vector2(3, 0.9f), Get<Vector2>(Scenes.Menu.GetComponent<Camera2DFollow>(), "minXYClamp"));
		Engine.Step(250);
		Assert.True(Scenes.Play.gameObject.activeInHierarchy && Scenes.Cover.color.a >= 1);
		Engine.Step(200);
		Assert.False(Scenes.Cover.gameObject.activeSelf);
	}

	/// <summary>
	/// Each tween has finished 50 frames after the previous one: move to (200, 100) and turn green,
	/// move to (200, -100), turn to 90, scale to 2, turn back to 0.
	/// </summary>
	[Fact]
	public void Job23_UIExample()
	{
		RectTransform button = null;
		UIExampleCS example = null;
		Engine.Scenes["test"] = () =>
		{
			button = (RectTransform)new GameObject("Button", typeof(RectTransform), typeof(Image)).transform;
			example = Scenes.Make("UI").AddComponent<UIExampleCS>();
			example.button = button;
		};
		Application.LoadLevel("test");
		Engine.Step(51);
		Near(new Vector2(200, 100), button.anchoredPosition);
		Assert.Equal(Color.green, button.GetComponent<Image>().color);
		Assert.Equal(new Vector3(0, 1), example.transform.position);
		Engine.Step(50);
		Assert.Equal(new Vector2(200, -100), button.anchoredPosition);
		Engine.Step(50);
		Assert.Equal(90, button.eulerAngles.z, 3);
		Engine.Step(50);
		Assert.Equal(new Vector3(2, 2, 2), button.localScale);
		Engine.Step(50);
		Assert.Equal(0, button.eulerAngles.z, 3);
	}
}
