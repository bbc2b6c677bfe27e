// Stand-in for the Unity engine's audio and resources (UnityEngine): clips are read from the .wav
// files under Resources beside the program; playing prints the clip's path instead of sounding.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		double playedAt = -1;

		/// <summary>
		/// From Play until Stop, or until the clip ends when it doesn't loop.
		/// </summary>
		public bool isPlaying {
			get { return playedAt >= 0 && clip != null && (loop || Engine.now - playedAt < clip.length); }
		}

		public void Play()
		{
			if (clip != null) {
				playedAt = Engine.now;
				Console.WriteLine("sound: " + clip.name);
			}
		}

		public void Stop()
		{
			playedAt = -1;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

		/// <summary>
		/// The clip at Resources/path.wav, named by its path; null when there is no such file.
		/// </summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
			if (!clips.ContainsKey(path) && File.Exists(file)) {
				byte[] wav = File.ReadAllBytes(file);
				// The canonical header: bytes per second at 28, the data's size at 40.
				clips[path] = new AudioClip { name = path, length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
			}
			return clips.GetValueOrDefault(path);
		}
	}

	/// <summary>
	/// Preferences kept in a small text file, one key=value a line: PLAYERPREFS_FILE, or
	/// playerprefs.txt in the working folder.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file {
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
		}

		static Dictionary<string, string> Read()
		{
			var prefs = new Dictionary<string, string>();
			if (File.Exists(file)) {
				foreach (string line in File.ReadAllLines(file)) {
					int split = line.IndexOf('=');
					prefs[line.Substring(0, split)] = line.Substring(split + 1);
				}
			}
			return prefs;
		}

		static void Write(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			var lines = new List<string>();
			foreach (var pref in prefs) {
				lines.Add(pref.Key + "=" + pref.Value);
			}
			File.WriteAllLines(file, lines);
		}

		public static void SetInt(string key, int value)
		{
			Write(key, value.ToString());
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return int.TryParse(GetString(key, null), out int value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Write(key, value);
		}

		public static string GetString(string key, string defaultValue)
		{
			return Read().GetValueOrDefault(key, defaultValue);
		}
	}
}
