using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the start program's own commands, with saved progress in a fresh file.
static class Play {
	public static string Launch () { return Program.Start(Path.GetTempFileName()); }

	public static string Do (params string[] commands) {
		string shown = null;
		foreach (string c in commands) {
			shown = Program.Command(c);
		}
		return shown;
	}

	// From the first launch to the end of the countdown.
	public static void Drive () {
		Launch();
		Do("click play", "click startGame", "wait 3.1");
	}

	// What the screen shows for an object, or null.
	public static string Line (string shown, string name) {
		string line = shown.Split('\n').FirstOrDefault(l => l.StartsWith(name + ": "));
		return line == null ? null : line.Substring(name.Length + 2);
	}

	public static int Count (string name) { return Engine.objects.Count(g => g.name == name); }

	// Moves the car that far forward high above the track, behind the sections as they load.
	public static void Fly (float distance) {
		for (int i = 0; i < distance / 10; i++) {
			Car.Instance.transform.position = new Vector3(Car.Instance.transform.position.x + 10, 20, 0);
			Do("wait 0.02");
		}
	}

	// Ends the run out of gas, picks the award with that content and presses OK.
	public static string EndWith (int content) {
		Car.Instance.GainGas(-1000);
		Do("wait 0.1");
		int slot = Engine.objects.Where(g => g.name == "Award").ToList().FindIndex(g => g.GetComponent<Award>().content == content);
		Do("click Award " + (slot + 1));
		return Do("click OK");
	}
}
