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
		private Vector4 m_Border;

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
		public Rect textureRect { get { return m_Rect; } }
		/// <summary>Pivot in pixels from the rect's bottom-left corner.</summary>
		public Vector2 pivot { get { return m_Pivot; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
		public Vector4 border { get { return m_Border; } }
		public bool packed { get { return false; } }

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
		[SerializeField] private int m_SortingOrder;
		[SerializeField] private string m_SortingLayerName = "Default";

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public int sortingLayerID { get; set; }
		/// <summary>Enabled on an active object (there is no camera culling here).</summary>
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}

	public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

	public class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private bool m_FlipX;
		[SerializeField] private bool m_FlipY;
		[SerializeField] private SpriteDrawMode m_DrawMode;
		[SerializeField] private Vector2 m_Size = Vector2.one;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
		public bool flipY { get { return m_FlipY; } set { m_FlipY = value; } }
		public SpriteDrawMode drawMode { get { return m_DrawMode; } set { m_DrawMode = value; } }
		public Vector2 size { get { return m_Size; } set { m_Size = value; } }
	}

	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	/// <summary>A 2D body without physics simulation: MovePosition moves the transform (local position) at once.</summary>
	public class Rigidbody2D : Component
	{
		[SerializeField] private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
		[SerializeField] private float m_GravityScale = 1f;
		[SerializeField] private float m_Mass = 1f;
		[SerializeField] private bool m_Simulated = true;

		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float rotation { get; set; }
		public RigidbodyType2D bodyType { get { return m_BodyType; } set { m_BodyType = value; } }
		public bool isKinematic { get { return m_BodyType == RigidbodyType2D.Kinematic; } set { m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public bool simulated { get { return m_Simulated; } set { m_Simulated = value; } }

		public Vector2 position
		{
			get { return transform.localPosition; }
			set { MovePosition(value); }
		}

		public void MovePosition(Vector2 position)
		{
			transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
		}

		public void MoveRotation(float angle) { rotation = angle; }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>A camera (nothing rendered); screen/world conversions of an orthographic view centred on its position.</summary>
	public class Camera : Behaviour
	{
		[SerializeField] private float m_OrthographicSize = 5f;
		[SerializeField] private bool m_Orthographic;
		[SerializeField] private float m_FieldOfView = 60f;
		[SerializeField] private float m_Depth;
		[SerializeField] private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		[SerializeField] private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		[SerializeField] private int m_CullingMask = -1;
		[SerializeField] private float m_NearClipPlane = 0.3f;
		[SerializeField] private float m_FarClipPlane = 1000f;

		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled camera on an active object tagged "MainCamera" or named "Main Camera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.enabled && (c.CompareTag("MainCamera") || c.gameObject.name == "Main Camera")) return c;
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled) list.Add(c);
				return list.ToArray();
			}
		}

		public static int allCamerasCount { get { return allCameras.Length; } }

		/// <summary>World units per screen pixel of the orthographic view.</summary>
		private float UnitsPerPixel() { return 2f * m_OrthographicSize / Screen.height; }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float u = UnitsPerPixel();
			return new Vector3(c.x + (position.x - Screen.width / 2f) * u, c.y + (position.y - Screen.height / 2f) * u, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float u = UnitsPerPixel();
			return new Vector3((position.x - c.x) / u + Screen.width / 2f, (position.y - c.y) / u + Screen.height / 2f, position.z - c.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(ViewportToScreenPoint(position)); }
		public Vector3 WorldToViewportPoint(Vector3 position) { return ScreenToViewportPoint(WorldToScreenPoint(position)); }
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

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>The phone's screen: 720 x 1280 pixels, portrait.</summary>
	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static float dpi { get { return 320f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool fullScreen { get; set; } = true;
		public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	/// <summary>A UI canvas: render mode, sorting and camera (nothing drawn).</summary>
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		[SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		[SerializeField] private Camera m_Camera;
		[SerializeField] private float m_PlaneDistance = 100f;
		[SerializeField] private bool m_PixelPerfect;
		[SerializeField] private bool m_OverrideSorting;
		[SerializeField] private int m_SortingOrder;
		[SerializeField] private string m_SortingLayerName = "Default";
		[SerializeField] private int m_TargetDisplay;
		[SerializeField] private float m_ScaleFactor = 1f;
		[SerializeField] private float m_ReferencePixelsPerUnit = 100f;

		public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
		public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
		public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }
		public bool pixelPerfect { get { return m_PixelPerfect; } set { m_PixelPerfect = value; } }
		public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public int sortingLayerID { get; set; }
		public int targetDisplay { get { return m_TargetDisplay; } set { m_TargetDisplay = value; } }
		public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
		public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }

		/// <summary>No enabled Canvas above this one.</summary>
		public bool isRootCanvas { get { return rootCanvas == this; } }

		/// <summary>The top-most enabled Canvas at or above this one.</summary>
		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null && c.enabled) root = c;
				}
				return root;
			}
		}
	}

	/// <summary>Alpha and interaction of a UI subtree; turning interactable off disables the Selectables under it.</summary>
	public class CanvasGroup : Behaviour
	{
		[SerializeField] private float m_Alpha = 1f;
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private bool m_BlocksRaycasts = true;
		[SerializeField] private bool m_IgnoreParentGroups;

		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }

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

		public bool cull { get; set; }
		public bool cullTransparentMesh { get; set; }

		public Color GetColor() { return m_Color; }
		public void SetColor(Color color) { m_Color = color; }
		public float GetAlpha() { return m_Color.a; }
		public void SetAlpha(float alpha) { m_Color.a = alpha; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
}
