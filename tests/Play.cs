using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as example/ joins it: its scenes, started at MenuScene, with taps, keys and
/// frames, on a machine whose language is neither English nor German; printed output is kept.
/// </summary>
public abstract class Play : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string prefs = Path.GetTempFileName();

	protected Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
		typeof(Facebook.FB).GetProperty("IsInitialized").SetValue(null, false);
		Console.SetOut(output);
		Restart();
	}

	/// <summary>
	/// Starts the program anew: only the stored preferences stay.
	/// </summary>
	protected static void Restart()
	{
		Engine.Reset();
		Program.Start();
	}

	protected string Printed {
		get { return output.ToString(); }
	}

	protected static GameObject Find(string name, int n = 1)
	{
		return Engine.Objects.Where(go => go.name == name).ElementAt(n - 1);
	}

	protected static bool Shown(string name)
	{
		return Engine.Objects.Any(go => go.name == name);
	}

	protected static string Text(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	protected static void Tap(GameObject target)
	{
		Engine.Tap(target);
		Engine.Frame();
	}

	protected static void Tap(string name, int n = 1)
	{
		Tap(Find(name, n));
	}

	protected static void Escape()
	{
		Engine.Key(KeyCode.Escape);
		Engine.Frame();
	}

	/// <summary>
	/// Opens room N from the menu, as a player who has won the room before it.
	/// </summary>
	protected static void Room(int n)
	{
		Prefs.OpenLevel(n - 1);
		Tap("Play");
		Tap("overlay", n);
	}

	protected static LevelScene Level {
		get { return Camera.main.GetComponent<LevelScene>(); }
	}

	protected static PreferenceManager Prefs {
		get { return PreferenceManager.GetInstance(); }
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
		Assert.DoesNotContain("Exception", Printed);
	}
}
