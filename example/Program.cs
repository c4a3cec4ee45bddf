// The start: the engine's part and no more. It loads "Logo" and reads one command a line, then
// prints a line of what the scene shows. It ends at exit or at the end of input.
using System;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Application.LoadLevel("Logo");
string line;
while (!Engine.Quit && (line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	int frames = words.Length > 1 ? int.Parse(words[1]) : 1;
	switch (words[0])
	{
		case "wait": Engine.Step(frames); break;
		case "left": Walk(-1, frames); break;
		case "right": Walk(1, frames); break;
		case "jump": Key(KeyCode.Space); break;
		case "grab": Key(KeyCode.E); break;
		case "summon": Key(KeyCode.LeftShift); break;
		case "swap": Key(KeyCode.F); break;
		case "reset": Key(KeyCode.R); break;
		case "play": Click(Scenes.Play, () => Scenes.Menu.Play(false)); break;
		case "continue": Click(Scenes.Continue, () => Scenes.Menu.Play(true)); break;
		case "exit": Click(Scenes.Exit, () => Scenes.Menu.Exit()); break;
		default:
			Console.WriteLine("commands: wait N, left N, right N, jump, grab, summon, swap, reset, play, continue, exit");
			continue;
	}
	Console.WriteLine(Scenes.Show());
}

static void Walk(float axis, int frames)
{
	Input.SetAxis("Horizontal", axis);
	Engine.Step(frames);
	Input.SetAxis("Horizontal", 0);
}

static void Key(KeyCode key)
{
	Input.Press(key);
	Engine.Step();
}

// A button is clicked only when it is shown and interactable, by calling the menu method that the
// scene wires to it.
static void Click(Button button, Action click)
{
	if (button && button.gameObject.activeInHierarchy && button.interactable)
	{
		click();
		Engine.Step();
	}
	else
		Console.WriteLine("that button is not available here");
}
