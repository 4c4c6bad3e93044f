using System;
using UnityEngine;

/// <summary>
/// Touch input manager
/// Reads the first touch each frame: every movement raises SwipeDetected (its distance in percent of
/// the screen width), the release raises SwipeEnded, and a fast short stroke is a flick, raised on
/// release as FlickDetected. While a stroke counts as a flick, FlickIgnoreSwipeSuccess tells the
/// swipe listeners to ignore it.
/// </summary>
public class TouchManager : SingletonMonoBehaviour<TouchManager> {
	/// <summary>
	/// Direction
	/// </summary>
	public enum Dir {
		None,
		Up,
		Down,
		Left,
		Right,
		LeftUp,
		LeftDown,
		RightUp,
		RightDown
	}

	/// <summary>Movement in one frame that counts as a flick (pixels)</summary>
	private const float FlickFrameDistance = 40f;

	/// <summary>Time from the touch start within which it counts as a flick</summary>
	private const float FlickTime = 0.3f;

	/// <summary>Event raised on a flick</summary>
	public static event EventHandler<FlickDetectedEventArgs> FlickDetected;

	/// <summary>Event raised on a swipe</summary>
	public static event EventHandler<SwipeDetectedEventArgs> SwipeDetected;

	/// <summary>Event raised when a swipe ends</summary>
	public static event EventHandler SwipeEnded;

	/// <summary>Touch start position</summary>
	private Vector2 beginPosition = Vector2.zero;

	/// <summary>Time since the touch start</summary>
	private float touchTime = 0f;

	/// <summary>Whether a flick is detected and swipes are to be ignored</summary>
	private bool flickIgnoreSwipeSuccess = false;

	public bool FlickIgnoreSwipeSuccess {
		get { return flickIgnoreSwipeSuccess; }
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update() {
		if (Input.touchCount <= 0) {
			return;
		}

		Touch touch = Input.GetTouch(0);
		switch (touch.phase) {
			case TouchPhase.Began:
				beginPosition = touch.position;
				touchTime = 0f;
				flickIgnoreSwipeSuccess = false;
				break;

			case TouchPhase.Moved:
				touchTime += Time.deltaTime;
				if (touchTime <= FlickTime && touch.deltaPosition.magnitude >= FlickFrameDistance) {
					flickIgnoreSwipeSuccess = true;
				}
				if (SwipeDetected != null) {
					Vector2 distance = touch.deltaPosition / Screen.width * 100f;
					SwipeDetected(this, new SwipeDetectedEventArgs(GetDir(touch.deltaPosition), distance));
				}
				break;

			case TouchPhase.Stationary:
				touchTime += Time.deltaTime;
				break;

			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				if (flickIgnoreSwipeSuccess && FlickDetected != null) {
					FlickDetected(this, new FlickDetectedEventArgs(GetDir(touch.position - beginPosition)));
				}
				flickIgnoreSwipeSuccess = false;
				if (SwipeEnded != null) {
					SwipeEnded(this, EventArgs.Empty);
				}
				break;
		}
	}

	/// <summary>
	/// Converts to one of 8 directions (screen y grows upward)
	/// </summary>
	public static Dir GetDir(Vector2 v) {
		if (v == Vector2.zero) {
			return Dir.None;
		}
		float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		int sector = Mathf.RoundToInt(angle / 45f);
		switch (sector) {
			case 0: return Dir.Right;
			case 1: return Dir.RightUp;
			case 2: return Dir.Up;
			case 3: return Dir.LeftUp;
			case 4: case -4: return Dir.Left;
			case -3: return Dir.LeftDown;
			case -2: return Dir.Down;
			case -1: return Dir.RightDown;
		}
		return Dir.None;
	}

	/// <summary>Flick event arguments</summary>
	public class FlickDetectedEventArgs : EventArgs {
		public FlickDetectedEventArgs(Dir dir) {
			Dir = dir;
		}

		/// <summary>Direction</summary>
		public Dir Dir { get; private set; }
	}

	/// <summary>Swipe event arguments</summary>
	public class SwipeDetectedEventArgs : EventArgs {
		public SwipeDetectedEventArgs(Dir dir, Vector2 totalDistance) {
			Dir = dir;
			TotalDistance = totalDistance;
		}

		/// <summary>Direction</summary>
		public Dir Dir { get; private set; }

		/// <summary>Movement since the previous frame (percent of the screen width)</summary>
		public Vector2 TotalDistance { get; private set; }
	}
}
