// Stand-in of the Unity engine: sprites, renderers, Rigidbody2D, Camera, Screen, Canvas, CanvasGroup, CanvasRenderer and text enums, with nothing drawn.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
	/// <summary>A sprite's geometry (no pixels). `new Sprite()` is a blank 100 x 100 pixel placeholder pivoted at its centre.</summary>
	public class Sprite : Object
	{
		private Rect m_Rect;
		private Vector2 m_Pivot;
		private float m_PixelsPerUnit;

		public Sprite() : this("Sprite") { }

		public Sprite(string name) : this(name, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f) { }

		/// <summary>A placeholder of the given pixel rect, pivot (0..1 of the rect) and pixels per unit.</summary>
		public Sprite(string name, Rect rect, Vector2 normalizedPivot, float pixelsPerUnit)
		{
			this.name = name;
			m_Rect = rect;
			m_Pivot = new Vector2(normalizedPivot.x * rect.width, normalizedPivot.y * rect.height);
			m_PixelsPerUnit = pixelsPerUnit;
		}

		public Rect rect { get { return m_Rect; } }
		/// <summary>Pivot in pixels from the rect's bottom-left corner.</summary>
		public Vector2 pivot { get { return m_Pivot; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }

		/// <summary>The sprite's box in local units, relative to its pivot.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
				Vector3 center = new Vector3((m_Rect.width / 2f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height / 2f - m_Pivot.y) / m_PixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}

	/// <summary>Something that would be drawn: enabled flag and sorting.</summary>
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Color m_Color = Color.white;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	/// <summary>A 2D body without physics simulation: MovePosition moves the transform (world position) at once.</summary>
	public class Rigidbody2D : Component
	{
		public void MovePosition(Vector2 position)
		{
			transform.position = new Vector3(position.x, position.y, transform.position.z);
		}
	}

	/// <summary>A camera (nothing rendered); screen/world conversions of an orthographic view centred on its position.</summary>
	public class Camera : Behaviour
	{
		[SerializeField] private float m_OrthographicSize = 5f;
		[SerializeField] private bool m_Orthographic;

		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	/// <summary>The phone's screen: 720 x 1280 pixels, portrait.</summary>
	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	/// <summary>A UI canvas: render mode, sorting and camera (nothing drawn).</summary>
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		[SerializeField] private float m_ReferencePixelsPerUnit = 100f;

		public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }
		/// <summary>Canvases with a higher order are drawn, and take taps, above the others.</summary>
		public int sortingOrder { get; set; }
	}

	/// <summary>Alpha and interaction of a UI subtree; turning interactable off disables the Selectables under it.</summary>
	public class CanvasGroup : Behaviour
	{
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private bool m_IgnoreParentGroups;

		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				NotifySelectables();
			}
		}

		public bool ignoreParentGroups
		{
			get { return m_IgnoreParentGroups; }
			set
			{
				if (m_IgnoreParentGroups == value) return;
				m_IgnoreParentGroups = value;
				NotifySelectables();
			}
		}

		/// <summary>Lets the enabled Selectables under this group show their new state.</summary>
		private void NotifySelectables()
		{
			foreach (Selectable s in Selectable.allSelectables.ToArray())
			{
				for (Transform t = s.transform; t != null; t = t.parent)
				{
					if (t == transform) { s.OnCanvasGroupChanged(); break; }
				}
			}
		}
	}

	/// <summary>The per-object draw tint of a UI Graphic (Graphic.CrossFadeColor fades it).</summary>
	public class CanvasRenderer : Component
	{
		private Color m_Color = Color.white;

		public Color GetColor() { return m_Color; }
		public void SetColor(Color color) { m_Color = color; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
