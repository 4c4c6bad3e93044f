// Stand-in of the Unity engine: UnityEngine.Input (one touch, the mouse it emulates, and keys, all fed by EngineHost).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	/// <summary>
	/// Only position, deltaPosition and phase exist here; Unity's Touch also has fingerId,
	/// deltaTime, tapCount and more.
	/// </summary>
	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public static class Input
	{
		internal enum FeedKind { Begin, Move, End }

		static readonly Queue<KeyValuePair<FeedKind, Vector2>> s_Feed = new Queue<KeyValuePair<FeedKind, Vector2>>();
		internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
		static bool s_Touching;
		static Touch s_Touch;
		static Vector3 s_MousePosition;

		internal static void Reset()
		{
			s_Feed.Clear();
			s_PendingKeys.Clear();
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			s_Touching = false;
			s_MousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}

		internal static void Feed(FeedKind kind, Vector2 pos) { s_Feed.Enqueue(new KeyValuePair<FeedKind, Vector2>(kind, pos)); }

		/// <summary>Turns what the host fed since the last frame into this frame's touch and keys (one touch event a frame; moves merge).</summary>
		internal static void BeginFrame()
		{
			s_KeysUp = s_KeysDown;
			s_KeysDown = new HashSet<KeyCode>(s_PendingKeys);
			s_PendingKeys.Clear();
			if (s_Touching && s_Touch.phase == TouchPhase.Ended) s_Touching = false;
			if (s_Touching)
			{
				s_Touch.phase = TouchPhase.Stationary;
				s_Touch.deltaPosition = Vector2.zero;
			}
			if (s_Feed.Count == 0) return;
			var e = s_Feed.Dequeue();
			switch (e.Key)
			{
				case FeedKind.Begin:
					s_Touching = true;
					s_Touch = new Touch { position = e.Value, phase = TouchPhase.Began };
					break;
				case FeedKind.Move:
					if (!s_Touching) break;
					Vector2 pos = e.Value;
					while (s_Feed.Count > 0 && s_Feed.Peek().Key == FeedKind.Move) pos = s_Feed.Dequeue().Value;
					s_Touch.deltaPosition = pos - s_Touch.position;
					s_Touch.position = pos;
					s_Touch.phase = TouchPhase.Moved;
					break;
				case FeedKind.End:
					if (s_Touching) s_Touch.phase = TouchPhase.Ended;
					break;
			}
			if (s_Touching) s_MousePosition = s_Touch.position;
		}

		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>
		/// At most one touch is ever reported here, even with multiTouchEnabled set, unlike Unity,
		/// which reports every finger on the screen.
		/// </summary>
		public static int touchCount { get { return s_Touching ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (!s_Touching || index != 0) throw new System.ArgumentException("Index out of bounds.");
			return s_Touch;
		}

		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
	}
}
