using System;
using UnityEngine;

/// <summary>
/// タッチ入力管理
/// Reads the first touch each frame: every movement raises SwipeDetected (its distance in percent of
/// the screen width), the release raises SwipeEnded, and a fast short stroke is a flick, raised on
/// release as FlickDetected. While a stroke counts as a flick, FlickIgnoreSwipeSuccess tells the
/// swipe listeners to ignore it.
/// </summary>
public class TouchManager : SingletonMonoBehaviour<TouchManager> {
	/// <summary>
	/// 方向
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

	/// <summary>フリックとみなす1フレームの移動量(ピクセル)</summary>
	private const float FlickFrameDistance = 40f;

	/// <summary>フリックとみなすタッチ開始からの時間</summary>
	private const float FlickTime = 0.3f;

	/// <summary>フリックされた時のイベント</summary>
	public static event EventHandler<FlickDetectedEventArgs> FlickDetected;

	/// <summary>スワイプされた時のイベント</summary>
	public static event EventHandler<SwipeDetectedEventArgs> SwipeDetected;

	/// <summary>スワイプ終了時のイベント</summary>
	public static event EventHandler SwipeEnded;

	/// <summary>タッチ開始位置</summary>
	private Vector2 beginPosition = Vector2.zero;

	/// <summary>タッチ開始からの時間</summary>
	private float touchTime = 0f;

	/// <summary>フリック判定中でスワイプを無視するか</summary>
	private bool flickIgnoreSwipeSuccess = false;

	public bool FlickIgnoreSwipeSuccess {
		get { return flickIgnoreSwipeSuccess; }
	}

	/// <summary>
	/// 更新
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
	/// 8方向に変換 (screen y grows upward)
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

	/// <summary>フリックイベント引数</summary>
	public class FlickDetectedEventArgs : EventArgs {
		public FlickDetectedEventArgs(Dir dir) {
			Dir = dir;
		}

		/// <summary>方向</summary>
		public Dir Dir { get; private set; }
	}

	/// <summary>スワイプイベント引数</summary>
	public class SwipeDetectedEventArgs : EventArgs {
		public SwipeDetectedEventArgs(Dir dir, Vector2 totalDistance) {
			Dir = dir;
			TotalDistance = totalDistance;
		}

		/// <summary>方向</summary>
		public Dir Dir { get; private set; }

		/// <summary>前回からの移動量 (percent of the screen width)</summary>
		public Vector2 TotalDistance { get; private set; }
	}
}
