// Stands in for UnityEngine.UI as state (nothing is drawn): Graphic, Image, RawImage, Text (with plausible preferred
// sizes from the text), Selectable, Button (onClick through IPointerClickHandler), Toggle/ToggleGroup, ScrollRect
// (content, normalized positions, drag moves the content), layout components, CanvasScaler; and the UnityEngine enums
// they use (TextAnchor, FontStyle, wrap modes).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}

namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}

	public abstract class Graphic : UIBehaviour
	{
		internal Color m_Color = Color.white;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		public bool raycastTarget { get; set; } = true;
		public virtual Material material { get; set; }
		public virtual Texture mainTexture => null;
		public RectTransform rectTransform => (RectTransform)transform;
		public Canvas canvas => GetComponentInParent<Canvas>();
		public CanvasRenderer canvasRenderer => gameObject.FindComponent(typeof(CanvasRenderer)) as CanvasRenderer ?? gameObject.AddComponent<CanvasRenderer>();
		public virtual void SetNativeSize() { }
		public virtual void SetAllDirty() { }
		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic, ILayoutElement
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
		internal Sprite m_Sprite;
		internal float m_FillAmount = 1f;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public Sprite overrideSprite { get; set; }
		public Type type { get; set; } = Type.Simple;
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
		public bool fillClockwise { get; set; } = true;
		public bool fillCenter { get; set; } = true;
		public int fillOrigin { get; set; }
		public bool preserveAspect { get; set; }
		public override Texture mainTexture => m_Sprite != null ? m_Sprite.texture : null;
		/// <summary>Sizes the rect to the sprite's pixel size.</summary>
		public override void SetNativeSize() { if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
		public float minWidth => 0;
		public float minHeight => 0;
		public float preferredWidth => m_Sprite != null ? m_Sprite.rect.width : 0;
		public float preferredHeight => m_Sprite != null ? m_Sprite.rect.height : 0;
		public float flexibleWidth => -1;
		public float flexibleHeight => -1;
		public int layoutPriority => 0;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
		public override Texture mainTexture => texture;
		public override void SetNativeSize() { if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height); }
	}

	public class Text : MaskableGraphic, ILayoutElement
	{
		internal string m_Text = "";
		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public float lineSpacing { get; set; } = 1f;
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public bool alignByGeometry { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
		public VerticalWrapMode verticalOverflow { get; set; } = VerticalWrapMode.Truncate;

		string Plain => System.Text.RegularExpressions.Regex.Replace(m_Text ?? "", supportRichText ? "<[^>]+>" : "(?!)", "");
		static float CharWidth(char c, int size) => c < 0x2E80 ? size * 0.55f : size * 1f;
		float LineWidth(string line) { float w = 0; foreach (var c in line) w += CharWidth(c, fontSize); return w; }
		/// <summary>The widest line: 0.55 x fontSize for narrow characters, 1 x fontSize for CJK.</summary>
		public float preferredWidth => Plain.Split('\n').Select(LineWidth).DefaultIfEmpty(0).Max();
		/// <summary>Lines (wrapped at the rect width when wrapping) x fontSize x 1.15 x lineSpacing.</summary>
		public float preferredHeight
		{
			get
			{
				var width = rectTransform != null ? rectTransform.rect.width : 0f;
				int lines = 0;
				foreach (var l in Plain.Split('\n'))
					lines += horizontalOverflow == HorizontalWrapMode.Wrap && width > 0 ? Math.Max(1, (int)Math.Ceiling(LineWidth(l) / width)) : 1;
				return lines * fontSize * 1.15f * lineSpacing;
			}
		}
		public float minWidth => 0;
		public float minHeight => 0;
		public float flexibleWidth => -1;
		public float flexibleHeight => -1;
		public int layoutPriority => 0;
		public override void SetNativeSize() { rectTransform.sizeDelta = new Vector2(preferredWidth, preferredHeight); }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }
		internal Graphic m_TargetGraphic;
		internal bool m_Interactable = true;
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
		public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }
		public Transition transition { get; set; } = Transition.ColorTint;
		/// <summary>Interactable and not under a non-interactable CanvasGroup.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var g = t.m_GameObject.FindComponent(typeof(CanvasGroup)) as CanvasGroup;
				if (g != null && g.enabled) { if (!g.interactable) return false; if (g.ignoreParentGroups) break; }
			}
			return true;
		}
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void Select() { EventSystem.current?.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[NonSerialized] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
		/// <summary>Invokes onClick when active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		internal ToggleGroup m_Group;
		internal bool m_IsOn;
		[NonSerialized] public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic { get; set; }
		public ToggleGroup group
		{
			get => m_Group;
			set { m_Group?.Unregister(this); m_Group = value; m_Group?.Register(this); if (m_Group != null && m_IsOn) m_Group.NotifyToggleOn(this); }
		}
		public bool isOn { get => m_IsOn; set => Set(value, true); }
		internal void Set(bool value, bool send)
		{
			if (m_IsOn == value) return;
			if (m_Group != null && !value && !m_Group.allowSwitchOff && m_Group.ActiveCount() <= 1 && isActiveAndEnabled) return;
			m_IsOn = value;
			if (value && m_Group != null) m_Group.NotifyToggleOn(this);
			if (send) onValueChanged.Invoke(value);
		}
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
		protected override void OnEnable() { m_Group?.Register(this); }
	}

	public class Scrollbar : Selectable
	{
		public float size = 0.2f;
		public float value;
	}

	public class ToggleGroup : UIBehaviour
	{
		readonly List<Toggle> m_Toggles = new List<Toggle>();
		public bool allowSwitchOff { get; set; }
		internal void Register(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
		internal void Unregister(Toggle t) => m_Toggles.Remove(t);
		internal int ActiveCount() => m_Toggles.Count(t => t.m_IsOn);
		public void NotifyToggleOn(Toggle toggle) { foreach (var t in m_Toggles.ToArray()) if (t != toggle) t.Set(false, true); }
		public bool AnyTogglesOn() => m_Toggles.Any(t => t.m_IsOn);
		public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(t => t.m_IsOn);
		public void SetAllTogglesOff() { bool a = allowSwitchOff; allowSwitchOff = true; foreach (var t in m_Toggles.ToArray()) t.isOn = false; allowSwitchOff = a; }
	}

	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
		public enum ScrollbarVisibility { Permanent = 0, AutoHide = 1, AutoHideAndExpandViewport = 2 }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] internal RectTransform m_Content;
		internal RectTransform m_Viewport;
		[NonSerialized] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		[NonSerialized] bool m_Dragging;

		public RectTransform content { get => m_Content; set => m_Content = value; }
		public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public float elasticity { get; set; } = 0.1f;
		public bool inertia { get; set; } = true;
		public float decelerationRate { get; set; } = 0.135f;
		public float scrollSensitivity { get; set; } = 1f;
		public Vector2 velocity { get; set; }
		public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		RectTransform ViewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;
		Vector2 Hidden => m_Content == null ? Vector2.zero : new Vector2(m_Content.rect.width - ViewRect.rect.width, m_Content.rect.height - ViewRect.rect.height);
		/// <summary>0 = left, 1 = right: how far the content is scrolled left of its start.</summary>
		public float horizontalNormalizedPosition
		{
			get { var h = Hidden.x; if (m_Content == null) return 0; if (h <= 0) return -m_Content.anchoredPosition.x > 0 ? 1 : 0; return -m_Content.anchoredPosition.x / h; }
			set { if (m_Content == null) return; var a = m_Content.anchoredPosition; a.x = -value * Math.Max(0, Hidden.x); m_Content.anchoredPosition = a; m_OnValueChanged.Invoke(normalizedPosition); }
		}
		/// <summary>1 = top, 0 = bottom: how far the content is scrolled up from its start.</summary>
		public float verticalNormalizedPosition
		{
			get { var h = Hidden.y; if (m_Content == null) return 1; if (h <= 0) return m_Content.anchoredPosition.y > 0 ? 0 : 1; return 1f - m_Content.anchoredPosition.y / h; }
			set { if (m_Content == null) return; var a = m_Content.anchoredPosition; a.y = (1f - value) * Math.Max(0, Hidden.y); m_Content.anchoredPosition = a; m_OnValueChanged.Invoke(normalizedPosition); }
		}
		public Vector2 normalizedPosition
		{
			get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
			set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
		}
		public virtual void StopMovement() { velocity = Vector2.zero; }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData) { if (IsActive()) m_Dragging = true; }
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || m_Content == null || !IsActive()) return;
			var d = eventData.delta;
			var a = m_Content.anchoredPosition;
			if (horizontal) a.x += d.x;
			if (vertical) a.y += d.y;
			m_Content.anchoredPosition = a;
			velocity = d / Math.Max(Time.deltaTime, 1e-3f);
			m_OnValueChanged.Invoke(normalizedPosition);
		}
		public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }
		public virtual void OnScroll(PointerEventData data) { }
	}

	public class LayoutElement : UIBehaviour, ILayoutElement
	{
		public bool ignoreLayout { get; set; }
		public float minWidth { get; set; } = -1;
		public float minHeight { get; set; } = -1;
		public float preferredWidth { get; set; } = -1;
		public float preferredHeight { get; set; } = -1;
		public float flexibleWidth { get; set; } = -1;
		public float flexibleHeight { get; set; } = -1;
		public int layoutPriority { get; set; } = 1;
	}

	public static class LayoutUtility
	{
		static float Get(RectTransform rect, Func<ILayoutElement, float> f, float fallback)
		{
			if (rect == null) return 0;
			float best = -1; int prio = int.MinValue;
			foreach (var c in rect.m_GameObject.m_Components)
			{
				if (c.m_Destroyed || !(c is ILayoutElement e) || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
				if (c is LayoutElement le && le.ignoreLayout) continue;
				var v = f(e);
				if (v < 0) continue;
				if (e.layoutPriority > prio) { prio = e.layoutPriority; best = v; }
				else if (e.layoutPriority == prio) best = Math.Max(best, v);
			}
			return best >= 0 ? best : fallback;
		}
		public static float GetPreferredWidth(RectTransform rect) => Get(rect, e => e.preferredWidth, rect != null ? rect.rect.width : 0);
		public static float GetPreferredHeight(RectTransform rect) => Get(rect, e => e.preferredHeight, rect != null ? rect.rect.height : 0);
		public static float GetMinWidth(RectTransform rect) => Get(rect, e => e.minWidth, 0);
		public static float GetMinHeight(RectTransform rect) => Get(rect, e => e.minHeight, 0);
	}

	public abstract class LayoutGroup : UIBehaviour, ILayoutElement
	{
		[NonSerialized] RectOffset m_Padding = new RectOffset();
		public RectOffset padding { get => m_Padding; set => m_Padding = value ?? new RectOffset(); }
		public TextAnchor childAlignment { get; set; } = TextAnchor.UpperLeft;
		protected RectTransform rectTransform => (RectTransform)transform;
		protected IEnumerable<RectTransform> rectChildren => transform.m_Children.Where(c => c.m_GameObject.activeSelf).OfType<RectTransform>()
			.Where(c => !(c.m_GameObject.FindComponent(typeof(LayoutElement)) is LayoutElement le && le.ignoreLayout));
		public virtual float minWidth => padding.horizontal;
		public virtual float minHeight => padding.vertical;
		public abstract float preferredWidth { get; }
		public abstract float preferredHeight { get; }
		public virtual float flexibleWidth => -1;
		public virtual float flexibleHeight => -1;
		public virtual int layoutPriority => 0;
		public virtual void SetLayoutHorizontal() { }
		public virtual void SetLayoutVertical() { }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
		public bool childControlWidth { get; set; } = true;
		public bool childControlHeight { get; set; } = true;
		internal float Sum(Func<RectTransform, float> f) { var l = rectChildren.ToList(); return l.Sum(f) + spacing * Math.Max(0, l.Count - 1); }
		internal float Max(Func<RectTransform, float> f) => rectChildren.Select(f).DefaultIfEmpty(0).Max();
	}

	/// <summary>Preferred size: children side by side plus spacing and padding.</summary>
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public override float preferredWidth => padding.horizontal + Sum(LayoutUtility.GetPreferredWidth);
		public override float preferredHeight => padding.vertical + Max(LayoutUtility.GetPreferredHeight);
	}

	/// <summary>Preferred size: children stacked plus spacing and padding.</summary>
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public override float preferredWidth => padding.horizontal + Max(LayoutUtility.GetPreferredWidth);
		public override float preferredHeight => padding.vertical + Sum(LayoutUtility.GetPreferredHeight);
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
		public ScaleMode uiScaleMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
		public ScreenMatchMode screenMatchMode { get; set; }
		public float matchWidthOrHeight { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
	}

	public class GraphicRaycaster : UIBehaviour
	{
		public bool ignoreReversedGraphics { get; set; } = true;
	}
}
