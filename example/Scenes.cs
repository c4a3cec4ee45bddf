// The start's scenes: what the engine would build from the game's scene files "Logo", "Main" and
// "1", holding just the objects and fields that those scenes' scripts use. Art is left out.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public const int Ground = 8, Grabbable = 10;
	public static Image LogoImage, Credits, Cover, Fade;
	public static Button Play, Continue, Exit;
	public static MainMenu Menu;
	public static PlayerAction Hero;
	public static List<AudioSource> Speakers = new List<AudioSource>();

	public static void Register()
	{
		Engine.Scenes["Logo"] = BuildLogo;
		Engine.Scenes["Main"] = BuildMain;
		Engine.Scenes["1"] = BuildLevel;
	}

	static void BuildLogo()
	{
		var logo = Make("Logo").AddComponent<Logo>();
		LogoImage = Make("TB_Logo").AddComponent<Image>();
		Credits = Make("Credits").AddComponent<Image>();
		Set(logo, "TB_Logo", LogoImage, "credits", Credits);
		MainCamera();
	}

	/// <summary>The menu on the camera; the finished area holds the ending's ground and hero, who walks into the story trigger.</summary>
	static void BuildMain()
	{
		var camera = MainCamera();
		var follow = camera.AddComponent<Camera2DFollow>();
		Menu = camera.AddComponent<MainMenu>();
		var gui = Make("PanelGUI");
		Play = Make("Play", gui.transform).AddComponent<Button>();
		Continue = Make("Continue", gui.transform).AddComponent<Button>();
		Exit = Make("Exit", gui.transform).AddComponent<Button>();
		Cover = Make("Cover").AddComponent<Image>();
		var mainArea = Make("MainArea");
		var finished = Make("FinishedArea");
		finished.SetActive(false);
		Solid("Ground", new Vector3(20, -0.5f), new Vector2(40, 1), finished.transform);
		Hero = BuildHero(Vector3.zero, finished.transform);
		var story = Trigger("StoryTrigger", new Vector3(3, 1), new Vector2(1, 2), null).gameObject.AddComponent<StoryLookScript>();
		Set(story, "mainScript", Menu, "cover", Cover);
		Set(follow, "target", Hero.transform);
		Set(Menu, "cover", Cover, "mainArea", mainArea.transform, "finishedArea", finished.transform, "cameraScript", follow,
			"panelGUI", gui, "buttonPlay", Play, "buttonContinue", Continue);
	}

	/// <summary>Ground from x -10 to 30 at y 0; a power giver at 1.5, the checkpoint of area 2 at 4
	/// with a box at 9.5 behind the spikes at 7 and the level end at 12.</summary>
	static void BuildLevel()
	{
		Solid("Ground", new Vector3(10, -0.5f), new Vector2(40, 1), null);
		Hero = BuildHero(Vector3.zero, null);
		var sound = Make("Sound");
		Speakers.Add(sound.AddComponent<AudioSource>());
		sound.AddComponent<Sound>();
		Fade = Make("Fade").AddComponent<Image>();
		Set(Make("WorldController").AddComponent<WorldController>(), "panel", Fade);
		var camera = MainCamera();
		Make("Panel", camera.transform);
		var follow = camera.AddComponent<Camera2DFollow>();
		Set(follow, "target", Hero.transform, "maxXYClamp", new Vector2(30, 3), "shouldFollowNow", true);

		var giver = Trigger("PowerGiver", new Vector3(1.5f, 1), new Vector2(0.5f, 2), null).gameObject.AddComponent<PowerGiverScript>();
		var instruction = Make("Instruction");
		instruction.SetActive(false);
		Set(giver, "instruction", instruction, "power", Make("Power", giver.transform));

		var area = Make("Area2");
		var box = Solid("Box", new Vector3(9.5f, 0.5f), Vector2.one, area.transform).gameObject;
		box.tag = "Box";
		box.layer = Grabbable;
		box.AddComponent<Rigidbody2D>();
		Set(box.AddComponent<BoxScript>(), "whatIsGround", (LayerMask)(1 << Ground));
		var checkPoint = Trigger("CheckPoint", new Vector3(4, 0), new Vector2(0.5f, 4), null).gameObject.AddComponent<CheckPoint>();
		checkPoint.areaNumber = 2;
		Set(checkPoint, "area", area.transform, "cameraClipPositionMin", new Vector2(2, 0), "cameraClipPositionMax", new Vector2(30, 3));
		Set(Make("LevelKnower").AddComponent<LevelKnower>(), "panel", Fade, "checkPoints", new List<CheckPoint> { checkPoint });

		Trigger("Spikes", new Vector3(7, 0.25f), new Vector2(1, 0.5f), null).gameObject.AddComponent<Spikes>();
		Set(Trigger("LevelEnd", new Vector3(12, 1), new Vector2(1, 2), null).gameObject.AddComponent<ChangeAreaScript>(), "panel", Fade);
	}

	/// <summary>The hero, his pivot at his feet, with his body and deadR children, summoning (off
	/// until given) one pooled spirit.</summary>
	public static PlayerAction BuildHero(Vector3 position, Transform parent)
	{
		var hero = Make("Hero", parent);
		hero.tag = "Player";
		hero.transform.position = position;
		hero.AddComponent<Rigidbody2D>();
		Body(hero, false);
		hero.AddComponent<Animator>();
		Speakers.Add(hero.AddComponent<AudioSource>());
		var body = Make("Body", hero.transform);
		body.transform.localPosition = new Vector3(0, 0.8f);
		var deadR = Make("DeadR", hero.transform);
		deadR.SetActive(false);
		var action = hero.AddComponent<PlayerAction>();
		LayerMask ground = 1 << Ground | 1 << Grabbable;
		Set(action, "speed", 3f, "groundedRadius", 0.2f, "whatIsGround", ground, "grabbablesLayerMask", (LayerMask)(1 << Grabbable),
			"body", body.transform, "deadR", deadR, "jumpClip", Clip("jump"), "footsteps", new List<AudioClip> { Clip("step1"), Clip("step2") });

		var spirit = Make("Spirit");
		spirit.SetActive(false);
		spirit.tag = "Spirit";
		spirit.AddComponent<Rigidbody2D>();
		Body(spirit, true);
		Set(spirit.AddComponent<SpiritScript>(), "whatIsGround", (LayerMask)(1 << Ground));
		var summon = hero.AddComponent<SummonScript>();
		summon.enabled = false;
		Set(summon, "summon", Clip("summon"), "errorSummon", Clip("error"), "swap", Clip("swap"), "body", body.transform,
			"spirits", new List<GameObject> { spirit }, "canSummonLayerMask", ground);
		return action;
	}

	/// <summary>One line of what the scene shows: scene, time, hero, saved Level, cover or panel, what was played.</summary>
	public static string Show()
	{
		var parts = new List<string> { Application.loadedLevelName, $"{Time.time:F2}s" };
		if (LogoImage)
			parts.Add($"logo={Shown(LogoImage, LogoImage.color.b)} credits={Shown(Credits, Credits.color.a)}");
		if (Hero && Hero.gameObject.activeInHierarchy)
			parts.Add($"hero={(Vector2)Hero.transform.position} {(Hero.enabled ? Hero.playerStatus.ToString() : "stopped")}");
		parts.Add($"level={PlayerPrefs.GetInt("Level")}");
		if (Cover)
			parts.Add($"cover={Shown(Cover, Cover.color.a)} menu={Shown(Play, 1)} continue={(Continue.interactable ? "on" : "off")}");
		if (Fade)
			parts.Add($"panel={Fade.color.a:F2}");
		Speakers.RemoveAll(s => !s);
		var played = Speakers.SelectMany(s => s.played).Select(c => c.name).ToList();
		Speakers.ForEach(s => s.played.Clear());
		if (played.Count > 0)
			parts.Add("played: " + string.Join(" ", played));
		return string.Join(" ", parts);
	}

	static string Shown(Behaviour part, float value) => part.gameObject.activeInHierarchy ? value.ToString("F2") : "hidden";

	public static AudioClip Clip(string name) => new AudioClip { name = name, length = 0.3f };

	public static GameObject Make(string name, Transform parent = null)
	{
		var made = new GameObject(name);
		made.transform.parent = parent;
		return made;
	}

	/// <summary>Sets fields by name, as the scene file does: name, value, name, value...</summary>
	public static void Set(object target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			Engine.Set(target, (string)fields[i], fields[i + 1]);
	}

	static GameObject MainCamera()
	{
		var camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	/// <summary>A collider 0.6 by 1.6 above the pivot.</summary>
	static void Body(GameObject owner, bool trigger)
	{
		var box = owner.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.6f, 1.6f);
		box.offset = new Vector2(0, 0.8f);
		box.isTrigger = trigger;
	}

	public static BoxCollider2D Solid(string name, Vector3 position, Vector2 size, Transform parent)
	{
		var made = Make(name, parent);
		made.transform.position = position;
		var box = made.AddComponent<BoxCollider2D>();
		box.size = size;
		if (name == "Ground")
		{
			made.tag = "Ground";
			made.layer = Ground;
		}
		return box;
	}

	public static BoxCollider2D Trigger(string name, Vector3 position, Vector2 size, Transform parent)
	{
		var box = Solid(name, position, size, parent);
		box.isTrigger = true;
		return box;
	}
}
