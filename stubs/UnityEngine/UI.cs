// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer events (UnityEngine.EventSystems): state only.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);
	public delegate void UnityAction<T0, T1> (T0 arg0, T1 arg1);

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction> ();
		public void AddListener (UnityAction a) { listeners.Add (a); }
		public void RemoveListener (UnityAction a) { listeners.Remove (a); }
		public void RemoveAllListeners () { listeners.Clear (); }
		public int GetPersistentEventCount () { return 0; }
		public void Invoke () { foreach (UnityAction a in listeners.ToArray ()) a (); }
	}
	[Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> a) { listeners.Add (a); }
		public void RemoveListener (UnityAction<T0> a) { listeners.Remove (a); }
		public void RemoveAllListeners () { listeners.Clear (); }
		public void Invoke (T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray ()) a (arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public enum PointerInputButton { Left, Right, Middle }
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position, delta, pressPosition;
		public GameObject pointerPress, pointerEnter;
		public int clickCount = 1;
		public PointerEventData (EventSystem system) { }
	}
	public class EventSystem : MonoBehaviour { public static EventSystem current { get { return FindObjectOfType<EventSystem> (); } } }
	public class UIBehaviour : MonoBehaviour { }
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp (PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag (PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return GetComponent<RectTransform> (); } }
		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
		public void SetAllDirty () { }
	}
	public class MaskableGraphic : Graphic { public bool maskable = true; }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class Font : Object { }
	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public Font font;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool resizeTextForBestFit, supportRichText = true;
	}
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite, overrideSprite;
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1;
		public bool preserveAspect, fillClockwise = true;
		public Material material;
		public void SetNativeSize () { }
	}
	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect (0, 0, 1, 1);
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor, selectedColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray, colorMultiplier = 1, fadeDuration = 0.1f }; } }
	}
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image> (); } set { targetGraphic = value; } }
		public void Select () { }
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
		public float normalizedValue { get { return maxValue == minValue ? 0 : (val - minValue) / (maxValue - minValue); } set { this.value = minValue + value * (maxValue - minValue); } }
	}
	public class ToggleGroup : UIBehaviour { public bool allowSwitchOff; }
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent ();
		public ToggleGroup group;
		public Graphic graphic;
		bool on;
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke (value); } }
	}
	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit = new SubmitEvent ();
		public OnChangeEvent onValueChanged = new OnChangeEvent ();
		public Text textComponent;
		public int characterLimit;
		string t = "";
		public string text { get { return t; } set { value = value ?? ""; if (t == value) return; t = value; onValueChanged.Invoke (value); } }
	}
	public class Scrollbar : Selectable { public float value, size; }
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		public Vector2 normalizedPosition;
		public float horizontalNormalizedPosition, verticalNormalizedPosition;
	}
	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class LayoutGroup : UIBehaviour { }
	public class HorizontalLayoutGroup : LayoutGroup { public float spacing; }
	public class VerticalLayoutGroup : LayoutGroup { public float spacing; }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize, spacing; }
	public class ContentSizeFitter : UIBehaviour { }
	public class LayoutElement : UIBehaviour { public float preferredWidth, preferredHeight; }
	public class CanvasScaler : UIBehaviour { public Vector2 referenceResolution; public float matchWidthOrHeight; }
	public class GraphicRaycaster : UIBehaviour { }
}

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour { public int sortingOrder; public RenderMode renderMode; public Camera worldCamera; public float scaleFactor = 1; }
	public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true, blocksRaycasts = true; }
}
