// Stand-in for the NGUI UI kit: sprites, labels, buttons and their event delegates, a grid and a
// spring panel, working on the engine stand-in. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;

	/// <summary>
	/// Blank sprites have no atlas size to match, so this leaves the widget as it is.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite;

	/// <summary>
	/// The tap message: a disabled button does nothing.
	/// </summary>
	void OnClick()
	{
		if (enabled) {
			EventDelegate.Execute(onClick);
		}
	}
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	EventDelegate(Callback callback)
	{
		this.callback = callback;
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}

	internal static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate eventDelegate in list.ToArray()) {
			eventDelegate.callback();
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public float cellHeight = 200;

	/// <summary>
	/// Lays out the children that are there when the grid starts.
	/// </summary>
	void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Places the active children in one row, a cell apart.
	/// </summary>
	public void Reposition()
	{
		int cell = 0;
		foreach (Transform child in transform) {
			if (child.gameObject.activeSelf) {
				child.localPosition = new Vector3(cellWidth * cell++, 0, 0);
			}
		}
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = (GameObject)Object.Instantiate(prefab);
		child.transform.parent = parent.transform;
		return child;
	}
}

/// <summary>
/// Moves its object toward the target frame by frame, a share of the distance set by the strength,
/// then stops.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength;

	public static void Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		spring.target = pos;
		spring.strength = strength;
		spring.enabled = true;
	}

	void Update()
	{
		Vector3 distance = target - transform.localPosition;
		if (System.Math.Abs(distance.x) + System.Math.Abs(distance.y) + System.Math.Abs(distance.z) < 0.01f) {
			transform.localPosition = target;
			enabled = false;
		} else {
			transform.localPosition = transform.localPosition + distance * System.Math.Min(1, strength * Time.deltaTime);
		}
	}
}
