// Stand-in for the Unity engine's UI, events and event system (plain): widgets keep their values,
// events call their listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Outline : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public class Button : Behaviour
	{
		/// <summary>
		/// Nothing here fires onClick, whereas Unity's Button invokes it on a click or submit.
		/// </summary>
		public UnityEvent onClick = new UnityEvent();
	}

	public class Slider : Behaviour
	{
		/// <summary>
		/// Unlike Unity's Slider, the value is not clamped to a range.
		/// </summary>
		public float value;
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}

	public class Toggle : Behaviour
	{
		bool on;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		public bool isOn
		{
			get => on;
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData data); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData data); }

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class PointerEventData
	{
		public Vector2 position;
		public RaycastResult pointerCurrentRaycast;
	}
}
