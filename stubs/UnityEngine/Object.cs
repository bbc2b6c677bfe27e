// Stand-in for the Unity engine's scripting side (UnityEngine): game objects, components,
// transforms and cloning. No rendering; Engine runs the scene's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model in memory: every GameObject built joins Engine.objects,
	/// components hang off their game object, and Instantiate copies a whole tree by reflection.
	/// Only a GameObject can be cloned here, and a component passed in fails the cast, unlike
	/// Unity, which clones the component's whole game object and returns the copied component.
	/// </summary>
	public class Object
	{
		public string name;

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Clones a game object with its children and components. Lists and arrays are copied, and
		/// references into the cloned tree point at the clone's own counterparts.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			var clones = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			foreach (GameObject go in source.Tree()) {
				clones[go] = go.MemberwiseClone();
				foreach (Component component in go.components) {
					clones[component] = component.MemberwiseClone();
				}
			}
			foreach (object clone in clones.Values) {
				for (Type type = clone.GetType(); type != null; type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						field.SetValue(clone, Copy(field.GetValue(clone), clones));
					}
				}
				if (clone is MonoBehaviour behaviour) {
					behaviour.started = false;
				}
			}
			GameObject copy = (GameObject)clones[source];
			copy.name = source.name + "(Clone)";
			copy.transform.parentTransform = null;
			foreach (GameObject go in copy.Tree()) {
				go.kept = false;
				Engine.objects.Add(go);
			}
			return copy;
		}

		static object Copy(object value, Dictionary<object, object> clones)
		{
			if (value == null) {
				return null;
			}
			if (clones.TryGetValue(value, out object clone)) {
				return clone;
			}
			if (value is Array array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(Copy(copy.GetValue(i), clones), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) {
					copy.Add(Copy(item, clones));
				}
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Removes the object at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.destroyRequests.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string type)
		{
			return AddComponent(typeof(Component).Assembly.GetTypes().First(t => t.Name == type));
		}

		Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Calls the named method, private ones too, on every script of this object.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				Engine.Call(behaviour, methodName);
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(go => go.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that matches nothing gives an empty array in this stub, unlike Unity, which
			// throws for a tag that is not defined.
			return Engine.Objects.Where(go => go.tag == tag).ToArray();
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform) {
				foreach (GameObject go in child.gameObject.Tree()) {
					yield return go;
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Renderer renderer {
			get { return gameObject.renderer; }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}

		public override string ToString()
		{
			return gameObject.name + " (" + GetType().Name + ")";
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// Calls the named method of this script after the given seconds of game time.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Engine.now + time));
		}
	}

	/// <summary>
	/// Position, scale and rotation; a child's position follows its parent's (translation only).
	/// Enumerating a transform gives its children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;
		internal Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			// Setting the parent keeps localPosition, so the world position shifts with the new
			// parent. Unity's parent setter keeps the world position instead.
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}

		public void Rotate(Vector3 eulers)
		{
			eulerAngles = eulerAngles + eulers;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}
}
