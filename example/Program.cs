/*
 * Does Unity's part for the game: loads level 0, then reads device input and other commands from
 * standard input, one a line, runs the frames and prints the screen. Lines starting with # are
 * skipped.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Level 0 is built before any line is read, so the first commands act on the title screen.
	/// Reading stops at end of input. Splitting drops empty entries, so runs of spaces do no harm,
	/// and a blank line gives no words and is skipped.
	/// </summary>
	public static void Main() {
		Scenes.Load(0);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0 && !words[0].StartsWith("#")) {
				Run(words);
			}
		}
	}

	static void Run(string[] words) {
		// Every word after the command is parsed as an invariant-culture float, and a word that
		// does not parse becomes 0, so numbers[0] always stands for words[1]. For "axis Horizontal
		// 0.5", numbers is {0, 0.5}, so the axis value is read from numbers[1].
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0).ToArray();
		switch (words[0]) {
			case "frames": Engine.Run((int)numbers[0]); break;
			case "mouse": Input.mousePosition = new Vector3(numbers[0], numbers[1], 0); break;
			// Input.click and Input.keysDown are cleared at the end of the next frame that runs,
			// so a click or a key lasts one frame only. A held button stays down until a matching
			// release.
			case "click": Input.click = true; break;
			case "hold": Input.buttons.Add(words[1]); break;
			case "release": Input.buttons.Remove(words[1]); break;
			// Enum.Parse is case-sensitive here, so the name must match a KeyCode member exactly,
			// as in "key Escape".
			case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(words[1])); break;
			case "axis": Input.axes[words[1]] = numbers[1]; break;
			case "tilt": Input.acceleration = new Vector3(numbers[0], numbers[1], numbers[2]); break;
			case "touch": Input.touches = new[] { new Touch { position = new Vector2(numbers[0], numbers[1]), phase = TouchPhase.Stationary } }; break;
			case "untouch": Input.touches = new Touch[0]; break;
			case "orientation": Input.deviceOrientation = Enum.Parse<DeviceOrientation>(words[1]); break;
			case "seed": UnityEngine.Random.seed = (int)numbers[0]; break;
			case "show": Show(); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	static void Show() {
		Console.WriteLine("level " + Application.loadedLevel + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture)
			+ ", cursor " + (Screen.lockCursor ? "locked" : "free") + ", orientation " + Screen.orientation);
		Console.WriteLine("gui:");
		foreach (string drawn in GUI.drawn) {
			Console.WriteLine("  " + drawn);
		}
		Console.WriteLine("objects:");
		foreach (GameObject go in Engine.objects) {
			Renderer renderer = go.renderer;
			TextMesh text = go.GetComponent<TextMesh>();
			Camera camera = go.GetComponent<Camera>();
			Console.WriteLine("  " + go.name + " " + go.transform.position + " rotation " + go.transform.rotation.eulerAngles
				+ (renderer ? " renderer " + (renderer.enabled ? "on" : "off") + (renderer.material ? " " + renderer.material.name : "") : "")
				+ (text ? " text " + text.text : "")
				+ (camera ? " camera " + camera.rect + " depth " + camera.depth : ""));
		}
		Console.WriteLine("skybox " + (RenderSettings.skybox ? RenderSettings.skybox.name : "none"));
		// Clearing after printing makes each show list only the sounds played since the previous
		// show.
		Console.WriteLine("sounds: " + string.Join(", ", AudioSource.played));
		AudioSource.played.Clear();
	}
}
