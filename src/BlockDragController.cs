/*
 * Turns TouchManager's flick, swipe and swipe-end events into single-step piece moves, published
 * through the static PieceMoved event with a direction, a speed and a drop flag. Left, right and
 * down flicks move at once. Swipes add their distance to totalDistance and move only when it
 * passes a threshold. totalDistance is cleared when the swipe changes direction group, ends or
 * produces a move, so a long swipe yields one move per threshold reached. The handlers are
 * subscribed in Start and removed in OnDestroy.
 */
using System;
using UnityEngine;

public class BlockDragController : MonoBehaviour
{
    /// <summary>
    /// 移動した方向フラグ
    /// </summary>
    TouchManager.Dir movedDir = TouchManager.Dir.None;

    /// <summary>総距離</summary>
    private Vector2 totalDistance = Vector2.zero;

    /// <summary>フリック検索時間</summary>
    private float flickDeltaTime = 0.0f;

    /// <summary>ドロップフラグ</summary>
    private bool isDrop = false;

    /// <summary>ピースが移動した時のイベント</summary>
    public static event EventHandler<PieceMovedEventArgs> PieceMoved = null;

    /// <summary>Startメソッド</summary>
    private void Start()
    {

        //フリックされた時に呼び出すイベントに追加
        TouchManager.FlickDetected += new EventHandler<TouchManager.FlickDetectedEventArgs>(FlickDetected);
        //スワイプされた時に呼び出すイベントに追加
        TouchManager.SwipeDetected += new EventHandler<TouchManager.SwipeDetectedEventArgs>(SwipeDetected);
        //スワイプを終了した時に呼び出すイベントに追加
        TouchManager.SwipeEnded += new EventHandler(SwipeEnded);
    }

    /// <summary>OnDestroyメソッド</summary>
    private void OnDestroy()
    {

        //フリックされた時に呼び出すイベントから削除
        TouchManager.FlickDetected -= FlickDetected;
        //スワイプされた時に呼び出すイベントから削除
        TouchManager.SwipeDetected -= SwipeDetected;
        //スワイプを終了した時に呼び出すイベントから削除
        TouchManager.SwipeEnded -= SwipeEnded;
    }

    /// <summary>フリックされた時に呼び出されるメソッド</summary>
    private void FlickDetected(object sender, TouchManager.FlickDetectedEventArgs e)
    {

        // Diagonal flicks count as their horizontal side, and flicks always use the default speed
        // because isSwipe is false.
        if (e.Dir == TouchManager.Dir.Right ||
            e.Dir == TouchManager.Dir.RightDown ||
            e.Dir == TouchManager.Dir.RightUp)
        {

            //右に移動する
            PieceMove(ConstValues.GameConst.MoveDir.Right, false);
            // A sideways flick clears any pending first down flick, so a drop needs two down
            // flicks with no sideways flick between them.
            flickDeltaTime = 0;
        }
        else if (e.Dir == TouchManager.Dir.Left ||
                 e.Dir == TouchManager.Dir.LeftDown ||
                 e.Dir == TouchManager.Dir.LeftUp)
        {

            //左に移動する
            PieceMove(ConstValues.GameConst.MoveDir.Left, false);
            flickDeltaTime = 0;
        }
        else if (e.Dir == TouchManager.Dir.Down)
        {

            //フリック検索時間があるか否か
            if (flickDeltaTime > 0)
            {

                //時間内ならドロップ処理をかける
                if (Time.timeSinceLevelLoad - flickDeltaTime <= 0.8f)
                {

                    // flickDeltaTime holds the time of a first down flick, or 0 when none is
                    // pending. Example: a first flick at 10.0 s and a second at 10.5 s give 0.5 ≤
                    // 0.8, so this move carries IsDrop. A second flick at 11.2 s only clears the
                    // pending time and does not start a new pair.
                    isDrop = true;
                    flickDeltaTime = 0;
                }
                else
                {

                    flickDeltaTime = 0;
                }
            }
            else
            {

                // Every down flick still moves the piece one step; the first one only records the
                // time.
                flickDeltaTime = Time.timeSinceLevelLoad;
            }

            //下に移動する
            PieceMove(ConstValues.GameConst.MoveDir.Down, false);
        }
    }

    /// <summary>スワイプされた時に呼び出されるメソッド</summary>
    private void SwipeDetected(object sender, TouchManager.SwipeDetectedEventArgs e)
    {

        // movedDir starts as None, so the first right, left or down swipe counts as a change, and
        // a change restarts the accumulated distance.
        if (CheckChangeDir(e.Dir))
        {

            movedDir = e.Dir;
            totalDistance = Vector2.zero;
        }

        // e.TotalDistance is added on every swipe event, including directions with no branch
        // below, such as up.
        totalDistance += e.TotalDistance;

        // Sideways swipes need 10.8 units along x and down swipes need -5.4 along y. Example:
        // right swipe events adding 4, 4 and 4 reach 12 on the third, move once and reset to 0.
        if (e.Dir == TouchManager.Dir.Right ||
            e.Dir == TouchManager.Dir.RightDown ||
            e.Dir == TouchManager.Dir.RightUp)
        {
            // While TouchManager's FlickIgnoreSwipeSuccess is true, swipes still accumulate
            // distance but never move the piece.
            if (!SingletonMonoBehaviour<TouchManager>.Instance.FlickIgnoreSwipeSuccess)
            {

                //右にスワイプされたなら
                if (totalDistance.x >= 10.8f)
                {

                    //右に移動する
                    PieceMove(ConstValues.GameConst.MoveDir.Right);
                }
            }
        }
        else if (e.Dir == TouchManager.Dir.Left ||
                 e.Dir == TouchManager.Dir.LeftDown ||
                 e.Dir == TouchManager.Dir.LeftUp)
        {
            if (!SingletonMonoBehaviour<TouchManager>.Instance.FlickIgnoreSwipeSuccess)
            {

                //左にスワイプされたなら
                if (totalDistance.x <= -10.8f)
                {

                    //左に移動する
                    PieceMove(ConstValues.GameConst.MoveDir.Left);
                }
            }
        }
        else if (e.Dir == TouchManager.Dir.Down)
        {
            if (!SingletonMonoBehaviour<TouchManager>.Instance.FlickIgnoreSwipeSuccess)
            {

                //下にスワイプされたなら
                if (totalDistance.y <= -5.4f)
                {

                    //下に移動する
                    PieceMove(ConstValues.GameConst.MoveDir.Down);
                }
            }
        }
    }

    /// <summary>スワイプを終了した時に呼び出されるメソッド</summary>
    private void SwipeEnded(object sender, EventArgs e)
    {

        // Only the distance is cleared; movedDir is kept, so a new swipe in the same group does
        // not count as a change.
        totalDistance = Vector2.zero;
    }

    /// <summary>
    /// 方向が変わったかのチェック
    /// </summary>
    /// <param name="dir">方向</param>
    /// <returns>変わった</returns>
    private bool CheckChangeDir(TouchManager.Dir dir)
    {

        bool isChanged = false;

        // Returns true only when the new direction falls in the right, left or down group and
        // movedDir is not already in that group. Up and None never count, and they leave movedDir
        // as it is.
        if (movedDir != TouchManager.Dir.Right &&
            movedDir != TouchManager.Dir.RightDown &&
            movedDir != TouchManager.Dir.RightUp &&
            (dir == TouchManager.Dir.Right ||
             dir == TouchManager.Dir.RightDown ||
             dir == TouchManager.Dir.RightUp))
        {

            isChanged = true;
        }
        else if (movedDir != TouchManager.Dir.Left &&
                 movedDir != TouchManager.Dir.LeftDown &&
                 movedDir != TouchManager.Dir.LeftUp &&
                 (dir == TouchManager.Dir.Left ||
                  dir == TouchManager.Dir.LeftDown ||
                  dir == TouchManager.Dir.LeftUp))
        {

            isChanged = true;
        }
        else if (movedDir != TouchManager.Dir.Down && dir == TouchManager.Dir.Down)
        {

            isChanged = true;
        }

        return isChanged;
    }

    /// <summary>
    /// ピースを移動させる
    /// </summary>
    /// <param name="dir">移動方向</param>
    /// <param name="isSwipe">スワイプで移動したのか</param>
    /// <remarks>ドラッグ移動のみ後から使用できるように許可する</remarks>
    private void PieceMove(ConstValues.GameConst.MoveDir dir, bool isSwipe = true)
    {

        // Speed is 0.03 except for a swiped down move, which uses 0.02.
        float speed = 0.03f;

        //下への移動かつスワイプなら
        if (dir == ConstValues.GameConst.MoveDir.Down && isSwipe)
        {

            speed = 0.02f;
        }

        if (PieceMoved != null)
        {

            PieceMoved(null, new PieceMovedEventArgs() { MoveDir = dir, Speed = speed, IsDrop = isDrop });
        }

        // Clearing totalDistance and isDrop after raising the event keeps the drop flag on exactly
        // one move and starts the next swipe move from zero.
        totalDistance = Vector2.zero;

        isDrop = false;
    }

    /// <summary>ピースが移動した際に使用するイベント引数を表現するクラス</summary>
    public class PieceMovedEventArgs : EventArgs
    {
        /// <summary>移動方向</summary>
        public ConstValues.GameConst.MoveDir MoveDir { get; set; }
        /// <summary>速度</summary>
        public float Speed { get; set; }
        /// <summary>ドロップ</summary>
        public bool IsDrop { get; set; }
    }
}
