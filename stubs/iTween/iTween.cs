// Stand-in for the iTween tween kit: FadeTo, ScaleTo and MoveTo run on the target frame by frame
// on the engine stand-in, then send "oncomplete" to it by name.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInSine,
		easeOutSine
	}

	string kind;
	Hashtable args;
	float time;
	float elapsed;
	EaseType ease;
	bool stopped;
	Renderer[] renderers;
	float[] fromAlpha;
	Vector3 from;
	Vector3 to;

	/// <summary>
	/// Pairs of key and value; keys are case-insensitive.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// Moves the material alpha of the target's renderers, its children's too, to "alpha".
	/// </summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, "fade", args);
		tween.renderers = target.Tree().Select(go => go.renderer).Where(r => r != null).ToArray();
		tween.fromAlpha = tween.renderers.Select(r => r.color.a).ToArray();
	}

	/// <summary>
	/// Moves the local scale's x and y; an axis not given stays.
	/// </summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args).Aim(target.transform.localScale);
	}

	/// <summary>
	/// Moves the position's x and y; an axis not given stays.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args).Aim(target.transform.position);
	}

	/// <summary>
	/// A new tween replaces a running one of the same kind on the same object.
	/// </summary>
	static iTween Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween running in target.components.OfType<iTween>().Where(t => t.kind == kind)) {
			running.Stop();
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1;
		tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		return tween;
	}

	void Aim(Vector3 start)
	{
		from = start;
		to = new Vector3(Value("x", start.x), Value("y", start.y), start.z);
	}

	float Value(string key, float otherwise)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	void Stop()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped) {
			return;
		}
		elapsed += Time.deltaTime;
		float t = time <= 0 || elapsed >= time ? 1 : elapsed / time;
		float eased = t >= 1 ? 1 : ease == EaseType.easeInSine ? 1 - (float)Math.Cos(t * Math.PI / 2) : ease == EaseType.easeOutSine ? (float)Math.Sin(t * Math.PI / 2) : t;
		if (kind == "fade") {
			for (int i = 0; i < renderers.Length; i++) {
				renderers[i].color.a = fromAlpha[i] + (Value("alpha", fromAlpha[i]) - fromAlpha[i]) * eased;
			}
		} else if (kind == "scale") {
			transform.localScale = from + (to - from) * eased;
		} else {
			transform.position = from + (to - from) * eased;
		}
		if (t >= 1) {
			Stop();
			if (args.Contains("oncomplete")) {
				gameObject.SendMessage((string)args["oncomplete"]);
			}
		}
	}
}
