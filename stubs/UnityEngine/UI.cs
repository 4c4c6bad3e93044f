// Stand-in of the Unity engine: UnityEngine.UI (Graphic, Image, Text, Selectable, Button, ScrollRect, GraphicRaycaster, Mask), without drawing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// A UI element with a colour. CrossFadeColor/CrossFadeAlpha tween the CanvasRenderer colour (a second tint that
	/// multiplies `color`, as in Unity), frame by frame; `color` itself is left alone.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(CanvasRenderer))]
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;

		[NonSerialized] private CanvasRenderer m_CanvasRenderer;

		// The running colour tween, stepped by EngineUpdate.
		[NonSerialized] private bool m_Tweening;
		[NonSerialized] private Color m_TweenStart;
		[NonSerialized] private Color m_TweenTarget;
		[NonSerialized] private float m_TweenDuration;
		[NonSerialized] private float m_TweenElapsed;
		[NonSerialized] private bool m_TweenIgnoreTimeScale;
		[NonSerialized] private bool m_TweenRGB;
		[NonSerialized] private bool m_TweenAlpha;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		/// <summary>Whether a tap can hit this graphic (a full-screen one covers the canvases below it).</summary>
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

		/// <summary>The nearest Canvas on this object or above it.</summary>
		public Canvas canvas
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}

		/// <summary>The CanvasRenderer of this object (added when missing, as Unity's RequireComponent does).</summary>
		public CanvasRenderer canvasRenderer
		{
			get
			{
				if (m_CanvasRenderer == null || m_CanvasRenderer.gameObject != gameObject)
				{
					m_CanvasRenderer = GetComponent<CanvasRenderer>();
					if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
				}
				return m_CanvasRenderer;
			}
		}

		public virtual void SetNativeSize() { }

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
		}

		/// <summary>Tweens the CanvasRenderer colour to targetColor over duration seconds (at once when 0 or inactive).</summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
		{
			if (!useRGB && !useAlpha) return;
			Color current = canvasRenderer.GetColor();
			if (current.Equals(targetColor))
			{
				m_Tweening = false;
				return;
			}
			m_TweenStart = current;
			m_TweenTarget = targetColor;
			m_TweenDuration = duration;
			m_TweenElapsed = 0f;
			m_TweenIgnoreTimeScale = ignoreTimeScale;
			m_TweenRGB = useRGB;
			m_TweenAlpha = useAlpha;
			if (duration <= 0f || !gameObject.activeInHierarchy)
			{
				m_Tweening = false;
				ApplyTween(1f);
				return;
			}
			m_Tweening = true;
		}

		private void ApplyTween(float t)
		{
			Color c = Color.Lerp(m_TweenStart, m_TweenTarget, t);
			if (!m_TweenRGB) { c.r = m_TweenStart.r; c.g = m_TweenStart.g; c.b = m_TweenStart.b; }
			if (!m_TweenAlpha) c.a = m_TweenStart.a;
			canvasRenderer.SetColor(c);
		}

		protected internal override void EngineUpdate()
		{
			base.EngineUpdate();
			if (!m_Tweening) return;
			m_TweenElapsed += m_TweenIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			ApplyTween(Mathf.Clamp01(m_TweenElapsed / m_TweenDuration));
			if (m_TweenElapsed >= m_TweenDuration) m_Tweening = false;
		}

		protected override void OnDisable()
		{
			// The tween is a coroutine of this object in Unity; it ends with it.
			m_Tweening = false;
			base.OnDisable();
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	/// <summary>Shows a sprite (not drawn here); SetNativeSize sizes the RectTransform to the sprite.</summary>
	public class Image : MaskableGraphic
	{
		[SerializeField] private Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		/// <summary>Sprite pixels per UI unit: the sprite's pixelsPerUnit over the canvas's reference (100).</summary>
		public float pixelsPerUnit
		{
			get
			{
				float spritePixelsPerUnit = sprite != null ? sprite.pixelsPerUnit : 100f;
				Canvas c = canvas;
				float reference = c != null ? c.referencePixelsPerUnit : 100f;
				return spritePixelsPerUnit / reference;
			}
		}

		/// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
		public override void SetNativeSize()
		{
			Sprite s = sprite;
			RectTransform rt = rectTransform;
			if (s == null || rt == null) return;
			float ppu = pixelsPerUnit;
			rt.sizeDelta = new Vector2(s.rect.width / ppu, s.rect.height / ppu);
		}
	}

	/// <summary>A text label (not drawn here).</summary>
	public class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private int m_FontSize = 14;
		[SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;

		/// <summary>The string shown; null is stored as "".</summary>
		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }

		public override string ToString() { return base.ToString() + " \"" + m_Text + "\""; }
	}

	/// <summary>The tint colours of a Selectable's states and how long a fade to one takes.</summary>
	[Serializable]
	public struct ColorBlock
	{
		[SerializeField] private Color m_NormalColor;
		[SerializeField] private Color m_HighlightedColor;
		[SerializeField] private Color m_PressedColor;
		[SerializeField] private Color m_DisabledColor;
		[SerializeField] private float m_FadeDuration;

		public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
		public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
		public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
		public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
		public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock c = new ColorBlock();
				c.m_NormalColor = new Color32(255, 255, 255, 255);
				c.m_HighlightedColor = new Color32(245, 245, 245, 255);
				c.m_PressedColor = new Color32(200, 200, 200, 255);
				c.m_DisabledColor = new Color32(200, 200, 200, 128);
				c.m_FadeDuration = 0.1f;
				return c;
			}
		}
	}

	/// <summary>
	/// A UI control with Unity's states: pointer down/up/enter/exit move between Normal, Highlighted, Pressed and
	/// Disabled, and each change runs DoStateTransition (a colour tint of targetGraphic).
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

		private static readonly List<Selectable> s_Selectables = new List<Selectable>();

		[SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;

		private bool isPointerInside;
		private bool isPointerDown;

		/// <summary>The enabled Selectables.</summary>
		public static List<Selectable> allSelectables
		{
			get { s_Selectables.RemoveAll(s => s == null); return s_Selectables; }
		}

		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; OnSetProperty(); } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; OnSetProperty(); } }

		/// <summary>Setting it moves the control to Normal or Disabled through DoStateTransition.</summary>
		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				OnSetProperty();
			}
		}

		/// <summary>Interactable, and no enabled CanvasGroup on this object or above (up to one that ignores its parents) forbids it.</summary>
		public virtual bool IsInteractable()
		{
			return GroupsAllowInteraction() && m_Interactable;
		}

		private bool GroupsAllowInteraction()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (g.enabled && !g.interactable) return false;
					if (g.ignoreParentGroups) stop = true;
				}
				if (stop) break;
			}
			return true;
		}

		/// <summary>Called by a CanvasGroup above this control when its interactable flag changes.</summary>
		internal void OnCanvasGroupChanged() { OnSetProperty(); }

		protected SelectionState currentSelectionState
		{
			get
			{
				if (!IsInteractable()) return SelectionState.Disabled;
				if (isPointerDown) return SelectionState.Pressed;
				if (isPointerInside) return SelectionState.Highlighted;
				return SelectionState.Normal;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			s_Selectables.Add(this);
			isPointerDown = false;
			DoStateTransition(currentSelectionState, true);
		}

		/// <summary>Forgets the pointer and puts the tint back to white at once.</summary>
		protected override void OnDisable()
		{
			s_Selectables.Remove(this);
			isPointerInside = false;
			isPointerDown = false;
			StartColorTween(Color.white, true);
			base.OnDisable();
		}

		private void OnSetProperty() { DoStateTransition(currentSelectionState, false); }

		/// <summary>Shows the state: tints targetGraphic with the state's colour.</summary>
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			if (!gameObject.activeInHierarchy) return;
			Color tintColor;
			switch (state)
			{
				case SelectionState.Highlighted: tintColor = m_Colors.highlightedColor; break;
				case SelectionState.Pressed: tintColor = m_Colors.pressedColor; break;
				case SelectionState.Disabled: tintColor = m_Colors.disabledColor; break;
				default: tintColor = m_Colors.normalColor; break;
			}
			StartColorTween(tintColor, instant);
		}

		private void StartColorTween(Color targetColor, bool instant)
		{
			if (m_TargetGraphic == null) return;
			m_TargetGraphic.CrossFadeColor(targetColor, instant ? 0f : m_Colors.fadeDuration, true, true);
		}

		private void EvaluateAndTransitionToSelectionState()
		{
			if (!IsActive() || !IsInteractable()) return;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			isPointerDown = true;
			EvaluateAndTransitionToSelectionState();
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			isPointerDown = false;
			EvaluateAndTransitionToSelectionState();
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			isPointerInside = true;
			EvaluateAndTransitionToSelectionState();
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			isPointerInside = false;
			EvaluateAndTransitionToSelectionState();
		}
	}

	/// <summary>A Selectable that invokes onClick on a click while active and interactable.</summary>
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}

	/// <summary>
	/// A scroll view, plain geometry: content is taken to hang from the view's top edge, so content.localPosition.y 0
	/// shows its top; the scrollable height is content.sizeDelta.y minus the view's. It moves nothing by itself: the
	/// game's scripts move the content (ScrollFixedController follows the finger) and use `enabled` as a busy flag.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] private RectTransform m_Content;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }

		/// <summary>1 shows the top of the content, 0 the bottom; content that fits the view stays put (and reads 1).</summary>
		public float verticalNormalizedPosition
		{
			get
			{
				float span = HiddenHeight();
				return span > 0f ? 1f - m_Content.localPosition.y / span : 1f;
			}
			set
			{
				float span = HiddenHeight();
				if (span <= 0f) return;
				Vector3 pos = m_Content.localPosition;
				pos.y = (1f - value) * span;
				m_Content.localPosition = pos;
			}
		}

		/// <summary>How much taller the content is than the view (never negative; 0 without content).</summary>
		private float HiddenHeight()
		{
			if (m_Content == null) return 0f;
			RectTransform view = GetComponent<RectTransform>();
			float viewHeight = view != null ? view.sizeDelta.y : 0f;
			return Math.Max(0f, m_Content.sizeDelta.y - viewHeight);
		}
	}

	/// <summary>Lets the event system reach the Graphics under its Canvas; the host's taps check that it is enabled.</summary>
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
	}
}
