/*
 * Plays the game from the console. Start registers the scenes and loads the menu. Main then turns
 * each typed line into an engine tap, a key press, a timed run of frames or a printed tree of
 * active objects. Tap picks its target from Engine.Objects by name, and Show walks each root's
 * active children, printing one line for what a player would see of each.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Starts the game at MenuScene and plays it from typed commands until "quit" or the end of input.
/// </summary>
public static class Program
{
	const string Help = "commands: tap NAME [N], key KEY, wait SECONDS, show, quit";

	/// <summary>
	/// Registers the scenes and loads the menu, as the engine does at launch.
	/// </summary>
	public static void Start()
	{
		Scenes.Register();
		Application.LoadLevel("MenuScene");
		// LoadLevel only queues the scene. The first frame builds it at its end, and the second
		// runs the new scripts' Start and Update before any command is read.
		Engine.Frame();
		Engine.Frame();
	}

	public static void Main()
	{
		Start();
		Console.WriteLine(Help);
		string line;
		// Engine.quit is checked before each read, so a command that leads to Application.Quit
		// ends the loop without waiting for more input.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string command = words.Length == 0 ? "" : words[0];
			if (command == "quit") {
				break;
			} else if (command == "tap" && words.Length > 1) {
				Tap(words);
			} else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key)) {
				Engine.Key(key);
				Engine.Frame();
			} else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
				Engine.Run(seconds);
			} else if (command == "show") {
				foreach (GameObject go in Engine.Objects.Where(go => go.transform.parent == null)) {
					Show(go, "");
				}
			} else if (command != "") {
				Console.WriteLine(Help);
			}
		}
	}

	/// <summary>
	/// Taps the N-th (by default the first) active object of that name; a name may hold spaces.
	/// </summary>
	static void Tap(string[] words)
	{
		int n = 1;
		// A trailing number counts as N only when a name is left before it. "tap apple 3" gives
		// name "apple" and n 3. "tap Main Camera" fails the parse, which sets n to 0, hence the
		// Math.Max below.
		int end = words.Length > 2 && int.TryParse(words[words.Length - 1], out n) ? words.Length - 1 : words.Length;
		string name = string.Join(" ", words.Skip(1).Take(end - 1));
		GameObject target = Engine.Objects.Where(go => go.name == name).Skip(Math.Max(n, 1) - 1).FirstOrDefault();
		if (target == null) {
			Console.WriteLine("no active object named " + name + (n > 1 ? " number " + n : ""));
			return;
		}
		Engine.Tap(target);
		Engine.Frame();
	}

	static void Show(GameObject go, string indent)
	{
		var line = new StringBuilder(indent + go.name);
		UILabel label = go.GetComponent<UILabel>();
		UIWidget widget = go.GetComponent<UIWidget>();
		UISprite sprite = go.GetComponent<UISprite>();
		SpriteRenderer picture = go.GetComponent<SpriteRenderer>();
		UIButton button = go.GetComponent<UIButton>();
		if (label != null) {
			line.Append(" \"" + label.text + "\"");
		}
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) {
			line.Append(" [" + sprite.spriteName + "]");
		}
		if (picture != null && picture.sprite != null) {
			Transform t = go.transform;
			// The casts print only x and y, each with two decimals. Scale and turn are added only
			// when they differ from 1 and 0.
			line.Append(" [" + picture.sprite.name + "] at " + (Vector2)t.position + (t.localScale.x == 1 && t.localScale.y == 1 ? "" : " scale " + (Vector2)t.localScale)
				+ (t.eulerAngles.z == 0 ? "" : " turned " + t.eulerAngles.z));
		}
		float alpha = Math.Min(widget == null ? 1 : widget.alpha, picture == null ? 1 : picture.material.color.a);
		if (alpha < 1) {
			line.Append(" alpha " + alpha.ToString("0.00", CultureInfo.InvariantCulture));
		}
		if (button != null && !button.enabled) {
			line.Append(" disabled");
		}
		if (go.GetComponent<BoxCollider2D>() != null) {
			line.Append(" tappable");
		}
		Console.WriteLine(line);
		foreach (Transform child in go.transform) {
			if (child.gameObject.activeSelf) {
				Show(child.gameObject, indent + "  ");
			}
		}
	}
}
