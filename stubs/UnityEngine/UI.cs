// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer events (UnityEngine.EventSystems): state only.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction> ();
		public void AddListener (UnityAction a) { listeners.Add (a); }
		public void RemoveListener (UnityAction a) { listeners.Remove (a); }
		public void Invoke () { foreach (UnityAction a in listeners.ToArray ()) a (); }
	}
	[Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> a) { listeners.Add (a); }
		public void Invoke (T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray ()) a (arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public PointerEventData (EventSystem system) { }
	}
	public class EventSystem : MonoBehaviour { public static EventSystem current { get { return FindObjectOfType<EventSystem> (); } } }
	public class UIBehaviour : MonoBehaviour { }
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return GetComponent<RectTransform> (); } }
	}
	public class MaskableGraphic : Graphic { }
	public class Text : MaskableGraphic
	{
		public string text = "";
	}
	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}
	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color pressedColor;
		/// <summary>
		/// Only pressedColor is set, to Color.gray. Unity's default block sets every colour, with a
		/// lighter pressed gray of 200/255.
		/// </summary>
		public static ColorBlock defaultColorBlock { get { return new ColorBlock { pressedColor = Color.gray }; } }
	}
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public Graphic targetGraphic;
		/// <summary>
		/// Falls back to the Image on the same object when targetGraphic is not an Image. Unity's
		/// Selectable.image returns only targetGraphic as Image, so it gives null there.
		/// </summary>
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image> (); } set { targetGraphic = value; } }
	}
	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
		/// <summary>A tap on the button: its listeners run when it is active and interactable.</summary>
		public void OnPointerClick (PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke (); }
	}
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent ();
		public float minValue, maxValue = 1;
		public bool wholeNumbers;
		float val;
		public float value {
			get { return val; }
			set {
				float v = Mathf.Clamp (wholeNumbers ? Mathf.Round (value) : value, minValue, maxValue);
				if (v == val) return;
				val = v; onValueChanged.Invoke (v);
			}
		}
	}
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent ();
		bool on;
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke (value); } }
	}
	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent ();
		string t = "";
		public string text { get { return t; } set { value = value ?? ""; if (t == value) return; t = value; onValueChanged.Invoke (value); } }
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour { }
}
