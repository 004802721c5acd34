// Stand-in for the Unity engine (the host, not available here): objects, components, the
// transform hierarchy, lifecycle messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool aDead = !a, bDead = !b;
			return aDead || bDead ? aDead && bDead : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other && this == other;
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// A component is copied alone, shallowly, with no GameObject of its own and no Awake;
			// Unity clones the whole object it sits on and returns the copy's matching component.
			if (!(original is GameObject go)) return (Object)original.MemberwiseClone();
			GameObject copy = go.Copy(null);
			copy.name = go.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Woken(copy);
			return copy;
		}

		/// <summary>
		/// Destruction is at once here: the object tests false right after the call and OnDestroy
		/// runs now with no OnDisable first, where Unity waits until the frame's update ends and
		/// sends OnDisable before OnDestroy; a lone component gets neither message.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o) return;
			o.destroyed = true;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform) Destroy(child.gameObject);
				foreach (Component c in go.components) { if (c is MonoBehaviour m && m.awoken) m.Send("OnDestroy"); c.destroyed = true; }
				go.transform.parent?.children.Remove(go.transform);
				Engine.objects.Remove(go);
			}
			else if (o is Component c) c.gameObject.components.Remove(c);
		}

		public static void DestroyImmediate(Object o) => Destroy(o);

		/// <summary>
		/// Marks the root of the given object's hierarchy, so a child keeps its whole tree; Unity
		/// keeps only root objects this way and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, kept;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			// Every object gets a RectTransform, so casting transform to RectTransform always
			// works here; most Unity objects have a plain Transform.
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.Activated(this, !was);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() =>
			GetComponents<T>().Concat(transform.children.Where(c => c.gameObject.activeInHierarchy)
				.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>
		/// Matches the whole name only, so "A/B" is not followed as a path here, where Unity's Find
		/// walks it through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, active = active };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Skip(1)) copy.components.Add(c.CopyTo(copy));
			foreach (Transform child in transform) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		internal virtual Component CopyTo(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, started;
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (awoken && gameObject.activeInHierarchy && this is MonoBehaviour m) m.Send(value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine);
			routines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		public void StopAllCoroutines() { foreach (Coroutine c in routines) c.done = true; routines.Clear(); }

		public static void print(object message) => Debug.Log(message);

		internal object Send(string message, params object[] args)
		{
			object result = Engine.Method(GetType(), message)?.Invoke(this, args);
			if (result is IEnumerator e) StartCoroutine(e);
			return result;
		}

		internal override Component CopyTo(GameObject owner)
		{
			MonoBehaviour m = (MonoBehaviour)base.CopyTo(owner);
			m.routines = new List<Coroutine>();
			m.awoken = m.started = false;
			return m;
		}
	}

	public class Coroutine
	{
		readonly IEnumerator routine;
		float until;
		Coroutine waitFor;
		int frame;
		internal bool done;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }
		internal bool Ready => !done && Engine.frame > frame && Time.time >= until && (waitFor == null || waitFor.done);

		internal void Step()
		{
			if (!routine.MoveNext()) { done = true; return; }
			frame = Engine.frame;
			until = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			waitFor = routine.Current as Coroutine;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public Vector2 size;
		public void SetSizeWithCurrentAnchors(Axis axis, float value)
		{
			if (axis == Axis.Horizontal) size.x = value; else size.y = value;
		}
	}
}
