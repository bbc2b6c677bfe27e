// Stand-in for the Unity engine's cameras, sprites and colliders (UnityEngine): sizes, colours and
// screen mapping only; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// An orthographic camera over the fixed screen.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>
		/// The active camera tagged "MainCamera".
		/// </summary>
		public static Camera main {
			get { return Engine.Objects.Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		float unitsPerPixel {
			get { return 2 * orthographicSize / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 center = transform.position;
			return new Vector3(center.x + (position.x - Screen.width / 2f) * unitsPerPixel, center.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 center = transform.position;
			return new Vector3((position.x - center.x) / unitsPerPixel + Screen.width / 2f, (position.y - center.y) / unitsPerPixel + Screen.height / 2f, position.z);
		}
	}

	public class Renderer : Component
	{
		public int sortingOrder;
		internal Color color = new Color(1, 1, 1, 1);

		public Material material {
			get { return new Material(this); }
		}

		public virtual Bounds bounds {
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	/// <summary>
	/// The renderer's own material: setting its colour sets the renderer's.
	/// </summary>
	public class Material
	{
		readonly Renderer renderer;

		internal Material(Renderer renderer)
		{
			this.renderer = renderer;
		}

		public Color color {
			get { return renderer.color; }
			set { renderer.color = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		/// <summary>
		/// The sprite's world size times the object's scale, at its position.
		/// </summary>
		public override Bounds bounds {
			get {
				Vector3 size = sprite == null ? Vector3.zero : sprite.bounds.size;
				Vector3 scale = transform.localScale;
				return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z));
			}
		}
	}

	/// <summary>
	/// A blank sprite: a size in pixels, 100 pixels to the world unit, no pixels.
	/// </summary>
	public class Sprite : Object
	{
		public readonly Rect rect;
		public readonly Bounds bounds;

		public Sprite(string name, float width, float height)
		{
			this.name = name;
			rect = new Rect(0, 0, width, height);
			bounds = new Bounds(Vector3.zero, new Vector3(width / 100f, height / 100f, 0));
		}
	}

	/// <summary>
	/// Makes its object tappable; its bounds are the renderer's.
	/// </summary>
	public class BoxCollider2D : Behaviour
	{
		public Bounds bounds {
			get { return renderer == null ? new Bounds(transform.position, Vector3.zero) : renderer.bounds; }
		}
	}
}
