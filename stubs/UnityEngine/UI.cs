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
		[NonSerialized] private Sprite m_OverrideSprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }

		/// <summary>Sprite pixels per UI unit: the sprite's pixelsPerUnit over the canvas's reference (100).</summary>
		public float pixelsPerUnit
		{
			get
			{
				float spritePixelsPerUnit = overrideSprite != null ? overrideSprite.pixelsPerUnit : 100f;
				Canvas c = canvas;
				float reference = c != null ? c.referencePixelsPerUnit : 100f;
				return spritePixelsPerUnit / reference;
			}
		}

		/// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
		public override void SetNativeSize()
		{
			Sprite s = overrideSprite;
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

	[Serializable]
	public struct ColorBlock : IEquatable<ColorBlock>
	{
		[SerializeField] private Color m_NormalColor;
		[SerializeField] private Color m_HighlightedColor;
		[SerializeField] private Color m_PressedColor;
		[SerializeField] private Color m_SelectedColor;
		[SerializeField] private Color m_DisabledColor;
		[SerializeField] private float m_ColorMultiplier;
		[SerializeField] private float m_FadeDuration;

		public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
		public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
		public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
		public Color selectedColor { get { return m_SelectedColor; } set { m_SelectedColor = value; } }
		public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
		public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }
		public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock c = new ColorBlock();
				c.m_NormalColor = new Color32(255, 255, 255, 255);
				c.m_HighlightedColor = new Color32(245, 245, 245, 255);
				c.m_PressedColor = new Color32(200, 200, 200, 255);
				c.m_SelectedColor = new Color32(245, 245, 245, 255);
				c.m_DisabledColor = new Color32(200, 200, 200, 128);
				c.m_ColorMultiplier = 1f;
				c.m_FadeDuration = 0.1f;
				return c;
			}
		}

		public static bool operator ==(ColorBlock a, ColorBlock b) { return a.Equals(b); }
		public static bool operator !=(ColorBlock a, ColorBlock b) { return !a.Equals(b); }
		public bool Equals(ColorBlock o)
		{
			return normalColor == o.normalColor && highlightedColor == o.highlightedColor && pressedColor == o.pressedColor
				&& selectedColor == o.selectedColor && disabledColor == o.disabledColor && colorMultiplier == o.colorMultiplier && fadeDuration == o.fadeDuration;
		}
		public override bool Equals(object obj) { return obj is ColorBlock && Equals((ColorBlock)obj); }
		public override int GetHashCode() { return normalColor.GetHashCode() ^ pressedColor.GetHashCode() ^ disabledColor.GetHashCode(); }
	}

	[Serializable]
	public struct SpriteState : IEquatable<SpriteState>
	{
		[SerializeField] private Sprite m_HighlightedSprite;
		[SerializeField] private Sprite m_PressedSprite;
		[SerializeField] private Sprite m_SelectedSprite;
		[SerializeField] private Sprite m_DisabledSprite;

		public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }
		public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
		public Sprite selectedSprite { get { return m_SelectedSprite; } set { m_SelectedSprite = value; } }
		public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }

		public bool Equals(SpriteState o)
		{
			return highlightedSprite == o.highlightedSprite && pressedSprite == o.pressedSprite && selectedSprite == o.selectedSprite && disabledSprite == o.disabledSprite;
		}
	}

	[Serializable]
	public class AnimationTriggers
	{
		[SerializeField] private string m_NormalTrigger = "Normal";
		[SerializeField] private string m_HighlightedTrigger = "Highlighted";
		[SerializeField] private string m_PressedTrigger = "Pressed";
		[SerializeField] private string m_SelectedTrigger = "Selected";
		[SerializeField] private string m_DisabledTrigger = "Disabled";

		public string normalTrigger { get { return m_NormalTrigger; } set { m_NormalTrigger = value; } }
		public string highlightedTrigger { get { return m_HighlightedTrigger; } set { m_HighlightedTrigger = value; } }
		public string pressedTrigger { get { return m_PressedTrigger; } set { m_PressedTrigger = value; } }
		public string selectedTrigger { get { return m_SelectedTrigger; } set { m_SelectedTrigger = value; } }
		public string disabledTrigger { get { return m_DisabledTrigger; } set { m_DisabledTrigger = value; } }
	}

	/// <summary>
	/// A UI control with Unity's selection states: pointer down/up/enter/exit move between Normal, Highlighted, Pressed and
	/// Disabled, and each change runs DoStateTransition (a colour tint of targetGraphic by default).
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

		private static readonly List<Selectable> s_Selectables = new List<Selectable>();

		[SerializeField] private Transition m_Transition = Transition.ColorTint;
		[SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] private SpriteState m_SpriteState;
		[SerializeField] private AnimationTriggers m_AnimationTriggers = new AnimationTriggers();
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;

		private bool isPointerInside;
		private bool isPointerDown;
		private bool hasSelection;

		/// <summary>The enabled Selectables.</summary>
		public static List<Selectable> allSelectables
		{
			get { s_Selectables.RemoveAll(s => s == null); return s_Selectables; }
		}

		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; OnSetProperty(); } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; OnSetProperty(); } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
		public Animator animator { get { return GetComponent<Animator>(); } }

		/// <summary>Setting it moves the control to Normal or Disabled through DoStateTransition.</summary>
		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
				{
					EventSystem.current.SetSelectedGameObject(null);
				}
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
				if (hasSelection) return SelectionState.Selected;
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
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) hasSelection = true;
			isPointerDown = false;
			DoStateTransition(currentSelectionState, true);
		}

		protected override void OnDisable()
		{
			s_Selectables.Remove(this);
			InstantClearState();
			base.OnDisable();
		}

		private void OnSetProperty() { DoStateTransition(currentSelectionState, false); }

		protected virtual void InstantClearState()
		{
			string triggerName = m_AnimationTriggers.normalTrigger;
			isPointerInside = false;
			isPointerDown = false;
			hasSelection = false;
			switch (m_Transition)
			{
				case Transition.ColorTint: StartColorTween(Color.white, true); break;
				case Transition.SpriteSwap: DoSpriteSwap(null); break;
				case Transition.Animation: TriggerAnimation(triggerName); break;
			}
		}

		/// <summary>Shows the state: tints targetGraphic (ColorTint), swaps its sprite (SpriteSwap) or sets an animator trigger (Animation).</summary>
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			if (!gameObject.activeInHierarchy) return;
			Color tintColor;
			Sprite transitionSprite;
			string triggerName;
			switch (state)
			{
				case SelectionState.Highlighted: tintColor = m_Colors.highlightedColor; transitionSprite = m_SpriteState.highlightedSprite; triggerName = m_AnimationTriggers.highlightedTrigger; break;
				case SelectionState.Pressed: tintColor = m_Colors.pressedColor; transitionSprite = m_SpriteState.pressedSprite; triggerName = m_AnimationTriggers.pressedTrigger; break;
				case SelectionState.Selected: tintColor = m_Colors.selectedColor; transitionSprite = m_SpriteState.selectedSprite; triggerName = m_AnimationTriggers.selectedTrigger; break;
				case SelectionState.Disabled: tintColor = m_Colors.disabledColor; transitionSprite = m_SpriteState.disabledSprite; triggerName = m_AnimationTriggers.disabledTrigger; break;
				default: tintColor = m_Colors.normalColor; transitionSprite = null; triggerName = m_AnimationTriggers.normalTrigger; break;
			}
			switch (m_Transition)
			{
				case Transition.ColorTint: StartColorTween(tintColor * m_Colors.colorMultiplier, instant); break;
				case Transition.SpriteSwap: DoSpriteSwap(transitionSprite); break;
				case Transition.Animation: TriggerAnimation(triggerName); break;
			}
		}

		private void StartColorTween(Color targetColor, bool instant)
		{
			if (m_TargetGraphic == null) return;
			m_TargetGraphic.CrossFadeColor(targetColor, instant ? 0f : m_Colors.fadeDuration, true, true);
		}

		private void DoSpriteSwap(Sprite newSprite)
		{
			if (image == null) return;
			image.overrideSprite = newSprite;
		}

		private void TriggerAnimation(string triggername)
		{
			Animator a = animator;
			if (m_Transition != Transition.Animation || a == null || !a.isActiveAndEnabled || string.IsNullOrEmpty(triggername)) return;
			a.ResetTrigger(m_AnimationTriggers.normalTrigger);
			a.ResetTrigger(m_AnimationTriggers.highlightedTrigger);
			a.ResetTrigger(m_AnimationTriggers.pressedTrigger);
			a.ResetTrigger(m_AnimationTriggers.selectedTrigger);
			a.ResetTrigger(m_AnimationTriggers.disabledTrigger);
			a.SetTrigger(triggername);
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

		public virtual void OnSelect(BaseEventData eventData)
		{
			hasSelection = true;
			EvaluateAndTransitionToSelectionState();
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			hasSelection = false;
			EvaluateAndTransitionToSelectionState();
		}

		/// <summary>Makes this the selected object of the current EventSystem.</summary>
		public virtual void Select()
		{
			if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	/// <summary>A Selectable that invokes onClick on a click while active and interactable.</summary>
	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		private void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			Press();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			Press();
			if (!IsActive() || !IsInteractable()) return;
			DoStateTransition(SelectionState.Pressed, false);
		}
	}

	/// <summary>
	/// A scroll view. Plain geometry: content is taken to hang from the view's top-left corner, so content.localPosition
	/// (0, 0) shows its top-left; the scrollable span is content.sizeDelta minus the view's sizeDelta. A horizontal position
	/// of 1 puts content.x at -span.x, a vertical position of 0 puts content.y at +span.y. Drags move the content by the
	/// pointer delta (screen pixels = UI units); after a drag the content glides on (inertia) and comes back into range
	/// (Elastic/Clamped); positions set by other code are never corrected. onValueChanged fires each frame the content moved.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] private RectTransform m_Content;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private bool m_Vertical = true;
		[SerializeField] private MovementType m_MovementType = MovementType.Elastic;
		[SerializeField] private float m_Elasticity = 0.1f;
		[SerializeField] private bool m_Inertia = true;
		[SerializeField] private float m_DecelerationRate = 0.135f;
		[SerializeField] private float m_ScrollSensitivity = 1f;
		[SerializeField] private RectTransform m_Viewport;
		[SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		private Vector2 m_PointerStartCursor;
		private Vector2 m_ContentStartPosition;
		private Vector2 m_Velocity;
		private bool m_Dragging;
		private bool m_Settling;
		private bool m_HasPrevPosition;
		private Vector2 m_PrevPosition;
		private Vector2 m_StoredNormalized = new Vector2(0f, 1f);

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : GetComponent<RectTransform>(); } }

		/// <summary>The part of the content outside the view, per axis (never negative).</summary>
		private Vector2 HiddenSpan()
		{
			if (m_Content == null) return Vector2.zero;
			RectTransform view = viewRect;
			Vector2 viewSize = view != null ? view.sizeDelta : Vector2.zero;
			Vector2 d = m_Content.sizeDelta - viewSize;
			return new Vector2(Math.Max(0f, d.x), Math.Max(0f, d.y));
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
		}

		/// <summary>0 shows the left end of the content, 1 the right end.</summary>
		public float horizontalNormalizedPosition
		{
			get
			{
				Vector2 span = HiddenSpan();
				return span.x > 0f ? -m_Content.localPosition.x / span.x : m_StoredNormalized.x;
			}
			set { SetNormalizedPosition(value, 0); }
		}

		/// <summary>1 shows the top of the content, 0 the bottom.</summary>
		public float verticalNormalizedPosition
		{
			get
			{
				Vector2 span = HiddenSpan();
				return span.y > 0f ? 1f - m_Content.localPosition.y / span.y : m_StoredNormalized.y;
			}
			set { SetNormalizedPosition(value, 1); }
		}

		protected virtual void SetNormalizedPosition(float value, int axis)
		{
			m_StoredNormalized[axis] = value;
			if (m_Content == null) return;
			Vector2 span = HiddenSpan();
			if (span[axis] <= 0f) return;
			Vector3 pos = m_Content.localPosition;
			if (axis == 0) pos.x = -value * span.x; else pos.y = (1f - value) * span.y;
			m_Content.localPosition = pos;
		}

		/// <summary>How far pos lies outside the scrollable range, as the move that brings it back.</summary>
		private Vector2 OffsetIntoRange(Vector2 pos)
		{
			if (m_MovementType == MovementType.Unrestricted) return Vector2.zero;
			Vector2 span = HiddenSpan();
			float x = Mathf.Clamp(pos.x, -span.x, 0f) - pos.x;
			float y = Mathf.Clamp(pos.y, 0f, span.y) - pos.y;
			return new Vector2(m_Horizontal ? x : 0f, m_Vertical ? y : 0f);
		}

		private void SetContentPosition(Vector2 pos)
		{
			Vector3 p = m_Content.localPosition;
			if (m_Horizontal) p.x = pos.x;
			if (m_Vertical) p.y = pos.y;
			m_Content.localPosition = p;
		}

		private static float RubberDelta(float overStretching, float viewSize)
		{
			return (1f - 1f / (Math.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * Math.Sign(overStretching);
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			m_Velocity = Vector2.zero;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
			m_PointerStartCursor = eventData.position;
			m_ContentStartPosition = m_Content.localPosition;
			m_Dragging = true;
			m_Settling = false;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (m_Dragging) m_Settling = true;
			m_Dragging = false;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
			Vector2 pos = m_ContentStartPosition + (eventData.position - m_PointerStartCursor);
			Vector2 offset = OffsetIntoRange(pos);
			if (m_MovementType == MovementType.Clamped)
			{
				pos += offset;
			}
			else if (m_MovementType == MovementType.Elastic)
			{
				RectTransform view = viewRect;
				Vector2 viewSize = view != null ? view.sizeDelta : Vector2.zero;
				for (int axis = 0; axis < 2; axis++)
				{
					if (offset[axis] == 0f) continue;
					pos[axis] += offset[axis];
					if (viewSize[axis] > 0f) pos[axis] -= RubberDelta(offset[axis], viewSize[axis]);
				}
			}
			SetContentPosition(pos);
		}

		/// <summary>A mouse-wheel scroll: moves the content by scrollDelta times scrollSensitivity.</summary>
		public virtual void OnScroll(PointerEventData data)
		{
			if (!IsActive() || m_Content == null) return;
			Vector2 delta = data.scrollDelta;
			delta.y *= -1f;
			if (m_Vertical && !m_Horizontal) { if (Math.Abs(delta.x) > Math.Abs(delta.y)) delta.y = delta.x; delta.x = 0f; }
			if (m_Horizontal && !m_Vertical) { if (Math.Abs(delta.y) > Math.Abs(delta.x)) delta.x = delta.y; delta.y = 0f; }
			Vector2 pos = (Vector2)m_Content.localPosition + delta * m_ScrollSensitivity;
			if (m_MovementType == MovementType.Clamped) pos += OffsetIntoRange(pos);
			SetContentPosition(pos);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			m_HasPrevPosition = false;
		}

		protected override void OnDisable()
		{
			m_Dragging = false;
			m_Settling = false;
			m_Velocity = Vector2.zero;
			base.OnDisable();
		}

		protected internal override void EngineUpdate()
		{
			base.EngineUpdate();
			if (m_Content == null) return;
			float dt = Time.unscaledDeltaTime;
			Vector2 pos = m_Content.localPosition;
			if (!m_Dragging && m_Settling && dt > 0f)
			{
				Vector2 offset = OffsetIntoRange(pos);
				for (int axis = 0; axis < 2; axis++)
				{
					if (m_MovementType == MovementType.Elastic && offset[axis] != 0f)
					{
						float speed = m_Velocity[axis];
						pos[axis] = Mathf.SmoothDamp(pos[axis], pos[axis] + offset[axis], ref speed, m_Elasticity, float.PositiveInfinity, dt);
						if (Math.Abs(speed) < 1f) speed = 0f;
						if (Math.Abs(offset[axis]) < 0.5f) { pos[axis] += offset[axis]; speed = 0f; }
						m_Velocity[axis] = speed;
					}
					else if (m_Inertia)
					{
						m_Velocity[axis] *= (float)Math.Pow(m_DecelerationRate, dt);
						if (Math.Abs(m_Velocity[axis]) < 1f) m_Velocity[axis] = 0f;
						pos[axis] += m_Velocity[axis] * dt;
					}
					else
					{
						m_Velocity[axis] = 0f;
					}
				}
				if (m_MovementType == MovementType.Clamped)
				{
					Vector2 back = OffsetIntoRange(pos);
					pos += back;
					if (back.x != 0f) m_Velocity.x = 0f;
					if (back.y != 0f) m_Velocity.y = 0f;
				}
				SetContentPosition(pos);
				if (m_Velocity == Vector2.zero && OffsetIntoRange(m_Content.localPosition) == Vector2.zero) m_Settling = false;
			}
			Vector2 now = m_Content.localPosition;
			if (m_Dragging && m_Inertia && m_HasPrevPosition && dt > 0f)
			{
				Vector2 newVelocity = (now - m_PrevPosition) / dt;
				m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, dt * 10f);
			}
			if (m_HasPrevPosition && now != m_PrevPosition)
			{
				m_OnValueChanged.Invoke(normalizedPosition);
			}
			m_PrevPosition = now;
			m_HasPrevPosition = true;
		}
	}

	/// <summary>Lets the event system reach the Graphics under its Canvas; the host's taps check that it is enabled.</summary>
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
	}
}
