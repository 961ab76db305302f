// Stands in for UnityEngine.UI as state (nothing is drawn): Graphic, Image, Text (with plausible preferred sizes from the
// text), Selectable, Button (onClick through IPointerClickHandler), Scrollbar, ScrollRect (content, normalized positions,
// drag moves the content), layout components, CanvasScaler; and UnityEngine.TextAnchor.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
}

namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
		float preferredWidth { get; }
		float preferredHeight { get; }
		int layoutPriority { get; }
	}

	public abstract class Graphic : UIBehaviour
	{
		internal Color m_Color = Color.white;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		public RectTransform rectTransform => (RectTransform)transform;
		public virtual void SetNativeSize() { }
	}

	public class Image : Graphic, ILayoutElement
	{
		internal Sprite m_Sprite;
		internal float m_FillAmount = 1f;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
		/// <summary>Sizes the rect to the sprite's pixel size.</summary>
		public override void SetNativeSize() { if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
		public float preferredWidth => m_Sprite != null ? m_Sprite.rect.width : 0;
		public float preferredHeight => m_Sprite != null ? m_Sprite.rect.height : 0;
		public int layoutPriority => 0;
	}

	public class Text : Graphic, ILayoutElement
	{
		internal string m_Text = "";
		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
		public int fontSize { get; set; } = 14;

		string Plain => System.Text.RegularExpressions.Regex.Replace(m_Text ?? "", "<[^>]+>", "");
		/// <summary>
		/// Widths here are estimates. Unity's Text measures with the font's glyph metrics, so its
		/// real preferred sizes differ.
		/// </summary>
		static float CharWidth(char c, int size) => c < 0x2E80 ? size * 0.55f : size * 1f;
		float LineWidth(string line) { float w = 0; foreach (var c in line) w += CharWidth(c, fontSize); return w; }
		/// <summary>The widest line: 0.55 x fontSize for narrow characters, 1 x fontSize for CJK.</summary>
		public float preferredWidth => Plain.Split('\n').Select(LineWidth).DefaultIfEmpty(0).Max();
		/// <summary>Lines (wrapped at the rect width) x fontSize x 1.15.</summary>
		public float preferredHeight
		{
			get
			{
				var width = rectTransform != null ? rectTransform.rect.width : 0f;
				int lines = 0;
				foreach (var l in Plain.Split('\n'))
					lines += width > 0 ? Math.Max(1, (int)Math.Ceiling(LineWidth(l) / width)) : 1;
				return lines * fontSize * 1.15f;
			}
		}
		public int layoutPriority => 0;
	}

	public class Selectable : UIBehaviour
	{
		internal bool m_Interactable = true;
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[NonSerialized] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick => m_OnClick;
		/// <summary>Invokes onClick when active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// eventData is ignored here. Unity's Button only reacts to the left button and also
			// counts parent CanvasGroups when deciding whether it is interactable.
			if (!IsActive() || !m_Interactable) return;
			m_OnClick.Invoke();
		}
	}

	public class Scrollbar : Selectable
	{
		public float size = 0.2f;
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[SerializeField] internal RectTransform m_Content;
		[NonSerialized] bool m_Dragging;

		public RectTransform content => m_Content;
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;

		Vector2 Hidden => m_Content == null ? Vector2.zero : new Vector2(m_Content.rect.width - ((RectTransform)transform).rect.width, m_Content.rect.height - ((RectTransform)transform).rect.height);
		/// <summary>0 = left, 1 = right: how far the content is scrolled left of its start.</summary>
		public float horizontalNormalizedPosition
		{
			set { if (m_Content == null) return; var a = m_Content.anchoredPosition; a.x = -value * Math.Max(0, Hidden.x); m_Content.anchoredPosition = a; }
		}
		/// <summary>1 = top, 0 = bottom: how far the content is scrolled up from its start.</summary>
		public float verticalNormalizedPosition
		{
			set { if (m_Content == null) return; var a = m_Content.anchoredPosition; a.y = (1f - value) * Math.Max(0, Hidden.y); m_Content.anchoredPosition = a; }
		}
		public virtual void StopMovement() { }
		public virtual void OnBeginDrag(PointerEventData eventData) { if (IsActive()) m_Dragging = true; }
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || m_Content == null || !IsActive()) return;
			var d = eventData.delta;
			var a = m_Content.anchoredPosition;
			// Content moves by the raw pointer delta, with no clamping. Unity converts the pointer
			// position into the view's local space and applies its movement type (elastic or
			// clamped) at the bounds.
			if (horizontal) a.x += d.x;
			if (vertical) a.y += d.y;
			m_Content.anchoredPosition = a;
		}
		public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }
	}

	public class LayoutElement : UIBehaviour, ILayoutElement
	{
		public float minWidth { get; set; } = -1;
		public float minHeight { get; set; } = -1;
		public float preferredWidth { get; set; } = -1;
		public float preferredHeight { get; set; } = -1;
		public int layoutPriority => 1;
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
				var v = f(e);
				if (v < 0) continue;
				if (e.layoutPriority > prio) { prio = e.layoutPriority; best = v; }
				else if (e.layoutPriority == prio) best = Math.Max(best, v);
			}
			return best >= 0 ? best : fallback;
		}
		/// <summary>
		/// Falls back to the rect's current size when no element gives a value, and ignores minimum
		/// sizes. Unity falls back to 0 and takes the larger of the minimum and preferred sizes.
		/// </summary>
		public static float GetPreferredWidth(RectTransform rect) => Get(rect, e => e.preferredWidth, rect != null ? rect.rect.width : 0);
		public static float GetPreferredHeight(RectTransform rect) => Get(rect, e => e.preferredHeight, rect != null ? rect.rect.height : 0);
	}

	public abstract class LayoutGroup : UIBehaviour, ILayoutElement
	{
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor childAlignment { get; set; } = TextAnchor.UpperLeft;
		protected IEnumerable<RectTransform> rectChildren => transform.m_Children.Where(c => c.m_GameObject.activeSelf).OfType<RectTransform>();
		public abstract float preferredWidth { get; }
		public abstract float preferredHeight { get; }
		public int layoutPriority => 0;
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		/// <summary>
		/// Padding is left out of these sums and maxima, while Unity's layout groups add their
		/// padding to their preferred size.
		/// </summary>
		internal float Sum(Func<RectTransform, float> f) { var l = rectChildren.ToList(); return l.Sum(f) + spacing * Math.Max(0, l.Count - 1); }
		internal float Max(Func<RectTransform, float> f) => rectChildren.Select(f).DefaultIfEmpty(0).Max();
	}

	/// <summary>Preferred size: children side by side plus spacing.</summary>
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public override float preferredWidth => Sum(LayoutUtility.GetPreferredWidth);
		public override float preferredHeight => Max(LayoutUtility.GetPreferredHeight);
	}

	/// <summary>Preferred size: children stacked plus spacing.</summary>
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public override float preferredWidth => Max(LayoutUtility.GetPreferredWidth);
		public override float preferredHeight => Sum(LayoutUtility.GetPreferredHeight);
	}

	public class CanvasScaler : UIBehaviour { }
}
