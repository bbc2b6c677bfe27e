// Stand-in for the Unity engine's player loop (UnityEngine): the host registers scenes, loads one
// and drives frames, taps and keys; Application, Input, Time, Screen and Debug read from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyRequests = new List<Object>();
		internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<GameObject> taps = new List<GameObject>();
		static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static string pendingScene;
		internal static double now;

		/// <summary>
		/// Set by Application.Quit.
		/// </summary>
		public static bool quit;

		/// <summary>
		/// The name of the scene loaded last.
		/// </summary>
		public static string scene;

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// The active objects of the running scene, in the order they were made.
		/// </summary>
		public static List<GameObject> Objects {
			get { return objects.Where(go => go.activeInHierarchy).ToList(); }
		}

		/// <summary>
		/// Drops every object, kept ones too, and all pending work: a new run.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			destroyRequests.Clear();
			invokes.Clear();
			taps.Clear();
			keysNext.Clear();
			pendingScene = null;
			now = 0;
			quit = false;
			scene = null;
		}

		/// <summary>
		/// Takes a template and its children out of the running scene until it is cloned.
		/// </summary>
		public static GameObject Prefab(GameObject template)
		{
			foreach (GameObject go in template.Tree()) {
				objects.Remove(go);
			}
			return template;
		}

		/// <summary>
		/// Runs a frame in which the object is tapped: OnClick, and OnMouseDown where it has a collider.
		/// </summary>
		public static void Tap(GameObject target)
		{
			taps.Add(target);
			Frame();
		}

		/// <summary>
		/// Runs a frame in which Input.GetKeyDown(key) is true.
		/// </summary>
		public static void Key(KeyCode key)
		{
			keysNext.Add(key);
			Frame();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) {
				Frame();
			}
		}

		public static void Frame()
		{
			now += Time.deltaTime;
			keysDown = keysNext;
			keysNext = new HashSet<KeyCode>();
			List<MonoBehaviour> starting;
			while ((starting = Scripts().Where(b => !b.started).ToList()).Count > 0) {
				foreach (MonoBehaviour behaviour in starting.Where(Live)) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (GameObject target in taps.ToList()) {
				target.SendMessage("OnClick");
				if (target.GetComponent<BoxCollider2D>() != null) {
					target.SendMessage("OnMouseDown");
				}
			}
			taps.Clear();
			foreach (string callback in new[] { "Update", "LateUpdate" }) {
				foreach (MonoBehaviour behaviour in Scripts().Where(b => b.started && Live(b))) {
					Call(behaviour, callback);
				}
			}
			foreach (var invoke in invokes.Where(i => i.due <= now + 1e-6).ToList()) {
				invokes.Remove(invoke);
				if (objects.Contains(invoke.target.gameObject)) {
					Call(invoke.target, invoke.method);
				}
			}
			foreach (Object obj in destroyRequests.ToList()) {
				Remove(obj);
			}
			destroyRequests.Clear();
			if (pendingScene != null) {
				foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.kept).ToList()) {
					Remove(go);
				}
				invokes.RemoveAll(i => !objects.Contains(i.target.gameObject));
				scene = pendingScene;
				pendingScene = null;
				Console.WriteLine("scene: " + scene);
				scenes[scene]();
			}
			keysDown.Clear();
		}

		static List<MonoBehaviour> Scripts()
		{
			return Objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		static bool Live(MonoBehaviour behaviour)
		{
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void Remove(Object obj)
		{
			if (obj is Component component) {
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject target = (GameObject)obj;
			target.transform.parent = null;
			foreach (GameObject go in target.Tree()) {
				objects.Remove(go);
			}
		}

		internal static void LoadLevel(string name)
		{
			if (scenes.ContainsKey(name)) {
				pendingScene = name;
			} else {
				Console.WriteLine("error: scene '" + name + "' couldn't be loaded");
			}
		}

		/// <summary>
		/// Calls a script's method by name, private ones too; an exception is printed and the frame
		/// goes on.
		/// </summary>
		internal static void Call(object target, string name)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method)) {
				for (Type t = type; t != null && method == null; t = t.BaseType) {
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(type, name)] = method;
			}
			try {
				method?.Invoke(target, null);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
		}
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage {
			get {
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
				case "en":
					return SystemLanguage.English;
				case "de":
					return SystemLanguage.German;
				default:
					return SystemLanguage.Unknown;
				}
			}
		}

		/// <summary>
		/// Loads the registered scene at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		public static void Quit()
		{
			Console.WriteLine("application: quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open url: " + url);
		}
	}

	public enum SystemLanguage
	{
		English,
		German,
		Unknown
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keysDown.Contains(key);
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step: 50 frames a second.
		/// </summary>
		public static float deltaTime {
			get { return 0.02f; }
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;

		public static int width {
			get { return 1280; }
		}

		public static int height {
			get { return 720; }
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
