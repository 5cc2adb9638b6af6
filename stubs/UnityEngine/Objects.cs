// Stand-in for the Unity engine (not the engine itself): objects, components and behaviours, with
// only the members the game's scripts call. Host.cs runs the frames that Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a null reference converts to false here, whereas in Unity an object that has been
		/// destroyed is false too.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return (object)o != null;
		}

		// Copies a GameObject with its components (new instances, same field values) and children.
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here, and any other Object throws on this cast;
			// Unity can also copy a component, and then returns the copy's component.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					// MemberwiseClone gives the copy the same list and array instances as the
					// original, whereas Unity deep-copies serialized fields.
					copy.components.Add(c.CloneFor(copy));
				}
			}
			foreach (Transform child in source.transform) {
				Transform childCopy = ((GameObject)Instantiate(child.gameObject)).transform;
				childCopy.parent = copy.transform;
				childCopy.localPosition = child.localPosition;
			}
			// The copy starts active, so this call either does nothing or deactivates the copy,
			// and it wakes no behaviour in either case; Unity runs Awake and OnEnable on an active
			// copy before Instantiate returns.
			copy.SetActive(source.activeSelf);
			return copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		// Calls OnEnable or OnDisable on the behaviours that are awake; deactivation stops their
		// coroutines. Once the scene runs, activation wakes (Awake, OnEnable) those never woken.
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			// Only this object's own behaviours are notified here; Unity also runs OnEnable or
			// OnDisable on the behaviours of its children.
			foreach (Component c in components) {
				Behaviour b = c as Behaviour;
				if (b != null && !b.awake && Host.frameCount > 0 && activeInHierarchy) {
					Host.Wake(b);
					continue;
				}
				if (b == null || !b.awake) continue;
				if (!value) b.coroutines.Clear();
				if (b.enabled && (transform.parent == null || transform.parent.gameObject.activeInHierarchy)) {
					Host.Call(b, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) {
				if (c is T) return c as T;
			}
			return null;
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		// Calls the named method, whatever its access, with 0 or 1 argument on each component of an active object.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					MethodInfo m = Host.Find(c.GetType(), methodName);
					if (m == null) continue;
					received = true;
					Host.Invoke(m, c, m.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, whereas Unity throws.
			return Host.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		public static GameObject Find(string name)
		{
			return Host.objects.Find(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}

		internal virtual Component CloneFor(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awake;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override Component CloneFor(GameObject owner)
		{
			Behaviour b = (Behaviour)base.CloneFor(owner);
			b.awake = false;
			b.started = false;
			b.coroutines = new List<Coroutine>();
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine at once up to its first yield; the frame loop resumes it.
		public void StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.stack.Push(routine);
			coroutines.Add(co);
			co.Step();
		}

		public void StartCoroutine(string methodName)
		{
			MethodInfo m = Host.Find(GetType(), methodName);
			StartCoroutine((IEnumerator)Host.Invoke(m, this, m.GetParameters().Length == 1 ? new object[] { null } : null));
		}

		public void StopAllCoroutines()
		{
			coroutines.Clear();
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T();
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		// Re-parents and keeps the world position, as Unity does.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position {
			// Adds up the local positions along the parent chain; Unity also applies each parent's
			// rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Finds a descendant by a path such as "a/b/c", inactive ones included.
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/')) {
				current = current.children.Find(t => t.gameObject.name == part);
				if (current == null) return null;
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		// The rectangle (x, y) around the object's position that a ray's origin must fall in.
		public Vector3 size = Vector3.one;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class MultilineAttribute : Attribute { }

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// A running coroutine: nested routines on a stack, and what the top one waits for.
	internal class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		float resumeAt;
		int resumeFrame;
		WWW waitingFor;

		internal bool Ready { get { return Host.frameCount >= resumeFrame && Time.time >= resumeAt && (waitingFor == null || waitingFor.isDone); } }

		// Returns false once the routine has ended.
		internal bool Step()
		{
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) {
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator) {
					stack.Push((IEnumerator)current);
					continue;
				}
				resumeFrame = Host.frameCount + 1;
				resumeAt = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).seconds : 0;
				waitingFor = current as WWW;
				return true;
			}
			return false;
		}
	}
}
