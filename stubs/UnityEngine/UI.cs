// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent) and UnityEngine.UI components as plain holders of state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void RemoveAllListeners() => calls.Clear();
		public int GetListenerCount() => calls.Count;
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
		public void RemoveAllListeners() => calls.Clear();
		public int GetListenerCount() => calls.Count;
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class UIBehaviour : MonoBehaviour
	{
		public RectTransform rectTransform => transform as RectTransform;
		public bool IsActive() => isActiveAndEnabled;
	}

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		[NonSerialized] float fadeAlpha = 1f;
		public float canvasAlpha => fadeAlpha;
		/// <summary>
		/// The alpha is set at once, and duration and ignoreTimeScale are ignored. Unity fades the
		/// alpha over the duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => fadeAlpha = alpha;
		public virtual void SetNativeSize() { }
	}

	public class MaskableGraphic : Graphic { }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public FontStyle fontStyle;
		public bool supportRichText = true, resizeTextForBestFit;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		[NonSerialized] Sprite _overrideSprite;
		public Type type;
		public FillMethod fillMethod = FillMethod.Radial360;
		public float fillAmount = 1f;
		public bool preserveAspect, fillClockwise = true;
		public Sprite overrideSprite { get { return _overrideSprite ?? sprite; } set { _overrideSprite = value; } }
		public override void SetNativeSize()
		{
			Sprite s = overrideSprite;
			if (s != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	// Setting isOn notifies onValueChanged; turning one on in a group turns the group's others off.
	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
		[SerializeField] ToggleGroup m_Group;
		[SerializeField] bool m_IsOn;

		public ToggleGroup group
		{
			get { return m_Group; }
			set { SetGroup(value, true); }
		}

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group != null && IsActive() && (m_IsOn || !m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		void SetGroup(ToggleGroup g, bool notify)
		{
			if (m_Group != null) m_Group.UnregisterToggle(this);
			if (IsActive() && g != null) g.RegisterToggle(this);
			m_Group = g;
			if (notify && g != null && m_IsOn && IsActive()) g.NotifyToggleOn(this);
		}

		void OnEnable() => SetGroup(m_Group, false);
		void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		[NonSerialized] List<Toggle> toggles = new List<Toggle>();

		public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
		public void UnregisterToggle(Toggle toggle) => toggles.Remove(toggle);
		public void NotifyToggleOn(Toggle toggle) { foreach (Toggle t in toggles.ToArray()) if (t != toggle) t.isOn = false; }
		public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
		public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
		public void SetAllTogglesOff() { bool keep = allowSwitchOff; allowSwitchOff = true; foreach (Toggle t in toggles.ToArray()) t.isOn = false; allowSwitchOff = keep; }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue, maxValue = 1f;
		public bool wholeNumbers;
		[SerializeField] float m_Value;

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, m_Value); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		public float size = 0.2f;
		[SerializeField] float m_Value;
		public float value
		{
			get { return m_Value; }
			set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		public Vector2 velocity;
		[SerializeField] Vector2 m_Position = new Vector2(0f, 1f);
		/// <summary>
		/// Only the stored value changes and content is never moved. Unity's ScrollRect moves
		/// content to match a new normalized position.
		/// </summary>
		public Vector2 normalizedPosition { get { return m_Position; } set { if (value == m_Position) return; m_Position = value; onValueChanged.Invoke(value); } }
		public float horizontalNormalizedPosition { get { return m_Position.x; } set { normalizedPosition = new Vector2(value, m_Position.y); } }
		public float verticalNormalizedPosition { get { return m_Position.y; } set { normalizedPosition = new Vector2(m_Position.x, value); } }
		public void StopMovement() => velocity = Vector2.zero;
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public int characterLimit;
		public Text textComponent;
		[SerializeField] string m_Text = "";
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == m_Text) return;
				m_Text = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
		/// <summary>
		/// isFocused is always false here and ActivateInputField does nothing. Unity's
		/// ActivateInputField gives the field keyboard focus.
		/// </summary>
		public bool isFocused => false;
		public void ActivateInputField() { }
	}

	public abstract class LayoutGroup : UIBehaviour { }

	/// <summary>
	/// No layout is done here, so children keep their positions. Unity's GridLayoutGroup arranges
	/// them into cells of cellSize with spacing.
	/// </summary>
	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Vector2 cellSize = new Vector2(100f, 100f), spacing;
		public Constraint constraint;
		public int constraintCount = 2;
	}
}
