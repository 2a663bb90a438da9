// The start: plays the engine's part for the game's scripts on the Unity stand-in in stubs/. It loads
// BeginScene, reads one command a line and hands the player's clicks and keys to the scripts, runs the frame
// loop, and prints the scene with the texts on screen after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static int Main (string[] args) {
		Console.Write(Start(args.Length > 0 ? args[0] : "PlayerPrefs.txt"));
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Console.Write(Command(line));
		}
		return 0;
	}

	public static string Start (string prefs) {
		PlayerPrefs.Open(prefs);
		Engine.quit = false;
		Scenes.Register();
		Engine.Load("BeginScene");
		Engine.Frame();
		return Show();
	}

	// click NAME [K], down NAME, up NAME, key KEY, hold KEY, release KEY, wait SECONDS, prefs.
	public static string Command (string line) {
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return string.Empty;
		}
		KeyCode key;
		switch (w[0]) {
		case "click":
		case "down":
		case "up":
			GameObject g = Pick(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
			Dictionary<string, Action<GameObject>> handlers = w[0] == "click" ? Scenes.clicks : w[0] == "down" ? Scenes.downs : Scenes.ups;
			if (g == null || !handlers.ContainsKey(w[1])) {
				return "nothing to " + w[0] + " named " + w[1] + "\n";
			}
			Toggle toggle = g.GetComponent<Toggle>();
			if (toggle != null) {
				toggle.isOn = !toggle.isOn;
			}
			handlers[w[1]](g);
			break;
		case "key":
		case "hold":
		case "release":
			if (w.Length < 2 || !Enum.TryParse(w[1], out key)) {
				return "keys: " + string.Join(" ", Enum.GetNames(typeof(KeyCode))) + "\n";
			}
			if (w[0] == "key") {
				Input.Press(key);
			} else {
				Input.Hold(key, w[0] == "hold");
			}
			break;
		case "wait":
			Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
			return Show();
		case "prefs":
			return File.ReadAllText(PlayerPrefs.path);
		default:
			return "commands: click NAME [K], down NAME, up NAME, key KEY, hold KEY, release KEY, wait SECONDS, prefs\n";
		}
		Engine.Frame();
		return Show();
	}

	// The K-th object of that name that the player can reach: on screen, and not a button that is switched off.
	static GameObject Pick (string name, int k) {
		foreach (GameObject g in Engine.objects) {
			Button b = g.GetComponent<Button>();
			if (g.name == name && OnScreen(g.transform) && (b == null || b.interactable) && --k == 0) {
				return g;
			}
		}
		return null;
	}

	static bool OnScreen (Transform t) {
		Vector3 p = t.position;
		if (t is RectTransform) {
			return Math.Abs(p.x) <= Screen.width / 2 && Math.Abs(p.y) <= Screen.height / 2;
		}
		Camera c = Camera.main;
		return c && Math.Abs(p.x - c.transform.position.x) <= c.orthographicSize * Screen.width / Screen.height && Math.Abs(p.y - c.transform.position.y) <= c.orthographicSize;
	}

	public static string Show () {
		if (Engine.quit) {
			return "(the game has ended)\n";
		}
		StringBuilder s = new StringBuilder("== " + Engine.scene + "\n");
		foreach (GameObject g in Engine.objects) {
			if (!OnScreen(g.transform)) {
				continue;
			}
			Text text = g.GetComponent<Text>();
			Image image = g.GetComponent<Image>();
			Toggle toggle = g.GetComponent<Toggle>();
			Transform parent = g.transform.parent;
			if (text != null && text.color.a > 0) {
				string name = parent != null && parent.GetComponent<Button>() != null ? "[" + parent.gameObject.name + "]" : g.name + ":";
				s.Append(name + " " + text.text.Replace("\n", " / ").Replace("\t", " ") + "\n");
			} else if (toggle != null) {
				s.Append(g.name + ": " + (toggle.isOn ? "[x]" : "[ ]") + "\n");
			} else if (image != null && image.sprite != null) {
				s.Append(g.name + ": <" + image.sprite.name + ">\n");
			}
		}
		return s.ToString();
	}
}
