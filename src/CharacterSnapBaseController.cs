/*
 * Moves a grid-based character that, besides the inherited floor states, can crawl up and down
 * walls and along ceilings, and switches between floor, wall and ceiling through animated
 * transition sub-states. Each frame, update first checks for a deep fall, then hands control
 * either to the inherited Status handlers or, while a SubStatus is active, to the wall and ceiling
 * handlers. Several IsCheck predicates do more than answer: when they fire, they snap the
 * transform to the neighbouring block's grid position and refresh collision. SetSubState and
 * SetState wrap each sub-state in ExitSubTransition and EnterSubTransition, which shift the
 * transform and collider offset by whole grid cells and undo those shifts on leaving. Each
 * transition sub-state is ended by a coroutine that waits for the current animation to finish.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Adds a second state layer to CharacterBaseController: while subStatus is not None, SetSubState
/// has set State to Status.None and update skips the base Status handlers.
/// </summary>
public class CharacterSnapBaseController : CharacterBaseController
{
    /// <summary>
    /// None means the inherited Status machine is in control; WalkWall and WalkCeil are steady
    /// crawling states, and the four X-To-Y members are animated transitions that end when their
    /// wait coroutine finishes.
    /// </summary>
    public enum SubStatus
    {
        None,
        WalkWall,
        WalkCeil,
        FloorToWall,
        WallToFloor,
        WallToCeil,
        CeilToWall,
    }
    /// <summary>
    /// Changed only through SetSubState, and reset to None by SetState, so the exit step always
    /// sees the sub-state being left.
    /// </summary>
    private SubStatus subStatus;

    /// <summary>
    /// Vertical heading while on a wall: in WalkWall, Up moves +Y and Down moves -Y. It also
    /// selects the animation variant and the offset path of each transition.
    /// </summary>
    public enum Destination
    {
        Up,
        Down,
    }
    /// <summary>
    /// Set by IsCheckFloorToWall and IsCheckCeilToWall and flipped by a WalkWall reversal. It
    /// persists across sub-states, so WallToFloor and WallToCeil act on the value chosen when the
    /// wall was entered.
    /// </summary>
    private Destination destination;

    /// <summary>
    /// Animator state hashes for the snap animations; PlaySubAnimation plays from this set and
    /// IsCheckFallWalkWall compares the running state against it, so both read the same instance.
    /// </summary>
    private AnimationHashForSnap animationHashForSnap = new AnimationHashForSnap();

    /// <summary>
    /// One handle per transition sub-state. Each coroutine clears its own handle before it changes
    /// state, so the ExitSubTransition that it triggers is handed null rather than the coroutine
    /// that is running it.
    /// </summary>
    private Coroutine waitForFloorToWall;
    private Coroutine waitForWallToFloor;
    private Coroutine waitForWallToCeil;
    private Coroutine waitForCeilToWall;

    /// <summary>
    /// True once WallToFloor or WallToCeil has shifted the collider offset one cell forward and one
    /// cell vertically partway through the animation; ExitSubTransition subtracts that same vector
    /// and clears the flag.
    /// </summary>
    private bool isSwitchSnapCollision = false;
    /// <summary>
    /// When set, the WallToCeil exit step keeps its one-cell X shift toward the facing instead of
    /// moving back. It is set by WaitForWallToCeil and by some push and crush exits, and cleared
    /// after every WallToCeil exit.
    /// </summary>
    protected bool isSkipRestoreX = false;

    /// <summary>
    /// Set only inside WallToFloor when the climb onto the floor is abandoned; the WallToFloor exit
    /// step then moves X back one cell and clears it.
    /// </summary>
    private bool isCancelSnap = false;
    /// <summary>
    /// Set only by WallToCeil on its Down path; the WallToCeil exit step then raises Y by two cells
    /// and clears it.
    /// </summary>
    private bool isCancelSnapY = false;

    public SubStatus SubState
    {
        // None whenever the base Status machine is running.
        get { return subStatus; }
    }

    public AnimationHashForSnap AnimationHashForSnap
    {
        get { return animationHashForSnap; }
        // A replacement set is used from the next PlaySubAnimation call and the next wall fall
        // check on.
        set { animationHashForSnap = value; }
    }

    public override void update()
    {
        // The deep fall test comes before the sub-state dispatch, so even a wall or ceiling crawl
        // ends in Dead; SetState also closes the active sub-state.
        if (IsCheckDeepFall())
        {
            SetState(Status.Dead);
        }
        else if (subStatus == SubStatus.None)
        {
            StateUpdate();
        }
        else
        {
            SubStateUpdate();
        }
    }

    protected override void StateUpdate()
    {
        // Dead is final here: neither landing handling nor forced movement is applied. On every
        // other state, BlockLanding runs before the handler and ForciblyMove after it.
        if (State == Status.Dead)
        {
            return;
        }

        BlockLanding();
        switch (State)
        {
        case Status.Idle: Idle(); break;
        case Status.Walk: Walk(); break;
        case Status.Run: Run(); break;
        case Status.Climb: Climb(); break;
        case Status.Descent: Descent(); break;
        case Status.StraightClimb: StraightClimb(); break;
        case Status.StraightDescent: StraightDescent(); break;
        case Status.Fall: Fall(); break;
        case Status.Pushed: Pushed(); break;
        case Status.LandingPushed: LandingPushed(); break;
        case Status.Crush: Crush(); break;
        default: break;
        }

        ForciblyMove();
    }

    protected void SubStateUpdate()
    {
        // Unlike StateUpdate, this calls neither BlockLanding nor ForciblyMove around the handler.
        switch (subStatus)
        {
        case SubStatus.WalkWall: WalkWall(); break;
        case SubStatus.WalkCeil: WalkCeil(); break;
        case SubStatus.FloorToWall: FloorToWall(); break;
        case SubStatus.WallToFloor: WallToFloor(); break;
        case SubStatus.WallToCeil: WallToCeil(); break;
        case SubStatus.CeilToWall: CeilToWall(); break;
        default: break;
        }
    }

    // 待機
    // Idle
    protected override void Idle()
    {
        // Hazards are checked in a fixed priority: fall, landing push, push, crush. Only after
        // idolingTime reaches IdolingTimeMax does the character try to move again.
        if (IsCheckFall())
        {
            SetState(Status.Fall);
        }
        else if (IsCheckLandingPush())
        {
            SetState(Status.LandingPushed);
        }
        else if (IsCheckPush())
        {
            SetState(Status.Pushed);
        }
        else if (IsCheckCrush())
        {
            SetState(Status.Crush);
        }
        else if (idolingTime >= IdolingTimeMax)
        {
            // If IsCheckClose is false, a grounded character first tries a wall snap, then a
            // climb, then a descent, and starts walking if it is not landed. If IsCheckClose is
            // true, the wall snap is the only way out.
            if (!IsCheckClose())
            {
                if (IsCheckLanding())
                {
                    // IsCheckFloorToWall may call Turn(true) and still return false, so even a
                    // failed check here can flip the facing and re-snap collision.
                    if (IsCheckFloorToWall())
                    {
                        SetSubState(SubStatus.FloorToWall);
                    }
                    else if (!IsCheckTurn() && IsCheckClimb())
                    {
                        TransitionClimb();
                    }
                    else if (IsCheckDescent())
                    {
                        TransitionDescent();
                    }
                }
                else
                {
                    SetState(Status.Walk);
                }
            }
            else
            {
                if (IsCheckFloorToWall())
                {
                    SetSubState(SubStatus.FloorToWall);
                }
            }
        }
        else
        {
            if (!IsCheckTimeStop())
            {
                IsCheckLandingForciblyBlock(true);
                // idolingTime grows by real frame time, so IdolingTimeMax is measured in seconds
                // whatever the frame rate, and it does not grow while time is stopped.
                idolingTime += Time.deltaTime;
            }
        }
    }

    // 歩き
    // Walk
    protected override void Walk()
    {
        // Uses the same hazard order as Idle, then edge crush, turn, wall snap, climb and descent.
        // Crush, climb and descent have no return, but every later branch is an else-if, so no
        // movement happens on those frames either.
        if (IsCheckFall())
        {
            SetState(Status.Fall);
            return;
        }
        else if (IsCheckLandingPush())
        {
            SetState(Status.LandingPushed);
            return;
        }
        else if (IsCheckPush())
        {
            SetState(Status.Pushed);
            return;
        }
        else if (IsCheckEdgeCrush())
        {
            // An edge crush ends this frame with no movement and no state change from this method.
            return;
        }
        else if (IsCheckCrush())
        {
            SetState(Status.Crush);
        }
        else if (IsCheckTurn())
        {
            Turn(true);
            return;
        }
        else if (IsCheckFloorToWall())
        {
            SetSubState(SubStatus.FloorToWall);
            return;
        }
        else if (IsCheckClimb())
        {
            TransitionClimb();
        }
        else if (IsCheckDescent())
        {
            TransitionDescent();
        }
        else if (!IsCheckTimeStop())
        {
            // Keeps LandingBlockData in step with contact: it is dropped once no operation block
            // is 1 unit below and picked up on the first frame one is, before the step is taken.
            if (LandingBlockData != null)
            {
                if (!IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1))
                {
                    LandingBlockData = null;
                }
            }
            else
            {
                if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1))
                {
                    LandingBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1);
                }
            }

            // The factors reduce to GridSize * deltaTime / WalkSpeed, so WalkSpeed is the seconds
            // needed to cross one cell; for example, WalkSpeed 2 moves half a cell per second at
            // any frame rate.
            float speed = ConstValues.GameConst.GridSize * (1.0f / WalkSpeed) * (1.0f / 60.0f) * (Time.deltaTime * 60);
            // Scales the step by the base class's factor for the current facing.
            speed *= ConvertMoveDirectionToMovePosition();
            ExtendTransform.ChangePositionX(transform, speed);
            // An overshoot past targetX is clamped back to it before SetTarget picks the next
            // target, so the character stops exactly on each target even after a long frame.
            if (Direction == Dir.Right)
            {
                if (transform.localPosition.x >= targetX)
                {
                    ExtendTransform.SetPositionX(transform, targetX);
                    SetTarget();
                }
            }
            else if (Direction == Dir.Left)
            {
                if (transform.localPosition.x <= targetX)
                {
                    ExtendTransform.SetPositionX(transform, targetX);
                    SetTarget();
                }
            }
            // Collision is rebuilt after the move so that next frame's checks see the new
            // position.
            UpdateCollision();
            IsCheckLandingForciblyBlock(true);
        }
    }

    // 歩きの壁状態
    // WalkWall
    private void WalkWall()
    {
        // Checked in order: falling off the wall, push, crush, reversing at an obstacle, reaching
        // a ceiling, reaching a floor. The character climbs only when none of these applies.
        if (IsCheckFallWalkWall())
        {
            SetState(Status.Fall);
            return;
        }
        else if (IsCheckPush())
        {
            SetState(Status.Pushed);
            return;
        }
        else if (IsCheckCrush())
        {
            SetState(Status.Crush);
        }
        else if (IsCheckTurnWalkWall())
        {
            // A reversal flips both the vertical heading and the facing, then replays the walk
            // animation for the new pair; IsCheckTurnWalkWall has already snapped Y.
            destination = (destination == Destination.Down) ? Destination.Up : Destination.Down;
            Direction = (Direction == Dir.Right) ? Dir.Left : Dir.Right;
            PlaySubAnimation();
            return;
        }
        else if (IsCheckWallToCeil())
        {
            SetSubState(SubStatus.WallToCeil);
            return;
        }
        else if (IsCheckWallToFloor())
        {
            SetSubState(SubStatus.WallToFloor);
            return;
        }
        else if (!IsCheckTimeStop())
        {
            // Same speed as floor walking but applied to Y, with Up as +Y and Down as -Y. There is
            // no target clamp here; the wall checks snap Y when they fire.
            float speed = ConstValues.GameConst.GridSize * (1.0f / WalkSpeed) * (1.0f / 60.0f) * (Time.deltaTime * 60);
            speed *= (destination == Destination.Up) ? 1 : -1;
            ExtendTransform.ChangePositionY(transform, speed);
            UpdateCollision();
        }
    }

    // 歩きの壁状態から落下フラグのチェック
    private bool IsCheckFallWalkWall()
    {
        // The wall side comes from the playing animation rather than from Direction: Up_Right and
        // Down_Left mean the wall is on the right, and Up_Left and Down_Right mean it is on the
        // left. With any other animation, dir stays None.
        if (IsCheckTimeStop())
        {
            return false;
        }

        bool isFall = false;
        int stateHash = Animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
        ConstValues.GameConst.MoveDir dir = ConstValues.GameConst.MoveDir.None;
        if (stateHash == animationHashForSnap.WalkWallUp_Right || stateHash == animationHashForSnap.WalkWallDown_Left)
        {
            dir = ConstValues.GameConst.MoveDir.Right;
        }
        else if (stateHash == animationHashForSnap.WalkWallUp_Left || stateHash == animationHashForSnap.WalkWallDown_Right)
        {
            dir = ConstValues.GameConst.MoveDir.Left;
        }

        if (!IsHitFixedBlock(dir, 1))
        {
            isFall = true;
        }
        return isFall;
    }

    // 歩きの天井状態から落下フラグのチェック
    private bool IsCheckFallWalkCeil()
    {
        // On a ceiling the character falls once no fixed block is within 1 unit above; operation
        // blocks are not counted.
        if (IsCheckTimeStop())
        {
            return false;
        }

        bool isFall = false;
        if (!IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1))
        {
            isFall = true;
        }
        return isFall;
    }

    // 歩きの天井状態
    // WalkCeil
    private void WalkCeil()
    {
        // Both a limited fixed block ahead (IsCheckWall) and an operation block in the way
        // (IsCheckTurnWalkCeil) reverse the facing and pick a new target; neither changes
        // destination.
        if (IsCheckFallWalkCeil())
        {
            SetState(Status.Fall);
            return;
        }
        else if (IsCheckPush())
        {
            SetState(Status.Pushed);
            return;
        }
        else if (IsCheckCrush())
        {
            SetState(Status.Crush);
        }
        else if (IsCheckWall())
        {
            Direction = (Direction == Dir.Right) ? Dir.Left : Dir.Right;
            PlaySubAnimation();
            SetTarget();
            return;
        }
        else if (IsCheckTurnWalkCeil())
        {
            Direction = (Direction == Dir.Right) ? Dir.Left : Dir.Right;
            PlaySubAnimation();
            SetTarget();
            return;
        }
        else if (IsCheckCeilToWall())
        {
            SetSubState(SubStatus.CeilToWall);
            return;
        }
        else if (!IsCheckTimeStop())
        {
            float speed = ConstValues.GameConst.GridSize * (1.0f / WalkSpeed) * (1.0f / 60.0f) * (Time.deltaTime * 60);
            speed *= ConvertMoveDirectionToMovePosition();
            ExtendTransform.ChangePositionX(transform, speed);
            if (Direction == Dir.Right)
            {
                if (transform.localPosition.x >= targetX)
                {
                    ExtendTransform.SetPositionX(transform, targetX);
                    SetTarget();
                }
            }
            else if (Direction == Dir.Left)
            {
                if (transform.localPosition.x <= targetX)
                {
                    ExtendTransform.SetPositionX(transform, targetX);
                    SetTarget();
                }
            }
            UpdateCollision();
        }
    }

    // 床の状態から壁の状態になる状態
    // FloorToWall
    private void FloorToWall()
    {
        // Only push and crush can interrupt this transition; the character is not moved here, and
        // WaitForFloorToWall finishes the transition.
        if (IsCheckPush())
        {
            SetState(Status.Pushed);
        }
        else if (IsCheckCrush())
        {
            SetState(Status.Crush);
        }
    }

    // 壁の状態から床の状態になる状態
    // WallToFloor
    private void WallToFloor()
    {
        // 上
        if (destination == Destination.Up)
        {
            // On the Up path the collider switch happens once the current animation state passes
            // 40%: normalizedTime runs from 0 at the start of a state to 1 at its end. Before that
            // point only push and crush interrupt.
            if (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f)
            {
                if (!isSwitchSnapCollision)
                {
                    // Moves the collider one cell toward the facing and one cell up without moving
                    // the transform; for facing right the offset gains (+GridSize, +GridSize).
                    BoundCollision.SimpleBoxCollider.Offset += new Vector2((Direction == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, ConstValues.GameConst.GridSize);
                    UpdateCollision();
                    isSwitchSnapCollision = true;
                    // A block touching the moved collider abandons the climb. Traced through the
                    // exit step: Y drops one cell here, the switch fold-back adds one cell to X
                    // and Y, and isCancelSnap removes the X cell, so the transform ends where it
                    // started.
                    if (IsHitFixedBlock(ConvertDirToMoveDir(), 0) || IsHitOperationBlock(ConvertDirToMoveDir(), 0))
                    {
                        ExtendTransform.ChangePositionY(transform, -ConstValues.GameConst.GridSize);
                        isCancelSnap = true;
                        SetState(Status.Idle);
                    }
                }
                else
                {
                    // After the switch, a push also cancels the snap, so the exit leaves the
                    // character one cell higher on its old X. A crush keeps the full
                    // forward-and-up fold-back. A block ahead sets isCancelSnap without lowering Y
                    // first, so it too ends one cell higher.
                    if (IsCheckPush())
                    {
                        isCancelSnap = true;
                        SetState(Status.Pushed);
                        return;
                    }
                    else if (IsCheckCrush())
                    {
                        SetState(Status.Crush);
                        return;
                    }
                    else if (IsHitFixedBlock(ConvertDirToMoveDir(), 0) || IsHitOperationBlock(ConvertDirToMoveDir(), 0))
                    {
                        isCancelSnap = true;
                        SetState(Status.Idle);
                        return;
                    }
                }
            }
            else
            {
                if (IsCheckPush())
                {
                    SetState(Status.Pushed);
                    return;
                }
                else if (IsCheckCrush())
                {
                    SetState(Status.Crush);
                    return;
                }
            }
        }
        // 下
        else
        {
            // The Down path needs no collider switch; only push and crush interrupt before
            // WaitForWallToFloor finishes it.
            if (IsCheckPush())
            {
                SetState(Status.Pushed);
                return;
            }
            else if (IsCheckCrush())
            {
                SetState(Status.Crush);
                return;
            }
        }
    }

    // 壁の状態から天井の状態になる状態
    // WallToCeil
    private void WallToCeil()
    {
        // 下
        if (destination == Destination.Down)
        {
            // Mirrors WallToFloor toward the ceiling: on the Down path the collider moves one cell
            // toward the facing and one cell down once the animation passes 40%.
            if (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f)
            {
                if (!isSwitchSnapCollision)
                {
                    BoundCollision.SimpleBoxCollider.Offset += new Vector2((Direction == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, -ConstValues.GameConst.GridSize);
                    UpdateCollision();
                    isSwitchSnapCollision = true;
                    // A block touching the moved collider ends in Idle. Counting the entry step's
                    // +1 cell, this +1 cell and the exit step's -2 cells, Y returns to its value
                    // before WallToCeil began, and X nets to zero.
                    if (IsHitFixedBlock(ConvertDirToMoveDir(), 0) || IsHitOperationBlock(ConvertDirToMoveDir(), 0))
                    {
                        ExtendTransform.ChangePositionY(transform, ConstValues.GameConst.GridSize);
                        SetState(Status.Idle);
                    }
                }
                else
                {
                    // After the switch, a crush sets isSkipRestoreX so the exit keeps its one-cell
                    // X shift toward the facing. A block ahead sets isCancelSnapY so the exit's
                    // two-cell drop is undone.
                    if (IsCheckPush())
                    {
                        SetState(Status.Pushed);
                        return;
                    }
                    else if (IsCheckCrush())
                    {
                        isSkipRestoreX = true;
                        SetState(Status.Crush);
                        return;
                    }
                    else if (IsHitFixedBlock(ConvertDirToMoveDir(), 0) || IsHitOperationBlock(ConvertDirToMoveDir(), 0))
                    {
                        isCancelSnapY = true;
                        SetState(Status.Idle);
                        return;
                    }
                }
            }
            else
            {
                // Before the switch, a push keeps the entry step's raised height through
                // isCancelSnapY. A crush raises Y one cell so that, with the entry's +1 and the
                // exit's -2 cells, Y nets to zero.
                if (IsCheckPush())
                {
                    isCancelSnapY = true;
                    SetState(Status.Pushed);
                    return;
                }
                else if (IsCheckCrush())
                {
                    ExtendTransform.ChangePositionY(transform, ConstValues.GameConst.GridSize);
                    SetState(Status.Crush);
                    return;
                }
            }
        }
        // 上
        else
        {
            // On the Up path, push and crush both set isSkipRestoreX, so the exit step only lowers
            // Y one cell, cancelling the entry's raise, and leaves X as it is.
            if (IsCheckPush())
            {
                isSkipRestoreX = true;
                SetState(Status.Pushed);
                return;
            }
            else if (IsCheckCrush())
            {
                isSkipRestoreX = true;
                SetState(Status.Crush);
                return;
            }
        }
    }

    // 天井の状態から壁の状態になる状態
    // CeilToWall
    private void CeilToWall()
    {
        // A block directly ahead at distance 0 ends the transition in Idle before push or crush
        // are checked; otherwise WaitForCeilToWall finishes it.
        if (IsHitFixedBlock(ConvertDirToMoveDir(), 0) || IsHitOperationBlock(ConvertDirToMoveDir(), 0))
        {
            SetState(Status.Idle);
        }
        else if (IsCheckPush())
        {
            SetState(Status.Pushed);
        }
        else if (IsCheckCrush())
        {
            SetState(Status.Crush);
        }
    }

    // 壁の状態から天井の状態になるフラグのチェック
    private bool IsCheckWallToCeil()
    {
        // On the Up path, a fixed ceiling within 1 unit triggers the move. On the Down path, the
        // wall lies opposite the facing, as in IsCheckFallWalkWall's Down animations, and the move
        // triggers when that side is clear one cell lower. Either way the facing flips and Y is
        // snapped.
        if (IsCheckTimeStop())
        {
            return false;
        }

        bool isTransitionWallToCeil = false;
        bool isSetUpTransitionWallToCeil = false;
        BlockData blockData = null;
        var dir = (Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Left : ConstValues.GameConst.MoveDir.Right;
        if (destination == Destination.Up)
        {
            if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1))
            {
                blockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1);
                isTransitionWallToCeil = true;
            }
        }
        else
        {
            // Each SimulateUpdateCollision probe in this class is paired with an equal and
            // opposite call on every path, so the collider is back in place before any real snap
            // or return.
            SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Down, ConstValues.GameConst.GridSize);
            if (!IsHitFixedBlock(dir, 1))
            {
                isSetUpTransitionWallToCeil = true;
            }
            SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Down, -ConstValues.GameConst.GridSize);
        }

        if (isTransitionWallToCeil)
        {
            Direction = (Direction == Dir.Right) ? Dir.Left : Dir.Right;
            // Puts the character one cell below the ceiling block; EnterSubTransition for
            // WallToCeil then adds one cell.
            ExtendTransform.SetPositionY(transform, blockData.GetPosition().y - ConstValues.GameConst.GridSize);
            UpdateCollision();
        }
        else if (isSetUpTransitionWallToCeil)
        {
            Direction = (Direction == Dir.Right) ? Dir.Left : Dir.Right;
            blockData = GetHitFixedBlock(dir, 1);
            ExtendTransform.SetPositionY(transform, blockData.GetPosition().y);
            UpdateCollision();
        }

        return (isTransitionWallToCeil || isSetUpTransitionWallToCeil);
    }

    // 天井の状態から壁の状態になるフラグのチェック
    private bool IsCheckCeilToWall()
    {
        // First probes one cell ahead: if no fixed ceiling is there, destination becomes Up and X
        // snaps to the ceiling block overhead. Otherwise a fixed block directly ahead sets
        // destination Down and X snaps to that block. When both hold, the Up case wins.
        if (IsCheckTimeStop())
        {
            return false;
        }

        bool isTransitionCeilToWall = false;
        bool isSetUpTransitionCeilToWall = false;
        BlockData blockData = null;
        SimulateUpdateCollision(ConvertDirToMoveDir(), ConstValues.GameConst.GridSize);
        if (!IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1))
        {
            isTransitionCeilToWall = true;
        }
        SimulateUpdateCollision(ConvertDirToMoveDir(), -ConstValues.GameConst.GridSize);

        if (IsHitFixedBlock(ConvertDirToMoveDir(), 1))
        {
            isSetUpTransitionCeilToWall = true;
        }

        if (isTransitionCeilToWall)
        {
            blockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1);
            ExtendTransform.SetPositionX(transform, blockData.GetPosition().x);
            destination = Destination.Up;
        }
        else if (isSetUpTransitionCeilToWall)
        {
            blockData = GetHitFixedBlock(ConvertDirToMoveDir(), 1);
            ExtendTransform.SetPositionX(transform, blockData.GetPosition().x);
            destination = Destination.Down;
        }

        return (isTransitionCeilToWall || isSetUpTransitionCeilToWall);
    }

    // 床の状態から壁の状態になるフラグのチェック
    private bool IsCheckFloorToWall()
    {
        // With a fixed block ahead, the character climbs it (destination Up) only if a collidable
        // block rests on that block or a fixed block is overhead; a limited block, or no block on
        // the checked row, calls Turn instead. With nothing ahead and no operation block
        // underfoot, it heads down (destination Down) when the cell ahead is clear well below.
        if (IsCheckTimeStop())
        {
            return false;
        }

        bool isTransitionFloorToWall = false;
        bool isSetUpTransitionFloorToWall = false;
        BlockData blockData = null;

        // Row index from the position, offset by the constants shown, truncated to two decimals
        // and negated. Example: a quotient of -3.257 becomes -3.25, so floorPos is 3.25 and
        // decimalPointPart 0.25; it is 0 only when the character sits on a whole row.
        float floorPos = ToRoundDown((transform.localPosition.y - 659 - 36) / ConstValues.GameConst.GridSize, 2) * -1;
        float decimalPointPart = floorPos - Mathf.Floor(floorPos);

        if (IsHitFixedBlock(ConvertDirToMoveDir(), 1))
        {
            blockData = GetHitFixedBlock(ConvertDirToMoveDir(), 1);

            // Turn(true) runs before the false return, so a caller that gets false may already
            // face the other way.
            if (blockData.IsLimitedBlock) // 進路がブロック制限中エリアなら
            {
                Turn(true);
                return false;
            }

            // Same row measure without the rounding, used to detect whether the character sits
            // midway between blocks while riding an operation block.
            float unroundedFloorPos = (transform.localPosition.y + 36.0f - 659.0f - ConstValues.GameConst.GridSize) / ConstValues.GameConst.GridSize * -1;
            float unroundedDecimalPointPart = unroundedFloorPos - Mathf.Floor(unroundedFloorPos);

            if (LandingBlockData != null && blockData != null && unroundedDecimalPointPart > 0) // 座標がブロックとブロックの中間なら
            {
                // Distance down to the next whole row: for unroundedDecimalPointPart 0.25 it is
                // 0.75 of a cell, truncated to two decimals.
                float offset = (1.0f - unroundedDecimalPointPart) * ConstValues.GameConst.GridSize;
                offset = ToRoundDown(offset, 2);
                SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Down, offset);
                blockData = GetHitFixedBlock((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, 1);
                if (blockData == null)
                {
                    SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Down, -offset);
                    return true;
                }
                SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Down, -offset);
            }

            // When floorPos has a fraction, the ahead lookup is made one full cell lower, so the
            // block taken as the wall is the one on the next row down.
            if (decimalPointPart > 0)
            {
                SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Down, ConstValues.GameConst.GridSize);
            }
            blockData = GetHitFixedBlock(ConvertDirToMoveDir(), 1);
            if (decimalPointPart > 0)
            {
                SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Down, -ConstValues.GameConst.GridSize);
            }
            if (blockData != null)
            {
                // The wall block is raised 1 unit for the scan so that IsHitCollision upward can
                // touch a block resting on it; the matching -1 after the scan puts it back, with
                // collision refreshed both times.
                ExtendTransform.ChangePositionY(blockData.transform, 1);
                blockData.BoundCollision.UpdateCollision();
                // Scans columns 0 to GridWidth-1 and rows 0 to 26. The break leaves only the row
                // loop, so later columns are still scanned; further hits only set the same flags
                // again.
                for (int x = 0; x < StageManager.GridWidth; x++)
                {
                    for (int y = 0; y < 27; y++)
                    {
                        BlockData checkBlockData = SingletonMonoBehaviour<StageManager>.Instance.GetBlockData(new Vector2(x, y));
                        if (checkBlockData == null)
                        {
                            continue;
                        }
                        if (blockData == checkBlockData)
                        {
                            continue;
                        }
                        if (!IsCheckCollisionBlock(checkBlockData))
                        {
                            continue;
                        }

                        if (blockData.BoundCollision.IsHitCollision(checkBlockData.BoundCollision, ConstValues.GameConst.MoveDir.Up))
                        {
                            destination = Destination.Up;
                            isTransitionFloorToWall = true;
                            break;
                        }
                    }
                }
                ExtendTransform.ChangePositionY(blockData.transform, -1);
                blockData.BoundCollision.UpdateCollision();

                // A fixed block over the character also selects Up, even with nothing resting on
                // the wall block.
                if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1))
                {
                    destination = Destination.Up;
                    isTransitionFloorToWall = true;
                }
            }
            else
            {
                // No fixed block was found on the checked row, so the character reverses instead
                // of climbing.
                Turn(true);
            }
        }
        else
        {
            if (!IsHitFixedBlock(ConvertDirToMoveDir(), 1) && LandingBlockData == null)
            {
                // The block underfoot is read before the probe moves; it later supplies the X snap
                // and the Y threshold test.
                blockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1);
                SimulateUpdateCollision(ConvertDirToMoveDir(), ConstValues.GameConst.GridSize);
                // One cell ahead, there must be neither a fixed nor an operation block within 1
                // unit below, nor within one cell plus 1 unit below.
                if (!IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1) &&
                    !IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1) &&
                    !IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1 + ConstValues.GameConst.GridSize) &&
                    !IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1 + ConstValues.GameConst.GridSize)
                    )
                {
                    // Without this Y threshold the descent is not set up and the method returns
                    // false, changing only collision.
                    if (blockData.GetPosition().y > -637.0f) // 最終ブロック手前なら
                    {
                        destination = Destination.Down;
                        isSetUpTransitionFloorToWall = true;
                    }
                }
                SimulateUpdateCollision(ConvertDirToMoveDir(), -ConstValues.GameConst.GridSize);
            }
        }

        if (isTransitionFloorToWall)
        {
            // Facing right, the climb puts X one cell to the left of the wall block's X; facing
            // left, one cell to its right.
            float additionalOffsetX = (Direction == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;
            float blockPosX = 0;
            if (blockData != null)
            {
                blockPosX = blockData.GetPosition().x;
            }
            ExtendTransform.SetPositionX(transform, blockPosX + additionalOffsetX);
        }
        else if (isSetUpTransitionFloorToWall)
        {
            // The descent keeps the character on the floor block's X; EnterSubTransition then
            // moves it one cell ahead and one cell down.
            ExtendTransform.SetPositionX(transform, blockData.GetPosition().x);
        }

        // Collision is rebuilt on the normal exit whether the result is true or false.
        UpdateCollision();
        return (isTransitionFloorToWall || isSetUpTransitionFloorToWall);
    }

    // 壁の状態から床の状態になるフラグのチェック
    private bool IsCheckWallToFloor()
    {
        // On the Up path, the collider is probed one cell higher; if the side given by
        // ConvertDirToMoveDir is clear there, Y snaps to the wall block at the current height. On
        // the Down path, a fixed block below snaps Y one cell above it, while an operation block
        // below is only recorded as LandingBlockData.
        if (IsCheckTimeStop())
        {
            return false;
        }

        bool isTransitionWallToFloor = false;
        BlockData blockData = null;
        if (destination == Destination.Up)
        {
            SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Up, ConstValues.GameConst.GridSize);
            if (!IsHitFixedBlock(ConvertDirToMoveDir(), 1))
            {
                SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Up, -ConstValues.GameConst.GridSize);
                blockData = GetHitFixedBlock(ConvertDirToMoveDir(), 1);
                ExtendTransform.SetPositionY(transform, blockData.GetPosition().y);
                isTransitionWallToFloor = true;
            }

            if (!isTransitionWallToFloor)
            {
                SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Up, -ConstValues.GameConst.GridSize);
            }
        }
        else
        {
            if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1))
            {
                blockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1);
                ExtendTransform.SetPositionY(transform, blockData.GetPosition().y + ConstValues.GameConst.GridSize);
                isTransitionWallToFloor = true;
            }
            else if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1))
            {
                LandingBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1);
                isTransitionWallToFloor = true;
            }
        }

        if (isTransitionWallToFloor)
        {
            UpdateCollision();
        }
        return isTransitionWallToFloor;
    }

    // 歩きの天井状態から方向転換フラグのチェック
    private bool IsCheckTurnWalkCeil()
    {
        // Reverses on an operation block 1 unit ahead or, probing 1 unit forward, on an operation
        // block within one cell above.
        if (IsCheckTimeStop())
        {
            return false;
        }

        bool isTurn = false;
        if (IsHitOperationBlock(ConvertDirToMoveDir(), 1))
        {
            isTurn = true;
        }
        else
        {
            SimulateUpdateCollision(ConvertDirToMoveDir(), 1.0f);
            if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, ConstValues.GameConst.GridSize))
            {
                isTurn = true;
            }
            SimulateUpdateCollision(ConvertDirToMoveDir(), -1.0f);
        }

        return isTurn;
    }

    // 歩きの壁状態から方向転換フラグのチェック
    private bool IsCheckTurnWalkWall()
    {
        // On the Up path, an operation block on the wall side 1 unit higher reverses the crawl
        // with Y one cell below it; separately, Y at 695 or more is clamped to exactly 695. On the
        // Down path, an operation block within one cell opposite the facing, probed 1 unit lower,
        // reverses with Y one cell above it. The operation block check wins over the clamp.
        if (IsCheckTimeStop())
        {
            return false;
        }

        bool isTurn = false;
        bool isSetUpTurn = false;
        BlockData blockData = null;
        if (destination == Destination.Up)
        {
            SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Up, 1);
            if (IsHitOperationBlock(ConvertDirToMoveDir(), 1))
            {
                blockData = GetHitOperationBlock(ConvertDirToMoveDir(), 1);
                isTurn = true;
            }
            SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Up, -1);

            if (transform.localPosition.y >= 695.0f) // 最終ブロック１つ分の位置なら
            {
                isSetUpTurn = true;
            }
        }
        else
        {
            ConstValues.GameConst.MoveDir dir = (Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Left : ConstValues.GameConst.MoveDir.Right;

            SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Down, 1);
            if (IsHitOperationBlock(dir, ConstValues.GameConst.GridSize))
            {
                blockData = GetHitOperationBlock(dir, ConstValues.GameConst.GridSize);
                isTurn = true;
            }
            SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Down, -1);
        }

        if (isTurn)
        {
            if (destination == Destination.Up)
            {
                ExtendTransform.SetPositionY(transform, blockData.GetPosition().y - ConstValues.GameConst.GridSize);
            }
            else
            {
                ExtendTransform.SetPositionY(transform, blockData.GetPosition().y + ConstValues.GameConst.GridSize);
            }
            UpdateCollision();
        }
        else if (isSetUpTurn)
        {
            ExtendTransform.SetPositionY(transform, 695.0f);
            UpdateCollision();
        }

        return (isTurn || isSetUpTurn);
    }

    // 方向転換フラグのチェック
    private bool IsCheckWall()
    {
        // Only a limited fixed block 1 unit ahead counts; X then snaps one cell back from it, as
        // in IsCheckTurn.
        if (IsCheckTimeStop())
        {
            return false;
        }

        bool isTurn = false;
        BlockData blockData = null;
        if (IsHitFixedBlock((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, 1))
        {
            blockData = GetHitFixedBlock((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, 1);
            if (blockData.IsLimitedBlock) // 制限ブロックなら
            {
                isTurn = true;
            }
        }

        if (isTurn)
        {
            float additionalOffsetX = (Direction == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;
            float blockPosX = 0;
            if (blockData != null)
            {
                blockPosX = blockData.GetPosition().x;
            }
            ExtendTransform.SetPositionX(transform, blockPosX + additionalOffsetX);
            UpdateCollision();
        }

        return isTurn;
    }

    protected override bool IsCheckTurn()
    {
        // A limited fixed block ahead forces a turn; so does an operation block within one cell
        // above the spot 1 unit ahead. An operation block ahead also forces one if, raised 1 unit,
        // it would hit a fixed block above it, if another operation block sits above the spot
        // ahead, or if a fixed block is 1 unit over the character.
        if (IsCheckTimeStop())
        {
            return false;
        }

        bool isTurn = false;
        BlockData blockData = null;
        BlockData operationBlockData = null;
        if (IsHitFixedBlock((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, 1))
        {
            blockData = GetHitFixedBlock((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, 1);
            if (blockData.IsLimitedBlock) // 制限ブロックなら
            {
                isTurn = true;
            }
            else
            {
                SimulateUpdateCollision((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, 1);
                if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, ConstValues.GameConst.GridSize))
                {
                    isTurn = true;
                }
                SimulateUpdateCollision((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, -1);
            }
        }
        if (IsHitOperationBlock((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, 1))
        {
            operationBlockData = GetHitOperationBlock((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, 1);
            // The operation block's 1-unit raise is reverted right after the test, with its
            // collision refreshed both times, so it ends where it started.
            ExtendTransform.ChangePositionY(operationBlockData.transform, 1);
            operationBlockData.BoundCollision.UpdateCollision();
            if (SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.IsHitFixedBlockSimple(ConstValues.GameConst.MoveDir.Up, ConstValues.GameConst.GridSize, operationBlockData))
            {
                isTurn = true;
            }
            ExtendTransform.ChangePositionY(operationBlockData.transform, -1);
            operationBlockData.BoundCollision.UpdateCollision();

            SimulateUpdateCollision((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, 1);
            if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, ConstValues.GameConst.GridSize))
            {
                isTurn = true;
            }
            SimulateUpdateCollision((Direction == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left, -1);

            if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1.0f))
            {
                isTurn = true;
            }
        }

        if (isTurn)
        {
            // The snap uses the fixed block when there is one and otherwise the operation block;
            // facing right at block X, the character lands one cell to its left.
            float additionalOffsetX = (Direction == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;
            float blockPosX = 0;
            if (blockData != null)
            {
                blockPosX = blockData.GetPosition().x;
            }
            else if (operationBlockData != null)
            {
                blockPosX = operationBlockData.GetPosition().x;
            }
            ExtendTransform.SetPositionX(transform, blockPosX + additionalOffsetX);
            UpdateCollision();
        }

        return isTurn;
    }

    // 移動方向から位置調整系
    protected override float ConvertMoveDirectionToMovePosition()
    {
        // Forwards to the base; the override adds no behaviour.
        return base.ConvertMoveDirectionToMovePosition();
    }

    // 状態変更
    // SetState
    public override void SetState(Status state)
    {
        // ExitSubTransition runs after base.SetState, and subStatus is cleared only afterwards so
        // the exit step still sees the sub-state being left.
        base.SetState(state);
        ExitSubTransition();
        subStatus = SubStatus.None;
    }

    // サブ状態変更
    // SetSubState
    private void SetSubState(SubStatus subState)
    {
        // Re-entering the current sub-state is ignored, so entry shifts never stack. The order is:
        // exit the old sub-state while subStatus still holds it, switch, enter and animate the new
        // one, then run the base ExitTransition and set State to None.
        if (subStatus == subState)
        {
            return;
        }

        ExitSubTransition();
        subStatus = subState;
        EnterSubTransition();
        PlaySubAnimation();
        ExitTransition();
        State = Status.None;
    }

    // サブ変更前処理
    // ExitSubTransition
    private void ExitSubTransition()
    {
        // Stops the wait coroutine of the sub-state being left and reverses its shifts. Every
        // collider offset change made on entry or by the mid-animation switch is subtracted here.
        switch (subStatus)
        {
        case SubStatus.WalkCeil:
            // Reverses the WalkCeil entry: Y down one cell, collider offset up one cell.
            ExtendTransform.ChangePositionY(transform, -ConstValues.GameConst.GridSize);
            BoundCollision.SimpleBoxCollider.Offset += new Vector2(0, ConstValues.GameConst.GridSize);
            UpdateCollision();
            break;
        case SubStatus.FloorToWall:
            SafeStopCoroutine(ref waitForFloorToWall);
            break;
        case SubStatus.WallToFloor:
            SafeStopCoroutine(ref waitForWallToFloor);
            // The switched collider is folded into the transform: the transform gains one cell
            // forward and one up while the offset loses the same vector, so transform plus offset
            // stays the same.
            float additionalOffsetX = (Direction == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
            if (isSwitchSnapCollision)
            {
                ExtendTransform.ChangePositionX(transform, additionalOffsetX);
                ExtendTransform.ChangePositionY(transform, ConstValues.GameConst.GridSize);
                BoundCollision.SimpleBoxCollider.Offset -= new Vector2(additionalOffsetX, ConstValues.GameConst.GridSize);
                isSwitchSnapCollision = false;
            }
            if (isCancelSnap)
            {
                ExtendTransform.ChangePositionX(transform, -additionalOffsetX);
                isCancelSnap = false;
            }
            UpdateCollision();
            break;
        case SubStatus.WallToCeil:
            SafeStopCoroutine(ref waitForWallToCeil);
            // On a normal Down completion, isSkipRestoreX is true. Counting the entry's +1 cell, Y
            // drops one cell net and X moves one cell toward the facing here; WalkCeil's entry
            // then raises Y one cell again.
            additionalOffsetX = (Direction == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
            if (destination == Destination.Up)
            {
                ExtendTransform.ChangePositionY(transform, -ConstValues.GameConst.GridSize);
                BoundCollision.SimpleBoxCollider.Offset += new Vector2(0, ConstValues.GameConst.GridSize);
            }
            else
            {
                ExtendTransform.ChangePositionX(transform, additionalOffsetX);
                ExtendTransform.ChangePositionY(transform, -ConstValues.GameConst.GridSize * 2);
                BoundCollision.SimpleBoxCollider.Offset += new Vector2(0, ConstValues.GameConst.GridSize);
            }
            if (isSwitchSnapCollision)
            {
                BoundCollision.SimpleBoxCollider.Offset -= new Vector2((Direction == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, -ConstValues.GameConst.GridSize);
                isSwitchSnapCollision = false;
            }
            if (!isSkipRestoreX)
            {
                ExtendTransform.ChangePositionX(transform, -additionalOffsetX);
            }
            // Cleared on every WallToCeil exit so the flag never carries into a later transition.
            isSkipRestoreX = false;
            if (isCancelSnap)
            {
                ExtendTransform.ChangePositionX(transform, -additionalOffsetX);
                ExtendTransform.ChangePositionY(transform, ConstValues.GameConst.GridSize * 2);
                isCancelSnap = false;
            }
            if (isCancelSnapY)
            {
                ExtendTransform.ChangePositionY(transform, ConstValues.GameConst.GridSize * 2);
                isCancelSnapY = false;
            }
            UpdateCollision();
            break;
        case SubStatus.CeilToWall:
            SafeStopCoroutine(ref waitForCeilToWall);
            // The facing flips here, then Y drops one cell and the collider offset returns the
            // cell taken on entry.
            Direction = (Direction == Dir.Right) ? Dir.Left : Dir.Right;
            ExtendTransform.ChangePositionY(transform, -ConstValues.GameConst.GridSize);
            BoundCollision.SimpleBoxCollider.Offset += new Vector2(0, ConstValues.GameConst.GridSize);
            UpdateCollision();
            break;
        default:
            break;
        }
    }

    // サブ変更後処理
    // EnterSubTransition
    protected virtual void EnterSubTransition()
    {
        // Starts each sub-state. WalkCeil and WallToCeil raise the transform one cell while
        // lowering the collider offset by the same amount, leaving transform plus offset
        // unchanged; each transition sub-state also starts the coroutine that will end it.
        switch (subStatus)
        {
        case SubStatus.WalkCeil:
            SetTarget();
            ExtendTransform.ChangePositionY(transform, ConstValues.GameConst.GridSize);
            BoundCollision.SimpleBoxCollider.Offset -= new Vector2(0, ConstValues.GameConst.GridSize);
            UpdateCollision();
            break;
        case SubStatus.FloorToWall:
            // Leaving the floor drops the ridden operation block. On the Down path the transform
            // moves one cell toward the facing and one cell down before the animation plays.
            LandingBlockData = null;
            waitForFloorToWall = StartCoroutine(WaitForFloorToWall());
            if (destination == Destination.Down)
            {
                float additionalOffsetX = (Direction == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
                ExtendTransform.ChangePositionX(transform, additionalOffsetX);
                ExtendTransform.ChangePositionY(transform, -ConstValues.GameConst.GridSize);
                UpdateCollision();
            }
            break;
        case SubStatus.WallToFloor:
            waitForWallToFloor = StartCoroutine(WaitForWallToFloor());
            break;
        case SubStatus.WallToCeil:
            waitForWallToCeil = StartCoroutine(WaitForWallToCeil());
            ExtendTransform.ChangePositionY(transform, ConstValues.GameConst.GridSize);
            BoundCollision.SimpleBoxCollider.Offset -= new Vector2(0, ConstValues.GameConst.GridSize);
            UpdateCollision();
            break;
        case SubStatus.CeilToWall:
            waitForCeilToWall = StartCoroutine(WaitForCeilToWall());
            // Up moves one cell toward the facing and two cells up; Down moves one cell against
            // the facing and one cell up. Both lower the collider offset one cell.
            if (destination == Destination.Up)
            {
                float additionalOffsetX = (Direction == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
                ExtendTransform.ChangePositionX(transform, additionalOffsetX);
                ExtendTransform.ChangePositionY(transform, ConstValues.GameConst.GridSize * 2);
            }
            else
            {
                float additionalOffsetX = (Direction == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;
                ExtendTransform.ChangePositionX(transform, additionalOffsetX);
                ExtendTransform.ChangePositionY(transform, ConstValues.GameConst.GridSize);
            }
            BoundCollision.SimpleBoxCollider.Offset -= new Vector2(0, ConstValues.GameConst.GridSize);
            UpdateCollision();
            break;
        default:
            break;
        }
    }

    // サブアニメーション再生
    // PlaySubAnimation
    private void PlaySubAnimation()
    {
        // Picks the state hash from the sub-state, the destination and the facing; WalkCeil has no
        // destination variant, and None plays nothing. It runs after subStatus or destination has
        // changed, in SetSubState and in the WalkWall reversal.
        switch (subStatus)
        {
        case SubStatus.WalkWall:
            if (destination == Destination.Up)
            {
                Animator.Play((Direction == Dir.Right) ? animationHashForSnap.WalkWallUp_Right : animationHashForSnap.WalkWallUp_Left);
            }
            else
            {
                Animator.Play((Direction == Dir.Right) ? animationHashForSnap.WalkWallDown_Right : animationHashForSnap.WalkWallDown_Left);
            }
            break;
        case SubStatus.WalkCeil:
            Animator.Play((Direction == Dir.Right) ? animationHashForSnap.WalkCeil_Right : animationHashForSnap.WalkCeil_Left);
            break;
        case SubStatus.FloorToWall:
            if (destination == Destination.Up)
            {
                Animator.Play((Direction == Dir.Right) ? animationHashForSnap.FloorToWallUp_Right : animationHashForSnap.FloorToWallUp_Left);
            }
            else
            {
                Animator.Play((Direction == Dir.Right) ? animationHashForSnap.FloorToWallDown_Right : animationHashForSnap.FloorToWallDown_Left);
            }
            break;
        case SubStatus.WallToFloor:
            if (destination == Destination.Up)
            {
                Animator.Play((Direction == Dir.Right) ? animationHashForSnap.WallToFloorUp_Right : animationHashForSnap.WallToFloorUp_Left);
            }
            else
            {
                Animator.Play((Direction == Dir.Right) ? animationHashForSnap.WallToFloorDown_Right : animationHashForSnap.WallToFloorDown_Left);
            }
            break;
        case SubStatus.WallToCeil:
            if (destination == Destination.Up)
            {
                Animator.Play((Direction == Dir.Right) ? animationHashForSnap.WallToCeilUp_Right : animationHashForSnap.WallToCeilUp_Left);
            }
            else
            {
                Animator.Play((Direction == Dir.Right) ? animationHashForSnap.WallToCeilDown_Right : animationHashForSnap.WallToCeilDown_Left);
            }
            break;
        case SubStatus.CeilToWall:
            if (destination == Destination.Up)
            {
                Animator.Play((Direction == Dir.Right) ? animationHashForSnap.CeilToWallUp_Right : animationHashForSnap.CeilToWallUp_Left);
            }
            else
            {
                Animator.Play((Direction == Dir.Right) ? animationHashForSnap.CeilToWallDown_Right : animationHashForSnap.CeilToWallDown_Left);
            }
            break;
        default: break;
        }
    }

    // 変更前のアニメーション終了待ち
    // WaitForFloorToWall
    // SetState
    IEnumerator WaitForFloorToWall()
    {
        // Lets one frame pass so the Animator has switched to the state PlaySubAnimation
        // requested, then waits for layer 0's animation; afterwards the character enters WalkWall.
        yield return null;
        yield return new WaitForAnimation(Animator, 0);
        waitForFloorToWall = null;
        SetSubState(SubStatus.WalkWall);
    }

    // 変更前のアニメーション終了待ち
    // WaitForWallToFloor
    // SetState
    IEnumerator WaitForWallToFloor()
    {
        // Ending with SetState(Walk) runs the WallToFloor exit, which folds any switched collider
        // into the transform.
        yield return null;
        yield return new WaitForAnimation(Animator, 0);
        waitForWallToFloor = null;
        SetState(Status.Walk);
    }

    // 変更前のアニメーション終了待ち
    // WaitForWallToCeil
    // SetState
    IEnumerator WaitForWallToCeil()
    {
        yield return null;
        yield return new WaitForAnimation(Animator, 0);
        // Set before SetSubState so the WallToCeil exit it triggers keeps the X shift toward the
        // facing.
        isSkipRestoreX = true;
        waitForWallToCeil = null;
        SetSubState(SubStatus.WalkCeil);
    }

    // 変更前のアニメーション終了待ち
    // WaitForCeilToWall
    // SetState
    IEnumerator WaitForCeilToWall()
    {
        // The exit step this triggers flips the facing back before WalkWall starts.
        yield return null;
        yield return new WaitForAnimation(Animator, 0);

        waitForCeilToWall = null;
        SetSubState(SubStatus.WalkWall);
    }

    /// <summary>
    /// Truncates toward zero at iDigits decimals rather than flooring: 3.14159 gives 3.14, -3.14159
    /// gives -3.14, and 0 stays 0. The work is done in double and cast back to float.
    /// </summary>
    private float ToRoundDown(float dValue, int iDigits = 2)
    {
        double dCoef = System.Math.Pow(10, iDigits);

        double resnum = (dValue > 0) ? System.Math.Floor(dValue * dCoef) / dCoef :
                                            System.Math.Ceiling(dValue * dCoef) / dCoef;

        return (float)resnum;
    }
}
