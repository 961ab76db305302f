// Stands in for UnityEngine.Transform and RectTransform: a real TRS hierarchy (local/world position, rotation, scale,
// parent/children/sibling order, Find, LookAt, TransformPoint). Every Transform is a RectTransform underneath, as the
// game asks GetComponent<RectTransform>() of any object. RectTransform keeps anchors, pivot, sizeDelta and derives
// anchoredPosition/rect from the parent's rect the way Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		/// <summary>
		/// The product of local scales up the chain. Unity's lossyScale is read from the world
		/// matrix, so it also reflects parent rotations and differs under rotated, non-uniformly
		/// scaled parents.
		/// </summary>
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p)
		{
			var q = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? q : m_Parent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var q = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			var v = Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		// ---- hierarchy ----
		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this || m_Parent == p && !ReferenceEquals(p, null)) return;
			if (ReferenceEquals(p, null) && m_Parent == null) return;
			for (var a = p; a != null; a = a.m_Parent) if (a == this) { Debug.LogError("SetParent: a Transform can't be its own ancestor"); return; }
			bool was = m_GameObject.ActiveInScene;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p != null && p.IsAlive ? p : null;
			m_Parent?.m_Children.Add(this);
			if (m_GameObject.m_IsAsset != (m_Parent != null && m_Parent.m_GameObject.m_IsAsset) && m_Parent != null) SetAsset(m_Parent.m_GameObject.m_IsAsset);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
				m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Runtime.ActivationChanged(m_GameObject, was);
		}
		void SetAsset(bool asset)
		{
			m_GameObject.m_IsAsset = asset;
			foreach (var c in m_Children) c.SetAsset(asset);
		}
		public int GetSiblingIndex() => m_Parent == null ? Runtime.RootIndex(m_GameObject) : m_Parent.m_Children.IndexOf(this);
		public Transform Find(string n)
		{
			Transform cur = this;
			foreach (var part in n.Split('/'))
			{
				Transform next = null;
				foreach (var c in cur.m_Children) if (c.name == part) { next = c; break; }
				if (next == null && cur.m_GameObject.m_Placeholder) next = Placeholders.Child(cur.m_GameObject, part).m_Transform; // as the prefab held it
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}
		public Transform FindChild(string n) => Find(n);
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
		internal string Path() { var s = name; for (var t = m_Parent; t != null; t = t.m_Parent) s = t.name + "/" + s; return s; }
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get => m_AnchorMin; set { var a = anchoredPosition; m_AnchorMin = value; anchoredPosition = a; } }
		public Vector2 anchorMax { get => m_AnchorMax; set { var a = anchoredPosition; m_AnchorMax = value; anchoredPosition = a; } }
		public Vector2 sizeDelta { get => m_SizeDelta; set { var a = anchoredPosition; m_SizeDelta = value; anchoredPosition = a; } }

		Rect ParentRect => m_Parent is RectTransform pr ? pr.rect : new Rect(0, 0, 0, 0);
		Vector2 AnchorReference
		{
			get
			{
				var pr = ParentRect;
				var a = new Vector2(Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
				return pr.min + Vector2.Scale(a, pr.size);
			}
		}
		public Vector2 anchoredPosition
		{
			get { var r = AnchorReference; return new Vector2(m_LocalPosition.x - r.x, m_LocalPosition.y - r.y); }
			set { var r = AnchorReference; m_LocalPosition = new Vector3(r.x + value.x, r.y + value.y, m_LocalPosition.z); }
		}
		public Rect rect
		{
			get
			{
				var pr = ParentRect;
				var size = m_SizeDelta + Vector2.Scale(m_AnchorMax - m_AnchorMin, pr.size);
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}
		public void GetLocalCorners(Vector3[] corners)
		{
			var r = rect;
			corners[0] = new Vector3(r.xMin, r.yMin, 0);
			corners[1] = new Vector3(r.xMin, r.yMax, 0);
			corners[2] = new Vector3(r.xMax, r.yMax, 0);
			corners[3] = new Vector3(r.xMax, r.yMin, 0);
		}
	}
}
