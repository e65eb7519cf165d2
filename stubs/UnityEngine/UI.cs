// Part of the plain Unity engine stand-in written for this project: the UI components
// (UnityEngine.UI) and, in UnityEngine, Canvas, CanvasGroup, TextAnchor and the text generator.
// No rendering: the components hold their state and fire their events when set or invoked
// (Button.onClick when the host invokes it; Toggle and Slider onValueChanged when the value
// changes). Disabled components still hold state. Event listeners are the ones added by code,
// so a copy made by Instantiate starts with none.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		// The nearest active Canvas above (or on) this object.
		public Canvas canvas { get { return GetComponentInParent<Canvas> (); } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	public class Text : Graphic
	{
		string m_Text = "";
		int m_FontSize = 14;
		TextAnchor m_Alignment = TextAnchor.UpperLeft;
		[NonSerialized] TextGenerator m_Generator;

		public virtual string text {
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }

		// Laid out from the current text and font size (see TextGenerator).
		public TextGenerator cachedTextGenerator {
			get {
				if (m_Generator == null) m_Generator = new TextGenerator ();
				m_Generator.Populate (m_Text, m_FontSize);
				return m_Generator;
			}
		}
	}

	public struct ColorBlock
	{
		public Color disabledColor { get; set; }
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;
		Graphic m_TargetGraphic;
		ColorBlock m_Colors = new ColorBlock { disabledColor = new Color (0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f) };

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

		public SpriteState spriteState { get; set; }

		// The target graphic as an Image; unset, the Image on the same object (the editor's default).
		public Image image {
			get { return m_TargetGraphic != null ? m_TargetGraphic as Image : GetComponent<Image> (); }
			set { m_TargetGraphic = value; }
		}

		// Interactable, and no enabled CanvasGroup on this object or above it says otherwise.
		public virtual bool IsInteractable ()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup> ())
					if (g.enabled && !g.interactable) return false;
			return true;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		[NonSerialized] ButtonClickedEvent m_OnClick = new ButtonClickedEvent ();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;
		ToggleGroup m_Group;
		[NonSerialized] ToggleEvent m_OnValueChanged = new ToggleEvent ();

		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public ToggleGroup group {
			get { return m_Group; }
			set {
				ToggleGroup oldGroup = m_Group;
				if (m_Group != null) m_Group.UnregisterToggle (this);
				m_Group = value;
				if (m_Group != null && IsActive ()) {
					m_Group.RegisterToggle (this);
					if (m_Group != oldGroup && m_IsOn) m_Group.NotifyToggleOn (this);
				}
			}
		}

		// Setting a new value fires onValueChanged. Turning on switches the group's other toggles
		// off; a group that does not allow switching off keeps this one on when no other is on.
		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group != null && IsActive ()) {
					m_Group.RegisterToggle (this);
					if (m_IsOn || (!m_Group.AnyTogglesOn () && !m_Group.allowSwitchOff)) {
						m_IsOn = true;
						m_Group.NotifyToggleOn (this);
					}
				}
				m_OnValueChanged.Invoke (m_IsOn);
			}
		}

		public virtual void OnPointerClick (PointerEventData eventData)
		{
			if (!IsActive () || !IsInteractable ()) return;
			isOn = !isOn;
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			if (m_Group != null) m_Group.RegisterToggle (this);
		}

		protected override void OnDisable ()
		{
			if (m_Group != null) m_Group.UnregisterToggle (this);
			base.OnDisable ();
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		bool m_AllowSwitchOff;
		[NonSerialized] List<Toggle> m_Toggles = new List<Toggle> ();

		public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

		// The registered toggles that are active and enabled.
		IEnumerable<Toggle> Members ()
		{
			return m_Toggles.Where (t => t != null && t.IsActive () && t.group == this);
		}

		public void RegisterToggle (Toggle toggle)
		{
			if (!m_Toggles.Contains (toggle)) m_Toggles.Add (toggle);
		}

		public void UnregisterToggle (Toggle toggle)
		{
			m_Toggles.Remove (toggle);
		}

		public void NotifyToggleOn (Toggle toggle)
		{
			foreach (Toggle t in Members ().ToArray ())
				if (t != toggle) t.isOn = false;
		}

		public bool AnyTogglesOn ()
		{
			return Members ().Any (t => t.isOn);
		}

		public IEnumerable<Toggle> ActiveToggles ()
		{
			return Members ().Where (t => t.isOn);
		}

		public void SetAllTogglesOff ()
		{
			bool oldAllowSwitchOff = m_AllowSwitchOff;
			m_AllowSwitchOff = true;
			foreach (Toggle t in Members ().ToArray ()) t.isOn = false;
			m_AllowSwitchOff = oldAllowSwitchOff;
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_Value;
		[NonSerialized] SliderEvent m_OnValueChanged = new SliderEvent ();

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		// Clamped to 0..1; a change fires onValueChanged.
		public float value { get { return m_Value; } set { Set (value); } }

		void Set (float input)
		{
			float newValue = Math.Max (0f, Math.Min (1f, input));
			if (m_Value == newValue) return;
			m_Value = newValue;
			m_OnValueChanged.Invoke (newValue);
		}
	}

	public class Scrollbar : Selectable
	{
		float m_Size = 0.2f;

		// Clamped to 0..1.
		public float size { get { return m_Size; } set { m_Size = Math.Max (0f, Math.Min (1f, value)); } }
	}

	public class InputField : Selectable
	{
		string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class ScrollRect : UIBehaviour
	{
		RectTransform m_Content;
		float m_VerticalNormalizedPosition = 1f;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }

		// 0 is the bottom, 1 the top. Read from where the content sits against this object's rect
		// when the content is taller; setting it moves the content's local position to match.
		public float verticalNormalizedPosition {
			get {
				float contentMin, contentSize, viewMin, viewSize;
				if (!VerticalBounds (out contentMin, out contentSize, out viewMin, out viewSize)) return m_VerticalNormalizedPosition;
				if (contentSize <= viewSize) return viewMin > contentMin ? 1f : 0f;
				return (viewMin - contentMin) / (contentSize - viewSize);
			}
			set {
				m_VerticalNormalizedPosition = value;
				float contentMin, contentSize, viewMin, viewSize;
				if (!VerticalBounds (out contentMin, out contentSize, out viewMin, out viewSize)) return;
				float hidden = contentSize - viewSize;
				if (hidden <= 0f) return;
				float delta = (viewMin - value * hidden) - contentMin;
				Vector3 p = m_Content.localPosition;
				m_Content.localPosition = new Vector3 (p.x, p.y + delta, p.z);
			}
		}

		// The content's vertical extent in this object's space, and this object's own.
		bool VerticalBounds (out float contentMin, out float contentSize, out float viewMin, out float viewSize)
		{
			contentMin = contentSize = viewMin = viewSize = 0f;
			RectTransform view = transform as RectTransform;
			if (m_Content == null || view == null) return false;
			Rect c = m_Content.rect;
			float a = view.InverseTransformPoint (m_Content.TransformPoint (new Vector3 (c.xMin, c.yMin, 0f))).y;
			float b = view.InverseTransformPoint (m_Content.TransformPoint (new Vector3 (c.xMax, c.yMax, 0f))).y;
			contentMin = Math.Min (a, b);
			contentSize = Math.Abs (b - a);
			Rect v = view.rect;
			viewMin = v.yMin;
			viewSize = v.height;
			return true;
		}
	}
}

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		MiddleCenter
	}

	public class Canvas : MonoBehaviour
	{
		public float scaleFactor = 1f;
	}

	public class CanvasGroup : MonoBehaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public struct UICharInfo
	{
		public Vector2 cursorPos;
		public float charWidth;
	}

	// Plain layout, no font: one character after another on one line, each half the font size
	// wide, starting at x = 0; the best-fit size is the font size.
	public sealed class TextGenerator
	{
		readonly List<UICharInfo> m_Characters = new List<UICharInfo> ();
		string m_Text;
		int m_FontSize = -1;

		public IList<UICharInfo> characters { get { return m_Characters; } }
		public int fontSizeUsedForBestFit { get { return m_FontSize < 0 ? 0 : m_FontSize; } }

		internal void Populate (string text, int fontSize)
		{
			if (text == m_Text && fontSize == m_FontSize) return;
			m_Text = text;
			m_FontSize = fontSize;
			m_Characters.Clear ();
			float width = fontSize * 0.5f;
			for (int i = 0; i < text.Length; i++)
				m_Characters.Add (new UICharInfo { cursorPos = new Vector2 (i * width, 0f), charWidth = width });
		}
	}
}
