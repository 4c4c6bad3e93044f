// Stand-in of the Unity engine: UnityEngine.Transform and RectTransform (hierarchy, local values; world position = sum of local positions).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

		public Vector3 position
		{
			// World position here is only the sum of local positions up the chain; Unity also
			// applies each parent's rotation and scale.
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = (object)m_Parent == null ? value : value - m_Parent.position; }
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_Parent)) return;
			bool wasActive = m_GameObject.activeInHierarchy;
			Vector3 world = position;
			Siblings().Remove(this);
			m_Parent = p;
			Siblings().Add(this);
			// Only position is kept here when worldPositionStays is true; Unity keeps world
			// rotation and scale as well.
			if (worldPositionStays) position = world;
			if (wasActive != m_GameObject.activeInHierarchy) Engine.RefreshTree(m_GameObject);
		}

		/// <summary>The list this transform sits in: its parent's children, or the scene roots.</summary>
		internal List<Transform> Siblings() { return (object)m_Parent == null ? Engine.s_Roots : m_Parent.m_Children; }

		/// <summary>Puts another Transform kind (RectTransform) in this one's place, keeping hierarchy and local values.</summary>
		internal Transform ReplaceWith(Transform t)
		{
			t.m_GameObject = m_GameObject;
			t.CopyLocal(this);
			t.m_Parent = m_Parent;
			t.m_Children = m_Children;
			foreach (Transform child in m_Children) child.m_Parent = t;
			List<Transform> siblings = Siblings();
			siblings[siblings.IndexOf(this)] = t;
			m_GameObject.m_Components[0] = t;
			m_Children = new List<Transform>();
			m_Parent = null;
			m_Destroyed = true;
			return t;
		}

		internal virtual void CopyLocal(Transform from)
		{
			m_LocalPosition = from.m_LocalPosition;
		}

		/// <summary>A child by name or path "a/b" (inactive children too).</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_Children)
					if (child.name == part) { next = child; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		internal override void CopyLocal(Transform from)
		{
			base.CopyLocal(from);
			var r = from as RectTransform;
			if ((object)r == null) return;
			sizeDelta = r.sizeDelta;
			pivot = r.pivot;
			anchorMin = r.anchorMin;
			anchorMax = r.anchorMax;
		}
	}
}
