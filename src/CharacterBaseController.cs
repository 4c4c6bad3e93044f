/*
 * Runs a grid-based stage character as a state machine. Each frame, update() first checks for
 * death by deep fall or a damage block; otherwise StateUpdate pins the character to any operation
 * block it stands on, runs the handler for the current Status, and then applies conveyor
 * ("forcibly block") movement. Handlers probe the surroundings by moving the transform and its
 * BoundCollision, testing overlap against the stage's fixed blocks or the PieceController's
 * operation blocks, and moving back, so each probe must undo its own shift. SetState runs
 * ExitTransition on the old status and EnterTransition on the new one, then plays the matching
 * clip. Timed moves such as climb, descent, crush, death and warps run as coroutines that call
 * SetState when they finish, and the piece controller drives pushes through the public
 * *OperationBlock callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterBaseController : MonoBehaviour
{
	/// <summary>
	/// These values select the per-frame handler in StateUpdate, the work in ExitTransition and
	/// EnterTransition, and the clip in PlayAnimation. None, Damage, GameStart, GameClear and
	/// WarpOut have no per-frame handler. Dead returns from StateUpdate before any work is done.
	/// </summary>
	public enum Status
	{
		None            = 0,
		Idle            = 1,
		Walk            = 2,
		Run             = 3,
		Climb           = 4,
		Descent         = 5,
		StraightClimb   = 6,
		StraightDescent = 7,
		Fall            = 8,
		Pushed          = 9,
		LandingPushed   = 10,
		Crush           = 11,
		Damage          = 12,
		Dead            = 13,
		GameStart       = 14,
		GameClear       = 15,
		ActiveSkill     = 16,
		WarpIn          = 17,
		WarpOut         = 18
	}

	/// <summary>
	/// 攻略キャラのタイプ
	/// </summary>
	public enum Type {
		/// <summary>
		/// Nothing in this class branches on this value; it is only stored and exposed through
		/// CharacterType.
		/// </summary>
		None			= 0,
		Walking			= 1,	// 地べたを歩く人
		Floating		= 2,	// 浮いてる人
		Snap			= 3,	// じゃんけんの人
		Boring			= 4,	// 空飛ぶドリルの人
		Destruction		= 5		// ハルクの人
	}
	
	/// <summary>
	/// 移動方向
	/// </summary>
	public enum Dir
	{
		/// <summary>
		/// Facing direction. Turn flips it together with moveDir, and most probes turn it into a
		/// MoveDir through ConvertDirToMoveDir.
		/// </summary>
		Right           = 0,
		Left            = 1,
	}

    /// <summary>
    /// 強制移動ブロックデータクラス
    /// </summary>
    public class ForciblyBlockData {
        /// <summary>
        /// The conveyor block being ridden and the direction it carries the character. The class
        /// keeps one instance for the current block and one for the previous block, so
        /// IsCheckLandingForciblyBlock does not latch onto either of them again.
        /// </summary>
        public BlockData BlockData = null;
        public BlockData.Dir Direction = BlockData.Dir.Right;
    }

    private AudioClip seCrush_ = null;
    protected AudioClip SeCrush_ {
        get {
            return this.seCrush_;
        }

        set {
            this.seCrush_ = value;
        }
    }
    
    /// <summary>
    /// Played by Crushed when the crush sequence ends. Entering Dead does not play it.
    /// </summary>
    private AudioClip seDead_ = null;
    protected AudioClip SeDead_ {
        get {
            return this.seDead_;
        }

        set {
            this.seDead_ = value;
        }
    }

    /// <summary>
    /// Holds the animator state hashes. Almost every clip choice takes the _Right or _Left variant
    /// according to dir; GameClear is the one exception.
    /// </summary>
    private AnimationHash animationHash = new AnimationHash();
    private Animator animator = null;
	public Animator Animator {
		get {
			return this.animator;
		}

        set {
            this.animator = value;
        }
	}

    /// <summary>
    /// The character's hitbox. Every probe moves the transform and calls UpdateCollision so this
    /// box follows. Climb, Descent and the warp-in coroutine also shift its SimpleBoxCollider
    /// offset and must shift it back.
    /// </summary>
    private BoundCollision boundCollision = null;
    public BoundCollision BoundCollision {
        get {
            return this.boundCollision;
        }

        set {
            this.boundCollision = value;
        }
    }

    protected AnimationHash AnimationHash {
        get {
            return this.animationHash;
        }
    }

    private Vector2 gridPosition = new Vector2();
    public Vector2 GridPosition {
        get {
            return this.gridPosition;
        }

        set {
            this.gridPosition = value;
        }
    }

    private Dir dir = Dir.Right;
    public Dir Direction {
        get {
            return this.dir;
        }

        set {
            this.dir = value;
        }
    }

    private int id = 0;
    public int ID {
        get {
            return this.id;
        }

        set {
            this.id = value;
        }
    }

    /// <summary>
    /// Seconds to cross one grid cell while walking: Walk moves GridSize*deltaTime/walkSpeed per
    /// frame. Run halves this time and conveyors divide it by 1.5, so it must not be zero.
    /// </summary>
    private float walkSpeed = 0f;
    protected float WalkSpeed {
        get {
            return this.walkSpeed;
        }

        set {
            this.walkSpeed = value;
        }
    }
    /// <summary>
    /// Seconds per grid cell while falling. Fall moves deltaTime*GridSize/fallSpeed per frame and
    /// caps each step at one cell.
    /// </summary>
    private float fallSpeed = 0f;
    protected float FallSpeed {
        get {
            return this.fallSpeed;
        }

        set {
            this.fallSpeed = value;
        }
    }

    /// <summary>
    /// The fixed block that TransitionClimb or TransitionDescent chose as the target. StraightClimb
    /// uses it only when landingBlockData is null, and StraightDescent prefers it over
    /// landingBlockData.
    /// </summary>
    private BlockData fixedBlockData = null;
    public BlockData FixedBlockData {
        get {
            return this.fixedBlockData;
        }

        set {
            this.fixedBlockData = value;
        }
    }

    /// <summary>
    /// The operation block the character stands on or is climbing onto. While it is set,
    /// BlockLanding rewrites Y from the block every frame and MovingOperationBlock carries the
    /// character with the piece.
    /// </summary>
    private BlockData landingBlockData = null;
    public BlockData LandingBlockData {
        get {
            return this.landingBlockData;
        }

        set {
            this.landingBlockData = value;
        }
    }

    /// <summary>
    /// Kept as the MoveDir twin of dir by Turn. WaitForCrush chooses its follow-up crush clips from
    /// this field, not from dir.
    /// </summary>
    private ConstValues.GameConst.MoveDir moveDir = ConstValues.GameConst.MoveDir.Right;
    public ConstValues.GameConst.MoveDir MoveDirection {
        get {
            return this.moveDir;
        }

        set {
            this.moveDir = value;
        }
    }
    /// <summary>
    /// The piece input recorded when Pushed is entered. MovedOperationBlock ends the push as soon
    /// as the piece input differs from it, and leaving Pushed resets it to None.
    /// </summary>
    protected ConstValues.GameConst.MoveDir operationBlockInputDir = ConstValues.GameConst.MoveDir.None;
    /// <summary>
    /// IsCheckCrush sets this to the piece input that caused a crush and resets it to None when it
    /// finds none. Down keeps conveyor handling active during Crush. Right or Left lets a held
    /// touch keep the crush going in IsCheckReleaseCrush.
    /// </summary>
    private ConstValues.GameConst.MoveDir crushDir = ConstValues.GameConst.MoveDir.None;
    protected ConstValues.GameConst.MoveDir CrushDirection {
        get {
            return this.crushDir;
        }

        set {
            this.crushDir = value;
        }
    }

    /// <summary>
    /// How long Idle waits before it decides the next move. Entering any state other than Idle sets
    /// it to 0.2. Walk sets 0 when boxed in, leaving StraightClimb sets 1, and a warp-out into a
    /// boxed-in spot sets 2. Entering Idle keeps whatever value is there.
    /// </summary>
    private float idolingTimeMax = 0.5f;
    protected float IdolingTimeMax {
        get {
            return this.idolingTimeMax;
        }

        set {
            this.idolingTimeMax = value;
        }
    }
    /// <summary>
    /// Counts up in Idle until idolingTimeMax, then resets. Leaving Idle also resets it.
    /// </summary>
    protected float idolingTime = 0f;
    /// <summary>
    /// Seconds spent in Pushed. MovedOperationBlock zeroes it while the piece keeps moving, which
    /// extends the push.
    /// </summary>
    protected float pushingTime = 0f;
    protected float landingPushTime = 0f;
    /// <summary>
    /// Run ends after 2 seconds of unpaused time. Only ExitTransition resets this, so any exit from
    /// Run restarts the count.
    /// </summary>
    private float runningTime = 0f;

    /// <summary>
    /// Handles to the running coroutines. ExitTransition stops the climb, descent and crush
    /// coroutines so that an early state change cannot let an old coroutine call SetState later.
    /// BlockLanding lowers its Y by a cell while the climb or descent handle is set.
    /// </summary>
    private Coroutine waitForClimb = null;
    private Coroutine waitForDescent = null;
    protected Coroutine waitForCrush = null;
    protected Coroutine waitForActiveSkill = null;
    private Coroutine waitForWarpIn = null;
    private Coroutine waitForWarpOut = null;
    

    /// <summary>
    /// Changes from outside should go through SetState. The protected setter skips the exit work,
    /// entry work and animation.
    /// </summary>
    private Status status = Status.Idle;
    public Status State {
        get {
            return this.status;
        }

        protected set {
            this.status = value;
        }
    }

    /// <summary>
    /// EnterTransition zeroes its x on entering Walk or Run.
    /// </summary>
    private Vector2 totalMovePosition = new Vector2();
    protected Vector2 TotalMovePosition {
        get {
            return this.totalMovePosition;
        }

        set {
            this.totalMovePosition = value;
        }
    }
    
    private Type type = Type.Walking;
    public Type CharacterType {
        get {
            return this.type;
        }

        set {
            this.type = value;
        }
    }

    /// <summary>
    /// Set in Start from a fixed scene path. IsCheckDeepFall kills the character when the hitbox
    /// overlaps it, so it must be assigned before update() runs.
    /// </summary>
    private BoundCollision deepFallBoundCollision = null;

    protected ForciblyBlockData prevForciblyBlockData = new ForciblyBlockData();
    protected ForciblyBlockData forciblyBlockData = new ForciblyBlockData();
    /// <summary>
    /// Set when a climb or descent aborts. ExitTransition then moves the character back to its
    /// starting cell and clears the flag.
    /// </summary>
    protected bool isCancel = false;
    /// <summary>
    /// True once Climb or Descent has moved the collider offset to the destination cell after the
    /// clip's midpoint. ExitTransition reads it to decide how to restore the position and the
    /// offset.
    /// </summary>
    protected bool isSwitchCollision = false;
    /// <summary>
    /// The X position where the current conveyor ride started. ForciblyMove ends the ride once X is
    /// one grid cell away from it.
    /// </summary>
    protected float totalForcibly = 0f;
    /// <summary>
    /// True while a conveyor ride is in progress. It blocks a new latch in
    /// IsCheckLandingForciblyBlock and makes IsCheckEdgeCrush return false.
    /// </summary>
    protected bool isLandingForciblyBlock = false;

    /// <summary>
    /// Entry and exit portals stored by IsHitWarp; the warp coroutines read them to move the
    /// hitbox, play the portal clips and teleport.
    /// </summary>
    protected WarpController WarpInCtrl = null;
    protected WarpController WarpOutCtrl = null;
    /// <summary>
    /// Set when warp-out finishes. While it is set, IsHitWarp refuses to warp from the portal the
    /// character stands on. It clears once the character overlaps no portal, or when a boxed-in
    /// Idle wait elapses.
    /// </summary>
    protected bool isJustWarp = false;

    /// <summary>
    /// When true, IsCheckTimeStop ignores the global time stop for this character. ForciblyMove and
    /// IsCheckLandingForciblyBlock still skip conveyor work during a stop.
    /// </summary>
    protected bool isDisableTimeStop = false;

    private GameObject disappearanceEffect = null;
    public GameObject DisappearanceEffect {
        get {
            return this.disappearanceEffect;
        }

        set {
            this.disappearanceEffect = value;
        }
    }

    private CharacterSnapBaseController snapBaseCtrl = null;
    public CharacterSnapBaseController SnapBaseCtrl {
        get {
            return this.snapBaseCtrl;
        }

        set {
            this.snapBaseCtrl = value;
        }
    }

    protected void Start()
    {
        // The scene must contain BlockCanvas/DeepFallCollision. If it does not, Find returns null
        // and the GetComponent call throws.
        this.deepFallBoundCollision = GameObject.Find("BlockCanvas/DeepFallCollision").GetComponent<BoundCollision>();
    }

    protected void OnDestroy()
    {
    }

    protected bool IsCheckTimeStop()
    {
        // While this is true, the fall, turn, climb, descent and close checks all return false,
        // and Walk, Fall and Idle stop moving or counting.
        return SingletonMonoBehaviour<StageObjectManager>.Instance.IsTimeStop && !this.isDisableTimeStop;
    }

    /// <summary>
    /// Freezing sets the animator speed to 0 and drops the conveyor latch and both remembered
    /// conveyor blocks, so a ride does not resume from a stale block. Unfreezing always sets speed
    /// 1, whatever the speed was before.
    /// </summary>
    public void TimeStop(bool enable)
    {
        if (enable) {
            this.animator.speed = 0f;

            this.prevForciblyBlockData.BlockData = null;
            this.forciblyBlockData.BlockData = null;
            this.isLandingForciblyBlock = false;
        }
        else {
            this.animator.speed = 1f;
        }
    }

    /// <summary>
    /// Deep fall is tested first, and damage blocks only when there is no deep fall. SetState(Dead)
    /// does nothing when the character is already Dead, so hitting the zone on later frames does
    /// not restart the death coroutine.
    /// </summary>
    public virtual void update()
    {
        if (IsCheckDeepFall()) {
            SetState(CharacterBaseController.Status.Dead);
        }
        else if (IsCheckDamageBlock()) {
            SetState(CharacterBaseController.Status.Dead);
        }
        else {
            StateUpdate();
        }
    }

    /// <summary>
    /// Dead skips all work, including BlockLanding. BlockLanding runs before the handler so that
    /// the handler sees the character at its landed height. ForciblyMove runs after the handler,
    /// even on frames where the handler changed state.
    /// </summary>
    protected virtual void StateUpdate()
    {
        if (this.status == Status.Dead) {
            return;
        }

        BlockLanding();

        switch (this.status) {
            case Status.Idle:
                Idle();
                break;
            case Status.Walk:
                Walk();
                break;
            case Status.Run:
                Run();
                break;
            case Status.Climb:
                Climb();
                break;
            case Status.Descent:
                Descent();
                break;
            case Status.StraightClimb:
                StraightClimb();
                break;
            case Status.StraightDescent:
                StraightDescent();
                break;
            case Status.Fall:
                Fall();
                break;
            case Status.Pushed:
                Pushed();
                break;
            case Status.LandingPushed:
                LandingPushed();
                break;
            case Status.Crush:
                Crush();
                break;
            case Status.ActiveSkill:
                ActiveSkill();
                break;
            case Status.WarpIn:
                Warp();
                break;
        }

        ForciblyMove();
    }

	/// <summary>
	/// Hazards are checked in the order fall, landing push, push, crush, and the first match
	/// changes state at once. Only after idolingTimeMax has elapsed does Idle choose between
	/// walking, climbing and descending, and then it resets the timer.
	/// </summary>
	protected virtual void Idle()
	{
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
        else if (IsCheckCrush()) {
            SetState(Status.Crush);
            return;
        }

        if (this.idolingTime >= this.idolingTimeMax)
		{
            // IsCheckTurn, IsCheckClimb and IsCheckDescent move the character's X when they return
            // true, so the order of these calls matters. Not boxed in and riding a conveyor: climb
            // if facing a block without needing to turn, otherwise try to descend. Not riding a
            // conveyor: start walking.
            if (!IsCheckClose()) {
                if (IsCheckLanding()) {
                    if (!IsCheckTurn() && IsCheckClimb()) {
                        TransitionClimb();
                    }
                    else if (IsCheckDescent()) {
                        TransitionDescent();
                    }
                }
                else {
                    SetState(Status.Walk);
                }
            }
            else {
                // Boxed in: only acts while standing on an operation block.
                if (this.landingBlockData != null) {
                    // 振り向き判定
                    if (!IsCheckTurn() && IsCheckClimb()) {
                        TransitionClimb();
                    }
                    else {
                        // div is the character's row index, growing downward. A fractional part
                        // means Y is not aligned to a row, for example while riding a piece that
                        // is partway between rows. If y+36-659-GridSize equals -1.5*GridSize, then
                        // div is 1.5 and dec is 0.5.
                        float div = (this.transform.localPosition.y + 36f - 659f - ConstValues.GameConst.GridSize) / ConstValues.GameConst.GridSize * -1f;
                        float dec = div - Mathf.Floor(div);
                        if (dec > 0) {

                            // Y is moved for a moment to the whole-row position (floor of the row
                            // index) and the cell behind is probed there. If that cell is free the
                            // character turns and climbs, and Y is then restored to the value it
                            // had before.
                            Vector2 pos = new Vector2();
                            pos.x = (504f + this.transform.localPosition.x) / ConstValues.GameConst.GridSize;
                            pos.y = (this.transform.localPosition.y - 659f - 36f) / ConstValues.GameConst.GridSize * -1f;
                            pos.y = Mathf.Floor(pos.y);

                            float curPosY = this.transform.localPosition.y;
                            ExtendTransform.SetPositionY(this.transform, pos.y * -ConstValues.GameConst.GridSize + 695f);
                            UpdateCollision();

                            BlockData checkBlockData = GetHitFixedBlock(this.dir == Dir.Right ? ConstValues.GameConst.MoveDir.Left : ConstValues.GameConst.MoveDir.Right, 1f);
                            if (checkBlockData == null) {
                                Turn();
                                TransitionClimb();

                                ExtendTransform.SetPositionY(this.transform, curPosY);
                                UpdateCollision();
                            }

                            ExtendTransform.SetPositionY(this.transform, curPosY);
                            UpdateCollision();
                        }
                    }
                }

                // With the flag cleared, IsHitWarp treats an overlapped portal as an entrance
                // again.
                this.isJustWarp = false;
            }

            this.idolingTime = 0f;
        } else {
            // Time only accumulates while the character is not time-stopped. The conveyor latch is
            // checked on every waiting frame, so a conveyor can pick up an idle character.
            if (!IsCheckTimeStop()) {
                IsCheckLandingForciblyBlock();

                this.idolingTime += Time.deltaTime;
            }
        }
	}

	/// <summary>
	/// At most one check acts per frame, in the order fall, landing push, push, edge crush, crush,
	/// boxed in, turn, climb, descent, and otherwise a step forward. When IsCheckEdgeCrush returns
	/// true it has already nudged the character out from under an overhead edge, so Walk simply
	/// ends the frame.
	/// </summary>
	protected virtual void Walk()
	{
		if (IsCheckFall())
		{
			SetState(Status.Fall);
            return;
		}
        else if (IsCheckLandingPush() && this.status == Status.Walk)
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
			return;
		}
		else if (IsCheckCrush())
		{
			SetState(Status.Crush);
            return;
		}
		else if (IsCheckClose())
		{
			// A wait of 0 makes Idle decide on its very next frame, since entering Idle does not
			// reset idolingTimeMax.
			this.idolingTimeMax = 0f;
			SetState(Status.Idle);
            return;
		}
		else if (IsCheckTurn())
		{
            if (IsCheckTimeStop()) {
                 // During a time stop, a character on a conveyor or above one stops instead of
                 // turning.
                 if (this.forciblyBlockData.BlockData != null || GetHitForciblyBlock(ConstValues.GameConst.MoveDir.Down, 1f) != null) {
                    SetState(Status.Idle);
                }
                else {
                    Turn();
                }
            }
            else {  
                Turn();
            }
		}
		else if (IsCheckClimb())
		{
			TransitionClimb();
		}
		else if (IsCheckDescent())
		{
			TransitionDescent();
		}
		else {
			if (!IsCheckTimeStop()) {
                // The landing block is refreshed before the step, so the character starts riding
                // an operation block that is now under its feet, or stops riding one it has left.
                if (this.landingBlockData != null) {
                    // 落下ブロック(操作ブロック)へ着弾している場合はそのブロックが最下段になるか調べる
                    if (!IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f, false, false)) {
                        this.landingBlockData = null;
                    }
                }
                else {
                    // 落下ブロック(操作ブロック)へ着弾していない場合はそのブロックが最下段になるか調べる
                    if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f, false, false)) {
                        this.landingBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f);
                    }
                }

                // Running halves the time per cell. With walkSpeed 1 and GridSize 72, movePerFrame
                // is 72/1/60 = 1.2, so the step is 1.2 units at deltaTime 1/60; running gives 2.4.
                float timeCorrection = this.status == Status.Run ? (this.walkSpeed / 2f) : this.walkSpeed;
                float movePerFrame = ConstValues.GameConst.GridSize / timeCorrection / 60f;    // 1マス動くためのフレーム数
                float moveX = movePerFrame * Time.deltaTime * 60f;
                moveX *= ConvertMoveDirectionToMovePosition();
                ExtendTransform.ChangePositionX(this.transform, moveX);

                // When a step reaches or passes targetX, X snaps to it and SetTarget picks the
                // next cell. Walking therefore passes exactly through cell boundaries even with
                // uneven frame times.
                if (this.dir == Dir.Right) {
                    if (this.transform.localPosition.x >= this.targetX) {
                        ExtendTransform.SetPositionX(this.transform, this.targetX);
                        SetTarget();
                    }
                }
                else if (this.dir == Dir.Left) {
                    if (this.transform.localPosition.x <= this.targetX) {
                        ExtendTransform.SetPositionX(this.transform, this.targetX);
                        SetTarget();
                    }
                }

                UpdateCollision();
                IsCheckLandingForciblyBlock();
            }
		}
        
        return;
	}

    /// <summary>
    /// Uses Walk's logic at double speed for 2 seconds of unpaused time, then returns to Idle. Any
    /// state change Walk makes also leaves Run.
    /// </summary>
    protected virtual void Run()
    {
        if (!IsCheckTimeStop()) {
            this.runningTime += Time.deltaTime;
        }
        if (this.runningTime >= 2f)
        {
            SetState(Status.Idle);
        }
        else
        {
           Walk();
        }
    }

	/// <summary>
	/// Works together with WaitForClimb, which returns to Idle when the climb clip ends. Before the
	/// clip's midpoint, the hitbox is tested each frame one cell forward and up, and then moved
	/// back. After the midpoint, the offset is moved there once. On later frames the climb aborts
	/// on a push, a crush or a fixed block beside the destination cell.
	/// </summary>
	protected virtual void Climb()
	{
        // 登る前に落ちないブロックを掴む
        if (this.animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime > 0.5f) {
            if (!this.isSwitchCollision) {
                // The offset (±GridSize, +GridSize) points the hitbox at the cell diagonally ahead
                // and up, where the climb ends. ExitTransition subtracts the same vector when
                // isSwitchCollision is set.
                this.boundCollision.SimpleBoxCollider.Offset += new Vector2((this.dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, ConstValues.GameConst.GridSize);
                UpdateCollision();
                this.isSwitchCollision = true;
            } else {
                if (IsCheckPush())
                {
                    SetState(Status.Pushed);
                }
                else if (IsCheckCrush())
                {
                    SetState(Status.Crush);
                }
                // 横に固定ブロックがある場合キャンセル
                else if (IsHitFixedBlock(ConvertDirToMoveDir(), 0f))
                {
                    // isCancel makes ExitTransition put the character back at the starting cell.
                    this.isCancel = true;
                    SetState(Status.Idle);
                }
            }
        }
        // 落下する場合はキャンセル
        else if (IsCheckCrush())
        {
            // Clearing the landing block stops BlockLanding from rewriting Y from the block the
            // climb was aimed at.
            this.landingBlockData = null;
            SetState(Status.Crush);
        }
        else
        {
            this.boundCollision.SimpleBoxCollider.Offset += new Vector2((this.dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, ConstValues.GameConst.GridSize);
            UpdateCollision();

            // 横に固定ブロックがある場合キャンセル
            if (IsHitFixedBlock(ConvertDirToMoveDir(), 0f) ||
                IsHitOperationBlock(ConvertDirToMoveDir(), 0f)) {
                this.landingBlockData = null;
                SetState(Status.Idle);
            }

            // The offset is restored here even after SetState(Idle) above, because ExitTransition
            // only undoes the offset when isSwitchCollision is set.
            this.boundCollision.SimpleBoxCollider.Offset -= new Vector2((this.dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, ConstValues.GameConst.GridSize);
            UpdateCollision();
        }
	}

	/// <summary>
	/// WaitForDescent, started on entry, moves the transform one cell forward and down at once, but
	/// shifts the collider offset back so the hitbox stays on the starting cell. This handler then
	/// moves the offset toward the destination: for a single test before the clip's midpoint, and
	/// for good after it (isSwitchCollision).
	/// </summary>
	protected virtual void Descent()
	{
        int animationHash = (this.dir == Dir.Right) ? this.animationHash.Descent1_Right : this.animationHash.Descent1_Left;
		// Handling stops once the first descent clip is no longer current, for example after
		// WaitForDescent plays the second clip.
		if (this.animator.GetCurrentAnimatorStateInfo( 0 ).shortNameHash == animationHash)
		{
            if (this.animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime > 0.5f) {
                if (!this.isSwitchCollision) {
                    this.boundCollision.SimpleBoxCollider.Offset += new Vector2((this.dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, -ConstValues.GameConst.GridSize);
                    UpdateCollision();
                    this.isSwitchCollision = true;

                    // 横に固定ブロックがある場合キャンセル
                    if (IsHitOperationBlock(ConvertDirToMoveDir(), 0f)) {
                        this.isCancel = true;
                        SetState(Status.Idle);
                    }
                } else {
                    if (IsCheckPush())
                    {
                        SetState(Status.Pushed);
                    }
                    else if (IsCheckCrush())
                    {
                        SetState(Status.Crush);
                    }
                    // 横に固定ブロックがある場合キャンセル
                    else if (IsHitFixedBlock(ConvertDirToMoveDir(), 0f))
                    {
                        // Ends the descent standing one cell above the fixed block found beside
                        // the destination.
                        this.landingBlockData = null;
                        BlockData hitBlockData = GetHitFixedBlock(ConvertDirToMoveDir(), 0f);
                        ExtendTransform.SetPositionY(this.transform, hitBlockData.GetPosition().y + ConstValues.GameConst.GridSize);
                        SetState(Status.Idle);
                    }
                }
            }
            else if (IsCheckPush())
            {
                // Aborting before the midpoint sets isCancel, so ExitTransition returns the
                // transform to the starting cell.
                this.isCancel = true;
                SetState(Status.Pushed);
            }
            else if (IsCheckCrush())
            {
                this.isCancel = true;
                SetState(Status.Crush);
            }
            else
            {
                this.boundCollision.SimpleBoxCollider.Offset += new Vector2((this.dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, -ConstValues.GameConst.GridSize);
                UpdateCollision();

                // 横に固定ブロックがある場合キャンセル
                if (IsHitFixedBlock(ConvertDirToMoveDir(), 0f) ||
                    IsHitOperationBlock(ConvertDirToMoveDir(), 0f)) {
                    this.isCancel = true;
                    SetState(Status.Idle);
                }

                // Adds the opposite vector, which restores the offset from before the temporary
                // shift above.
                this.boundCollision.SimpleBoxCollider.Offset += new Vector2((this.dir == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize, ConstValues.GameConst.GridSize);
                UpdateCollision();
            }
		}
	}

    /// <summary>
    /// Used when the character is above the target block's Y (see TransitionClimb). It rises 9
    /// units per frame up to one cell above the target block, then moves 9 units per frame in the
    /// facing direction until it reaches the block's X, and then goes Idle. The steps are per
    /// frame, not scaled by deltaTime. BlockLanding is skipped in this state so it does not
    /// override the steps.
    /// </summary>
    protected virtual void StraightClimb()
    {
        Vector2 targetPos = new Vector2();
        if (this.landingBlockData != null) {
            targetPos = this.landingBlockData.GetPosition();
        }
        else {
            targetPos = this.fixedBlockData.GetPosition();
        }
        targetPos.y += ConstValues.GameConst.GridSize;

        float addY = 9f; // addY * 8 = 72f
        ExtendTransform.ChangePositionY(this.transform, addY);

        if (this.transform.localPosition.y >= targetPos.y) {
            ExtendTransform.SetPositionY(this.transform, targetPos.y);

            ExtendTransform.ChangePositionX(this.transform, (this.dir == Dir.Right) ? addY : -addY);

            if (((this.dir == Dir.Right) && (this.transform.localPosition.x >= targetPos.x)) ||
                ((this.dir == Dir.Left) && (this.transform.localPosition.x <= targetPos.x))) {

                ExtendTransform.SetPositionX(this.transform, targetPos.x);
                SetState(Status.Idle);
            }
        }

        UpdateCollision();
    }

    /// <summary>
    /// Mirrors StraightClimb in reverse order: horizontal first, then down, 9 units per frame. It
    /// prefers fixedBlockData. On arrival it probes below again so that landingBlockData matches
    /// what the character now stands on.
    /// </summary>
    protected virtual void StraightDescent()
    {
        Vector2 targetPos = new Vector2();
        if (this.fixedBlockData != null) {
            targetPos = this.fixedBlockData.GetPosition();
        }
        else {
            targetPos = this.landingBlockData.GetPosition();
        }
        targetPos.y += ConstValues.GameConst.GridSize;

        bool isArrived = false;
        float addY = 9f; // addY * 8 = 72f
        ExtendTransform.ChangePositionX(this.transform, (this.dir == Dir.Right) ? addY : -addY);

        if (((this.dir == Dir.Right) && (this.transform.localPosition.x >= targetPos.x)) ||
            ((this.dir == Dir.Left) && (this.transform.localPosition.x <= targetPos.x))) {

            isArrived = true;
        }
        
        if (isArrived) {
            ExtendTransform.SetPositionX(this.transform, targetPos.x);

            ExtendTransform.ChangePositionY(this.transform, -addY);
            if (this.transform.localPosition.y <= targetPos.y) {

                ExtendTransform.SetPositionY(this.transform, targetPos.y);

                UpdateCollision();
                if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f, false, false)) {
                    this.landingBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f);
                }
                else {
                    this.landingBlockData = null;
                }

                SetState(Status.Idle);
            }
        }

        UpdateCollision();
    }

	protected virtual void Fall()
	{
		// With GridSize 72, deltaTime 1/60 and fallSpeed 0.25, the step is 1.2/0.25 = 4.8 units.
		// The clamp keeps a long frame from moving more than one cell, and the landing probes
		// below use the same distance, so they cover the whole step.
		float fallY = (Time.deltaTime * ConstValues.GameConst.GridSize) / this.fallSpeed;
        fallY = Mathf.Clamp(fallY, 0f, ConstValues.GameConst.GridSize);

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
		else {
			// 操作ブロック落下処理
			if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, fallY, false, false))
			{
                // Uses a 24-unit probe to fetch the block, wider than the fallY probe that detected
                // it, so a hit is found even after a small step.
                this.landingBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 24f);
                BlockLanding();
                // After BlockLanding has set Y from the block, X is set to the piece position plus
                // the block's local X, so the character sits exactly on that cell.
                ExtendTransform.SetPositionX(this.transform, SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.transform.localPosition.x + this.landingBlockData.transform.localPosition.x);
                SetState(Status.Idle);
                return;
			}
			// 固定ブロック落下処理
			else if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, fallY))
			{
                BlockData hitBlockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down, fallY);
                // Lands standing one cell above the fixed block that was hit.
                ExtendTransform.SetPositionY(this.transform, hitBlockData.GetPosition().y + ConstValues.GameConst.GridSize);
				SetState(Status.Idle);
				return;
			}

            // The landing probes still run during a time stop; only the downward move is skipped.
            if (!IsCheckTimeStop()) {
			    ExtendTransform.ChangePositionY(this.transform, -fallY);
                UpdateCollision();
            }
		}
	}

    /// <summary>
    /// Leaves after 0.5 seconds counted from the last reset, to Fall if there is no floor and
    /// otherwise to Idle. A crush can take over at any time before that.
    /// </summary>
    protected virtual void Pushed()
    {
        this.pushingTime += Time.deltaTime;
        if (this.pushingTime >= 0.5f)
        {
            if (IsCheckFall())
            {
                SetState(Status.Fall);
            }
            else
            {
                SetState(Status.Idle);
            }
        }
        else if (IsCheckCrush())
        {
            SetState(Status.Crush);
        }
    }

    /// <summary>
    /// Fall and crush are checked on every frame. When 0.5 seconds have passed, the character goes
    /// to Fall, then Crush, or else Idle, in that order.
    /// </summary>
    protected virtual void LandingPushed()
    {
        this.landingPushTime += Time.deltaTime;
        if (this.landingPushTime >= 0.5f)
        {
            if (IsCheckFall())
            {
                SetState(Status.Fall);
            }
            else if (IsCheckCrush())
            {
                SetState(Status.Crush);
            }
            else
            {
                SetState(Status.Idle);
            }
        }
        else if (IsCheckFall())
        {
            SetState(Status.Fall);
        }
        else if (IsCheckCrush())
        {
            SetState(Status.Crush);
        }
    }

    /// <summary>
    /// Stays crushed while IsCheckReleaseCrush returns false. WaitForCrush, started on entry, plays
    /// the follow-up clips and calls Crushed. Because leaving Crush stops that coroutine, a release
    /// before it finishes cancels Crushed.
    /// </summary>
    protected virtual void Crush()
    {
        bool isSetIdle = false;

        if (IsCheckReleaseCrush())
        {
            isSetIdle = true;
        }
        else if (this.crushDir == ConstValues.GameConst.MoveDir.Down) {
            // A downward crush still latches onto conveyors, matching ForciblyMove, which keeps
            // carrying a character crushed from above.
            IsCheckLandingForciblyBlock();
        }


        if (isSetIdle)
        {
            // 足場が無くなった場合は落下
            if (IsCheckFall())
            {
                SetState(Status.Fall);
            }
            else
            {
                SetState(Status.Idle);
            }
        }
    }

    /// <summary>
    /// The base handler only checks for a conveyor latch. ForciblyMove also carries a character
    /// that is in this state.
    /// </summary>
    protected virtual void ActiveSkill()
    {
        IsCheckLandingForciblyBlock();
    }

    /// <summary>
    /// WarpIn is driven by WaitForWarpIn; this per-frame handler does nothing.
    /// </summary>
    protected virtual void Warp()
    {
        
    }

    private IEnumerator WaitForClimb()
    {
        // The extra frame lets the clip started by PlayAnimation become current before
        // WaitForAnimation watches layer 0.
        yield return null;
        yield return new WaitForAnimation(this.animator, 0);

        this.idolingTime = 0f;
        // The handle is nulled before SetState, so ExitTransition does not call StopCoroutine on
        // this coroutine from inside itself.
        this.waitForClimb = null;
        SetState(Status.Idle);
    }
    
	private IEnumerator WaitForDescent()
	{
		// This part runs synchronously inside StartCoroutine during EnterTransition: the transform
		// jumps one cell forward and down, and the offset shifts back by the same amount so the
		// hitbox stays on the starting cell.
		float addMoveX = (dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
		ExtendTransform.ChangePositionX(this.transform, addMoveX);
		ExtendTransform.ChangePositionY(this.transform, -ConstValues.GameConst.GridSize);
		this.boundCollision.SimpleBoxCollider.Offset += new Vector2((this.dir == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize, ConstValues.GameConst.GridSize);
		UpdateCollision();

		yield return null;
        yield return new WaitForAnimation(this.animator, 0);

        Status nextStatus = Status.None;
		// After the first clip, ground within one unit below the new cell decides the outcome.
		// With ground, the second clip plays and the character ends in Idle on whatever it stands
		// on. Without ground, it ends in Fall.
		if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f) ||
            IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f, false, false)) {

			this.animator.Play((dir == Dir.Right) ? animationHash.Descent2_Right : animationHash.Descent2_Left);
			yield return null;
			yield return new WaitForAnimation(this.animator, 0);

            if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f, false, false)) {
			    this.landingBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f);
			}
			else {
			    this.landingBlockData = null;
			}
			
			nextStatus = Status.Idle;
		}
		else {

            this.landingBlockData = null;
			nextStatus = Status.Fall;
		}

        this.idolingTime = 0f;
        this.waitForDescent = null;
        SetState(nextStatus);
	}

	/// <summary>
	/// Sequence: wait for the first crush clip to end, play the second clip for 1.5 seconds, start
	/// the third clip, then call Crushed. The follow-up clips are chosen from moveDir, while
	/// PlayAnimation chose the first one from dir.
	/// </summary>
	protected virtual IEnumerator WaitForCrush()
	{
		yield return null;
        yield return new WaitForAnimation(this.animator, 0);

        int hash = (this.moveDir == ConstValues.GameConst.MoveDir.Right) ? animationHash.Crush2_Right : animationHash.Crush2_Left;
        this.animator.Play(hash);
        yield return new WaitForSeconds(1.5f);

        hash = (this.moveDir == ConstValues.GameConst.MoveDir.Right) ? animationHash.Crush3_Right : animationHash.Crush3_Left;
        this.animator.Play(hash);

        // Cleared before Crushed, so a state change made inside Crushed does not try to stop this
        // coroutine.
        this.waitForCrush = null;

        Crushed();
	}

    /// <summary>
    /// Calls CharacterDead once the death clip finishes. The handle is not stored, so
    /// ExitTransition never stops this coroutine.
    /// </summary>
    protected virtual IEnumerator WaitForDead()
    {
        yield return null;
        yield return new WaitForAnimation(this.Animator, 0);

        CharacterDead();
    }

    private IEnumerator WaitForWarpIn()
    {
        // The grid difference between the two portals, in cells. With the entrance at (2,5) and
        // the exit at (4,3), the offset is (2,2): the hitbox moves 2 cells along x and 2 along y,
        // to the exit.
        Vector2 offset = new Vector2(this.WarpOutCtrl.GridPosition.x - this.WarpInCtrl.GridPosition.x, this.WarpInCtrl.GridPosition.y - this.WarpOutCtrl.GridPosition.y);
        this.boundCollision.SimpleBoxCollider.Offset += new Vector2(offset.x * ConstValues.GameConst.GridSize, offset.y * ConstValues.GameConst.GridSize);
        UpdateCollision();

        animator.Play((this.dir == Dir.Right) ? animationHash.Warp_Right : animationHash.Warp_Left);
        yield return null;
        // Waits for a quarter of the warp clip, then freezes the character while the entrance
        // portal plays its open clip.
        yield return new WaitUntil(() => this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.25f);
       
        // とりあえずアニメーションをストップする

        this.animator.speed = 0f;
        this.WarpInCtrl.Animator.enabled = true;
        this.WarpInCtrl.Animator.Play("Open");
        yield return null;
        yield return new WaitForAnimation(this.WarpInCtrl.Animator, 0);

        this.animator.speed = 0.75f;

        SpriteRenderer spriteRenderer = this.GetComponent<SpriteRenderer>();

        // Fades out at 3 alpha per second, about a third of a second. The loop leaves without a
        // further yield on the frame alpha reaches 0 or below.
        float alpha = 1f;
        while (true)
        {
            alpha -= Time.deltaTime * 3f;
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
            
            if (alpha <= 0f) {
                break;
            }

            yield return null;
        }

        // The offset shift is removed and the transform jumps to the exit portal, so the hitbox
        // ends up at the same place as before the removal.
        this.boundCollision.SimpleBoxCollider.Offset -= new Vector2(offset.x * ConstValues.GameConst.GridSize, offset.y * ConstValues.GameConst.GridSize);
        this.transform.localPosition = this.WarpOutCtrl.Position;
        UpdateCollision();

        this.animator.speed = 1f;

        this.WarpInCtrl.Animator.Play("Close");

        // Cleared before SetState so the handle does not point at a finished coroutine.
        this.waitForWarpIn = null;
        SetState(Status.WarpOut);
    }

    /// <summary>
    /// Opens the exit portal, fades the character back in at 3 alpha per second, and marks
    /// isJustWarp so the exit portal does not warp the character straight back. It then falls if
    /// there is no floor. Otherwise it idles, with a 2-second wait when boxed in.
    /// </summary>
    protected virtual IEnumerator WaitForWarpOut()
    {
        this.WarpOutCtrl.Animator.enabled = true;
        this.WarpOutCtrl.Animator.Play("Open");
        yield return null;
        yield return new WaitForAnimation(this.WarpOutCtrl.Animator, 0);

        this.animator.Play((this.dir == Dir.Right) ? animationHash.Idle_Right : animationHash.Idle_Left);

        SpriteRenderer spriteRenderer = this.GetComponent<SpriteRenderer>();

        float alpha = 0f;
        while (true) {
            alpha += Time.deltaTime * 3f;
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
            
            if (alpha >= 1f) {
                break;
            }

            yield return null;
        }
        
        this.WarpOutCtrl.Animator.Play("Close");
        this.isJustWarp = true;

        this.waitForWarpOut = null;

        if (IsCheckFall()) {
            SetState(Status.Fall);
        }
        else {
            if (IsCheckClose()) {
                this.idolingTimeMax = 2f;
            }
            SetState(Status.Idle);
        }
    }

    /// <summary>
    /// Hook called by WaitForDead when the death clip finishes; empty here.
    /// </summary>
    protected virtual void CharacterDead()
    {
    }

    protected virtual void Crushed()
    {
        // Called when the crush sequence completes; plays the clip stored in seDead_.
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.seDead_);
    }

    /// <summary>
    /// Rewrites Y from the landing block's row within the piece and the piece's Y. With GridSize
    /// 72, block row 2 and piece Y 100, localY is 72 - 144 + 100 + 36 = 64. It is one cell lower
    /// while a climb or descent coroutine runs. Straight moves are skipped so their own steps
    /// stand.
    /// </summary>
    protected void BlockLanding()
    {
        if (this.landingBlockData != null && 
            this.status != Status.StraightClimb && this.status != Status.StraightDescent) {

            float localY = ConstValues.GameConst.GridSize - this.landingBlockData.LocalGridPosition.y * ConstValues.GameConst.GridSize + 
            SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.transform.localPosition.y + 36f;

            if (this.waitForClimb != null || this.waitForDescent != null) {
                localY -= ConstValues.GameConst.GridSize;
            }

            ExtendTransform.SetPositionY(this.transform, localY);
            UpdateCollision();
        }
    }

	/// <summary>
	/// Pushed when the piece moves sideways into the character or presses down on it. Input Right
	/// tests the character's left side with a zero-distance probe, meaning current overlap, and
	/// Down tests overhead. Warp states are never pushed.
	/// </summary>
	protected virtual bool IsCheckPush()
	{
        if (this.status == Status.WarpIn || this.status == Status.WarpOut) {
            return false;
        }

		bool isPush = false;
		PieceController pieceCtrl = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;

        // 操作ブロックが左右に入力されていて目の前に落下ブロックがある場合
		if ((pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right) || (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Left))
		{
            if (IsHitOperationBlock(pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right ? ConstValues.GameConst.MoveDir.Left : ConstValues.GameConst.MoveDir.Right, 0f, false, false))
			{
				isPush = true;
			}
		}
		else if (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Down)
		{
            if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 0f, false, false)) {
                isPush = true;
            }
		}

		return isPush;
	}

	/// <summary>
	/// Only applies while standing on an operation block that moves sideways while a fixed block
	/// already touches that side. EnterTransition then places the character one cell short of that
	/// fixed block.
	/// </summary>
	protected bool IsCheckLandingPush()
	{
        if (this.status == Status.WarpIn || this.status == Status.WarpOut) {
            return false;
        }

		bool isPush = false;
		PieceController pieceCtrl = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;

        // 操作ブロックが左右に入力されていて目の前に落下ブロックがある場合
		if ((pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right) || (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Left))
		{
			if (this.landingBlockData != null && IsHitFixedBlock(pieceCtrl.InputDir, 0f)) {
				isPush = true;
			}
		}

		return isPush;
	}

    /// <summary>
    /// Handles an overhead piece block that only clips the character's edge while it walks on a
    /// floor. With GridSize 72, hitLen is 16. A character 60 units right of the block has an
    /// overlap of 12, which is at most 16, so it is shifted 12 units further right, clear of the
    /// block, instead of being crushed.
    /// </summary>
    protected virtual bool IsCheckEdgeCrush()
    {
        if (this.status == Status.WarpIn || this.status == Status.WarpOut) {
            return false;
        }

        if (this.isLandingForciblyBlock) {
            return false;
        }

        bool isCrush = false;
        PieceController pieceCtrl = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;
        
        // 頭上に操作ブロックがある場合
		if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1f, false, false))
		{
            BlockData upBlock = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1f);

            bool isCancelCheck = false;
            // The check is cancelled if any other block of the piece touches a fixed block one
            // unit below it.
            for (int i = 0; i < pieceCtrl.BlockList.Count; i++) {
                if (upBlock != pieceCtrl.BlockList[i] && pieceCtrl.IsHitFixedBlockSimple(ConstValues.GameConst.MoveDir.Down, 1f, pieceCtrl.BlockList[i])) {
                    isCancelCheck = true;
                    break;
                }
            }

            if (!isCancelCheck) {

                // 床があるかを調べる
                if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f)) {

                    float len = Mathf.Abs(this.transform.localPosition.x - upBlock.GetPosition().x);
                    float overlap = ConstValues.GameConst.GridSize - len;

                    float hitLen = ConstValues.GameConst.GridSize / 4.5f;
                    if (overlap <= hitLen) {
                        float move = this.transform.localPosition.x - upBlock.GetPosition().x;
                        ExtendTransform.ChangePositionX(this.transform, (move > 0) ? overlap : -overlap);
                        isCrush = true;
                    }
                }
            }
		}

        return isCrush;
    }

	/// <summary>
	/// A crush from above requires a piece block overhead, no other piece block touching a fixed
	/// block below it, floor under the character, and a piece in state None. A crush from the side
	/// requires the piece moving into the character, that piece block not touching a fixed block in
	/// the input direction, no other piece block touching one, and a fixed block on the far side of
	/// the character.
	/// </summary>
	protected virtual bool IsCheckCrush()
	{
        if (this.status == Status.WarpIn || this.status == Status.WarpOut) {
            return false;
        }
        
		bool isCrush = false;
		PieceController pieceCtrl = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;

        // 頭上に操作ブロックがある場合
		if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1f, false, false))
		{
            BlockData upBlock = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1f);

            bool isCancelCheck = false;
            for (int i = 0; i < pieceCtrl.BlockList.Count; i++) {
                if (upBlock != pieceCtrl.BlockList[i] && pieceCtrl.IsHitFixedBlockSimple(ConstValues.GameConst.MoveDir.Down, 1f, pieceCtrl.BlockList[i])) {
                    isCancelCheck = true;
                    break;
                }
            }

            if (!isCancelCheck) {

                // 床があるかを調べる
                if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f)) {

                    if (pieceCtrl.State == PieceController.Status.None) {
                        isCrush = true;
                    }
                }
            }
		}

        if (!isCrush) {

            // 操作ブロックが左右に入力されていて目の前に操作ブロックがある場合
            if ((pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right) || (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Left))
            {
                ConstValues.GameConst.MoveDir checkMoveDir = pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right ? ConstValues.GameConst.MoveDir.Left : ConstValues.GameConst.MoveDir.Right;
                if (IsHitOperationBlock(checkMoveDir, 1f, false, false))
                {
                    BlockData checkBlock = GetHitOperationBlock(checkMoveDir, 1f);

                    bool isCancelCheck = false;
                    for (int i = 0; i < pieceCtrl.BlockList.Count; i++) {
                        if (checkBlock != pieceCtrl.BlockList[i] && pieceCtrl.IsHitFixedBlockSimple(pieceCtrl.InputDir, 1f, pieceCtrl.BlockList[i])) {
                            isCancelCheck = true;
                            break;
                        }
                    }

                    if (!isCancelCheck) {

                        // 落下中であればキャンセル
                        if (!pieceCtrl.IsHitFixedBlockSimple(pieceCtrl.InputDir, 1f, checkBlock)) {
                            // 床があるかを調べる
                            if (IsHitFixedBlock(pieceCtrl.InputDir, 1f)) {
                                isCrush = true;
                            }
                        }
            	    }
                }
            }
        }

		if (isCrush)
		{
            // When there is no piece input, a crush keeps the crushDir recorded earlier.
            if (pieceCtrl.InputDir != ConstValues.GameConst.MoveDir.None) {
			    this.crushDir = pieceCtrl.InputDir;
            }
		}
		else
		{
			this.crushDir = ConstValues.GameConst.MoveDir.None;
		}

		return isCrush;
	}
    
    /// <summary>
    /// Starts from "released" and holds the crush while either condition remains. One: a piece
    /// block overhead that no other piece block supports, with floor below. Two: a sideways crush
    /// where the piece block and the far-side fixed block are still in place and the first touch is
    /// in a phase other than Ended.
    /// </summary>
    protected bool IsCheckReleaseCrush()
    {
        bool isReleaseCrush = true;

		PieceController pieceCtrl = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;

        // 頭上に操作ブロックがある場合
		if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1f, false, false))
		{
            BlockData upBlock = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1f);

            bool isCancelCheck = false;
            for (int i = 0; i < pieceCtrl.BlockList.Count; i++) {
                if (upBlock != pieceCtrl.BlockList[i] && pieceCtrl.IsHitFixedBlockSimple(ConstValues.GameConst.MoveDir.Down, 1f, pieceCtrl.BlockList[i])) {
                    isCancelCheck = true;
                    break;
                }
            }

            if (!isCancelCheck) {
                if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f)) {
                    isReleaseCrush = false;
                }
            }
		}

        if ((crushDir == ConstValues.GameConst.MoveDir.Right) || (crushDir == ConstValues.GameConst.MoveDir.Left))
        {
            ConstValues.GameConst.MoveDir checkMoveDir = crushDir == ConstValues.GameConst.MoveDir.Right ? ConstValues.GameConst.MoveDir.Left : ConstValues.GameConst.MoveDir.Right;
            if (IsHitOperationBlock(checkMoveDir, 1f, false, false) && IsHitFixedBlock(crushDir, 1f))
            {
                bool isTouch = false;

                if (Input.touchCount > 0)
                {
                    isTouch = !(Input.GetTouch(0).phase == TouchPhase.Ended);
                }

                if (isTouch) {
                    isReleaseCrush = false;
                }
            }
        }

        return isReleaseCrush;
    }

	/// <summary>
	/// Falls only when neither a fixed block nor an operation block lies within one unit below. It
	/// never falls during a time stop.
	/// </summary>
	protected bool IsCheckFall()
	{
        if (IsCheckTimeStop()) {
            return false;
        }

		bool isFall = false;

        if (!IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f)) {
            // 落下ブロックであれば自身の下方向かをを調べる
            if (!IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f, false, false)) {
			    isFall = true;
            }
		}

		return isFall;
	}

    /// <summary>
    /// Returns true when the character should turn at the block ahead, and in that case snaps X to
    /// one cell before that block. A block ahead with another block overhead means a turn,
    /// re-checked at the whole-row Y when riding between rows. Otherwise the block ahead is a climb
    /// candidate. The character turns only if the cell above it is occupied, a fixed block sits on
    /// the piece block ahead, a piece block lies overhead one unit further on, or Y has reached
    /// 695.
    /// </summary>
    protected virtual bool IsCheckTurn()
    {
        if (IsCheckTimeStop()) {
            return false;
        }

        bool isTurn = false;

        float div = (this.transform.localPosition.y + 36f - 659f - ConstValues.GameConst.GridSize) / ConstValues.GameConst.GridSize * -1f;
        float dec = div - Mathf.Floor(div);

        BlockData hitFixed = GetHitFixedBlock(ConvertDirToMoveDir(), 1f);
        BlockData hitOpe = GetHitOperationBlock(ConvertDirToMoveDir(), 1f);

        if ((hitFixed != null) || (hitOpe != null)) {
            // 頭上に他のブロックがある場合は自身の向いている方向竹格子の前を調べる
            if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1f * ConstValues.GameConst.GridSize) || IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1f * ConstValues.GameConst.GridSize, false, false)) {

                // 着地操作ブロック上かつ壁があるかを判定する
                if (this.landingBlockData != null && IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1f * ConstValues.GameConst.GridSize)) {
                    // When the block ahead disappears at the whole-row Y, it was only hit because
                    // the character sits between rows, so it does not turn.
                    if (hitFixed != null && dec > 0) {

                        Vector2 pos = new Vector2();
                        pos.x = (504f + this.transform.localPosition.x) / ConstValues.GameConst.GridSize;
                        pos.y = (this.transform.localPosition.y - 659f - 36f) / ConstValues.GameConst.GridSize * -1f;
                        pos.y = Mathf.Floor(pos.y);

                        float curPosY = this.transform.localPosition.y;
                        ExtendTransform.SetPositionY(this.transform, pos.y * -ConstValues.GameConst.GridSize + 695f);
                        UpdateCollision();

                        hitFixed = GetHitFixedBlock(ConvertDirToMoveDir(), 1f);
                        if (hitFixed == null) {
                            ExtendTransform.SetPositionY(this.transform, curPosY);
                            UpdateCollision();
                            return false;
                        }

                        ExtendTransform.SetPositionY(this.transform, curPosY);
                        UpdateCollision();
                    }
                }

                isTurn = true;
            }
            else {
                // 着地操作ブロック上かつ壁があるかを判定する
                if (this.landingBlockData != null && hitFixed != null && dec > 0) {
                    Vector2 pos = new Vector2();
                    pos.x = (504f + this.transform.localPosition.x) / ConstValues.GameConst.GridSize;
                    pos.y = (this.transform.localPosition.y - 659f - 36f) / ConstValues.GameConst.GridSize * -1f;
                    pos.y = Mathf.Floor(pos.y);

                    float curPosY = this.transform.localPosition.y;
                    ExtendTransform.SetPositionY(this.transform, pos.y * -ConstValues.GameConst.GridSize + 695f);
                    UpdateCollision();

                    hitFixed = GetHitFixedBlock(ConvertDirToMoveDir(), 1f);
                    if (hitFixed != null) {
                        ExtendTransform.SetPositionY(this.transform, curPosY);
                        UpdateCollision();
                        return true;
                    }

                    ExtendTransform.SetPositionY(this.transform, curPosY);
                    UpdateCollision();
                }

            
                // 直進ブロック判定
                if (hitFixed != null) {
                    // This row index is one smaller than the character-row formula gives for the
                    // same Y, so the lookup is for the stage cell above the block ahead.
                    float hitColumn = (hitFixed.GetPosition().x + 576f) / ConstValues.GameConst.GridSize;
                    float hitRow = (hitFixed.GetPosition().y + 36f - 659f) / ConstValues.GameConst.GridSize * -1f;

                    BlockData blockData = SingletonMonoBehaviour<StageManager>.Instance.GetBlockData(new Vector2((int)hitColumn, (int)hitRow));
                    if (blockData != null) {
                        isTurn = true;
                    }
                    else {
                        // Nothing is stored there, so the block is raised one cell for a moment to
                        // test whether a piece block occupies that cell. The block is then lowered
                        // again, with its collision refreshed each time.
                        ExtendTransform.ChangePositionY(hitFixed.transform, ConstValues.GameConst.GridSize);
                        hitFixed.BoundCollision.UpdateCollision();

                        for (int j = 0; j < SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.BlockList.Count; j++) {
                            if (hitFixed.BoundCollision.IsHitCollision(SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.BlockList[j].BoundCollision, ConstValues.GameConst.MoveDir.Up, false)) {
                                isTurn = true;
                                break;
                            }
                        }

                        ExtendTransform.ChangePositionY(hitFixed.transform, -ConstValues.GameConst.GridSize);
                        hitFixed.BoundCollision.UpdateCollision();
                    }
                }

                // 落下ブロック直進判定
                if (hitOpe != null) {
                    // Raising the piece block by one unit and probing up to a cell checks whether
                    // a fixed block sits on top of it.
                    ExtendTransform.ChangePositionY(hitOpe.transform, 1f);
                    hitOpe.BoundCollision.UpdateCollision();
                    if (SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.IsHitFixedBlockSimple(ConstValues.GameConst.MoveDir.Up, 1f * ConstValues.GameConst.GridSize, hitOpe)) {
                        isTurn = true;
                    }
                    ExtendTransform.ChangePositionY(hitOpe.transform, -1f);
                    hitOpe.BoundCollision.UpdateCollision();

                    // 次も操作ブロックがないかを調べる
                    SimulateUpdateCollision(ConvertDirToMoveDir(), 1f);
                    if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1f * ConstValues.GameConst.GridSize, false, false)) {
                        isTurn = true;
                    }
                    SimulateUpdateCollision(ConvertDirToMoveDir(), -1f);
                }

                if (this.transform.localPosition.y >= 695f) {
                    isTurn = true;
                }
            }
        }

        if (isTurn) {
            // The character is placed one cell before the block it hit. Facing right with the
            // block at x 360 and GridSize 72, X becomes 288.
            float moveX = (this.dir == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;
            float blockX = 0f;
            if (hitFixed != null) {
                blockX = hitFixed.GetPosition().x;
            }
            else if (hitOpe != null) {
                blockX = hitOpe.GetPosition().x;
            }

            ExtendTransform.SetPositionX(this.transform, blockX + moveX);
            UpdateCollision();
        }

        return isTurn;
    }

	/// <summary>
	/// True when a fixed block or an operation block lies within one unit ahead. As a side effect
	/// it snaps X to one cell before that block, using the fixed block when both are hit.
	/// </summary>
	protected bool IsCheckClimb()
	{
        if (IsCheckTimeStop()) {
            return false;
        }
        
		bool isClimb = false;
		// 自身が向いている方向に固定ブロックがあるかチェック
		if (IsHitFixedBlock(ConvertDirToMoveDir(), 1f) || IsHitOperationBlock(ConvertDirToMoveDir(), 1f, false, false)) {

			BlockData hitFixed = GetHitFixedBlock(ConvertDirToMoveDir(), 1f);
            BlockData hitOpe = GetHitOperationBlock(ConvertDirToMoveDir(), 1f);

            float moveX = (dir == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;

            float blockX = 0f;
            if (hitFixed != null) {
                blockX = hitFixed.GetPosition().x;
            }
            else if (hitOpe != null) {
                blockX = hitOpe.GetPosition().x;
            }

            ExtendTransform.SetPositionX(this.transform, blockX + moveX);

            UpdateCollision();
            isClimb = true;
		}

		return isClimb;
	}

	/// <summary>
	/// True when nothing is ahead, but the cell one step forward has no floor below it. In that
	/// case X is set from the block currently below. Because the forward probe is undone
	/// afterwards, the final X is that block's own X: facing right with the block below at 288, X
	/// is set to 360 and the undo brings it back to 288.
	/// </summary>
	protected bool IsCheckDescent()
	{
        if (IsCheckTimeStop()) {
            return false;
        }
        
        bool isDescent = false;

		if (!IsHitFixedBlock(ConvertDirToMoveDir(), 1f))
        {
            if (!IsHitOperationBlock(ConvertDirToMoveDir(), 1f, false, false))
            {

			    // 自身が向いている方向の足場があるかチェック
			    BlockData hitFixed = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f);
                BlockData hitOpe = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f);
			    SimulateUpdateCollision(ConvertDirToMoveDir(), ConstValues.GameConst.GridSize);

                if (!IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f) && !IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f, false, false)) {
                    float moveX = (dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;

                    float blockX = 0f;
                    if (hitFixed != null) {
                        blockX = hitFixed.GetPosition().x;
                    }
                    else if (hitOpe != null) {
                        blockX = hitOpe.GetPosition().x;
                    }
                    ExtendTransform.SetPositionX(this.transform, blockX + moveX);

                    UpdateCollision();
                    isDescent = true;
                }
                SimulateUpdateCollision(ConvertDirToMoveDir(), -ConstValues.GameConst.GridSize);
            }
        }

		return isDescent;
	}

    /// <summary>
    /// Boxed in means blocks within 2 units on both sides, and either something overhead or
    /// something overhead one unit to each side. When boxed in, X is snapped to one cell before the
    /// block ahead, using a fixed block before an operation block.
    /// </summary>
    protected virtual bool IsCheckClose()
    {
        if (IsCheckTimeStop()) {
            return false;
        }
        
		bool isClose = false;
		if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Right, 2f) || IsHitOperationBlock(ConstValues.GameConst.MoveDir.Right, 2f, false, false)) {
			if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Left, 2f) || IsHitOperationBlock(ConstValues.GameConst.MoveDir.Left, 2f, false, false)) {

                // どちらも飛び込める場合はストップ
                if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1f) || IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1 * ConstValues.GameConst.GridSize, false, false)) {
                    isClose = true;
                }
                else {

                    bool isRightError = false, isLeftError = false;

                    SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Right, 1f);
                    if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1 * ConstValues.GameConst.GridSize) || IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1 * ConstValues.GameConst.GridSize, false, false)) {
                        isRightError = true;
                    }
                    SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Right, -1f);

                    SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Left, 1f);
                    if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1 * ConstValues.GameConst.GridSize) || IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1 * ConstValues.GameConst.GridSize, false, false)) {
                        isLeftError = true;
                    }
                    SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Left, -1f);

                    if (isRightError && isLeftError) {
                        isClose = true;
                    }
                }

                if (isClose) {
                    float move = (dir == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;

                    BlockData hitFixed = GetHitFixedBlock(ConvertDirToMoveDir(), 2f);
                    if (hitFixed != null) {
                        ExtendTransform.SetPositionX(this.transform, hitFixed.GetPosition().x + move);
                    }
                    else {
                        BlockData hitOpe = GetHitOperationBlock(ConvertDirToMoveDir(), 2f);
                        if (hitOpe != null) {
                            ExtendTransform.SetPositionX(this.transform, hitOpe.GetPosition().x + move);
                        }
                    }
                    UpdateCollision();
                }
            }
        }
        return isClose;
    }

    /// <summary>
    /// A damage block kills only when it faces the character: below facing Up, above facing Down,
    /// right facing Left, left facing Right. Checks run in the order down, up, right, left, and the
    /// animation plays on the last damage block found in that order.
    /// </summary>
    protected virtual bool IsCheckDamageBlock()
    {
        if (!StageManager.IsExistDamageBlock) {
            return false;
        }

        if (this.status == Status.Dead || this.status == Status.WarpIn || this.status == Status.WarpOut) {
            return false;
        }

        bool isHit = false;

        BlockData damageData = null;
        if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f)) {
            BlockData blockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f);
            if (blockData.ObjectType == StageManager.ObjectType.DamageBlock) {
                damageData = blockData;
                if (blockData.Direction == BlockData.Dir.Up) {
                    isHit = true;
                }
            }
        }

        if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1f)) {
            BlockData blockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Up, 1f);
            if (blockData.ObjectType == StageManager.ObjectType.DamageBlock) {
                damageData = blockData;
                if (blockData.Direction == BlockData.Dir.Down) {
                    isHit = true;
                }
            }
        }

        if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Right, 1f)) {
            BlockData blockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Right, 1f);
            if (blockData.ObjectType == StageManager.ObjectType.DamageBlock) {
                damageData = blockData;
                if (blockData.Direction == BlockData.Dir.Left) {
                    isHit = true;
                }
            }
        }

        if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Left, 1f)) {
            BlockData blockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Left, 1f);
            if (blockData.ObjectType == StageManager.ObjectType.DamageBlock) {
                damageData = blockData;
                if (blockData.Direction == BlockData.Dir.Right) {
                    isHit = true;
                }
            }
        }

        if (isHit && this.State != Status.Dead) {
            damageData.GetComponent<DamageBlockController>().PlayAnimation();
        }

        return isHit;
    }

    protected bool IsCheckDeepFall()
    {
        // MoveDir.None tests plain overlap with the deep-fall area.
        if (this.boundCollision.IsHitCollision(this.deepFallBoundCollision, ConstValues.GameConst.MoveDir.None)) {
            return true;
        }

        return false;
    }

	/// <summary>
	/// True only while a conveyor ride is in progress.
	/// </summary>
	protected bool IsCheckLanding()
	{
		if (this.isLandingForciblyBlock) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Carries a latched character along the conveyor while it is in Idle, Walk, Run, ActiveSkill,
	/// or Crush from above. It moves one cell per walkSpeed/1.5 seconds unless something blocks the
	/// way ahead. The ride ends once X is a cell from totalForcibly in either direction, and a wall
	/// ahead snaps the character one cell short of the wall.
	/// </summary>
	protected void ForciblyMove()
	{
        // タスク焼鳥くんのタイムストップ中の強制移動ブロック処理はしない
        if (isDisableTimeStop && SingletonMonoBehaviour<StageObjectManager>.Instance.IsTimeStop) {
            return;
        }
        
        if (IsCheckTimeStop()) {
            return;
        }
        
        if (isLandingForciblyBlock && forciblyBlockData.BlockData != null) {
            // 強制移動ブロック判定
            if (this.status == Status.Idle || this.status == Status.Walk || this.status == Status.Run ||
                (this.status == Status.Crush && this.crushDir == ConstValues.GameConst.MoveDir.Down) ||
                status == Status.ActiveSkill) {
                ConstValues.GameConst.MoveDir checkDir = (forciblyBlockData.Direction == BlockData.Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left;
                if (!IsHitFixedBlock(checkDir, 1f) && !IsHitOperationBlock(checkDir, 1f, false, false)) {
                    // Conveyor speed is walk speed divided by 1.5: with walkSpeed 1.5, movePerFrame is
                    // 72/1/60 = 1.2 units per frame, or 72 per second.
                    float timeCorrection = this.walkSpeed / 1.5f;
                    
                    float movePerFrame = ConstValues.GameConst.GridSize / timeCorrection / 60f;   // 1マス動くためのフレーム数
                    float move = movePerFrame * Time.deltaTime * 60f;

                    float moveX = (forciblyBlockData.Direction == BlockData.Dir.Right) ? move : -move;

                    ExtendTransform.ChangePositionX(this.transform, moveX);
                    UpdateCollision();
                }

                // Reaching one cell in the conveyor's direction ends the ride normally. Ending up
                // one cell the other way also ends it, with isTurn snapping to that cell instead.
                bool isArrive = false;
                bool isTurn = false;
                
                if (forciblyBlockData.Direction == BlockData.Dir.Right) {
                    if (this.transform.localPosition.x >= totalForcibly + ConstValues.GameConst.GridSize) {
                        isArrive = true;
                    }
                    else if (this.transform.localPosition.x <= totalForcibly - ConstValues.GameConst.GridSize) {
                        isArrive = true;
                        isTurn = true;
                    }
                }
                else if (forciblyBlockData.Direction == BlockData.Dir.Left) {
                    if (this.transform.localPosition.x <= totalForcibly - ConstValues.GameConst.GridSize) {
                        isArrive = true;
                    }
                    else if (this.transform.localPosition.x >= totalForcibly + ConstValues.GameConst.GridSize) {
                        isArrive = true;
                        isTurn = true;
                    }
                }

                if (isArrive) {
                    float offsetMove = (forciblyBlockData.Direction == BlockData.Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
                    offsetMove *= isTurn ? -1f : 1f;

                    // Starting from 288 with GridSize 72 on a right-moving conveyor, X snaps to
                    // 360, or to 216 when isTurn is set.
                    ExtendTransform.SetPositionX(this.transform, totalForcibly + offsetMove);
                    UpdateCollision();

                    // 着地対応
                    if (GetHitForciblyBlock(ConstValues.GameConst.MoveDir.Down, 1f) == null) {
                        forciblyBlockData.BlockData = null;
                    }

                    prevForciblyBlockData.BlockData = null;
                    totalForcibly = 0f;
                    isLandingForciblyBlock = false;
                }

                // 強制停止判定
                if (IsHitFixedBlock(checkDir, 1f) || IsHitOperationBlock(checkDir, 1f, false, false)) {
                    BlockData hitFixed = GetHitFixedBlock(checkDir, 1f);
                    BlockData hitOpe = GetHitOperationBlock(checkDir, 1f);

                    float offsetMove = (forciblyBlockData.Direction == BlockData.Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;
                    if (hitFixed != null) {
                        ExtendTransform.SetPositionX(this.transform, hitFixed.GetPosition().x + offsetMove);
                    }
                    else if (hitOpe != null) {
                        ExtendTransform.SetPositionX(this.transform, hitOpe.GetPosition().x + offsetMove);
                    }
                }

                UpdateCollision();
                return;
            }
        }
    }

    /// <summary>
    /// Latches onto a conveyor. It probes for a conveyor 71 units behind, one directly below, and
    /// the fixed block below, at the current X when facing right or one unit short of a cell to the
    /// right when facing left. A conveyor behind that is neither the current nor the previous block
    /// starts the logic. With no conveyor below, a conveyor behind that points the way the
    /// character faces drops the current latch. Otherwise, unless the floor is a non-conveyor
    /// block, the floor becomes the ride.
    /// </summary>
    protected virtual void IsCheckLandingForciblyBlock(bool isFixedPosition = true)
    {
        if (!StageManager.IsExistForciblyBlock) {
            return;
        }

        // タスク焼鳥くんのタイムストップ中の強制移動ブロック処理はしない
        if (isDisableTimeStop && SingletonMonoBehaviour<StageObjectManager>.Instance.IsTimeStop) {
            return;
        }

        if (this.isLandingForciblyBlock) {
            return;
        }

        // 添付判定
        ConstValues.GameConst.MoveDir backDir = (this.dir == Dir.Right) ? ConstValues.GameConst.MoveDir.Left : ConstValues.GameConst.MoveDir.Right;
        SimulateUpdateCollision(backDir, 71f);
        BlockData behindForciblyBlock = GetHitForciblyBlock(ConstValues.GameConst.MoveDir.Down, 1f);
        SimulateUpdateCollision(backDir, -71f);
        BlockData underForciblyBlock = GetHitForciblyBlock(ConstValues.GameConst.MoveDir.Down, 1f);

        BlockData hitFixed1 = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f);
        // 左向きの場合は反対側の判定も行う
        if (this.dir == Dir.Left) {
            SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Right, (ConstValues.GameConst.GridSize - 1f));
        }
        BlockData hitFixed2 = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f);
        if (this.dir == Dir.Left) {
            SimulateUpdateCollision(ConstValues.GameConst.MoveDir.Right, -(ConstValues.GameConst.GridSize - 1f));
        }

        // 着地対応処理
        if (behindForciblyBlock != null && this.forciblyBlockData.BlockData != behindForciblyBlock && this.prevForciblyBlockData.BlockData != behindForciblyBlock) {
            if (underForciblyBlock == null) {
                // 相殺対応
                if (this.forciblyBlockData.BlockData != null) {
                    if ((this.dir == Dir.Right && behindForciblyBlock.Direction == BlockData.Dir.Right) ||
                        (this.dir == Dir.Left && behindForciblyBlock.Direction == BlockData.Dir.Left)) {
                        prevForciblyBlockData.BlockData = null;
                        this.forciblyBlockData.BlockData = null;
                    }
                }
            }
            else {
                bool isBlocked = false;
                if (this.dir == Dir.Right) {
                    isBlocked = (hitFixed1 != null) && (hitFixed1.ObjectType != StageManager.ObjectType.ForciblyBlock);
                }
                else {
                    isBlocked = (hitFixed2 != null) && (hitFixed2.ObjectType != StageManager.ObjectType.ForciblyBlock);
                }

                if (!isBlocked) {
                    if (this.forciblyBlockData.BlockData != null) {
                        // The replaced conveyor is remembered as the previous block so the next
                        // check does not latch back onto it.
                        prevForciblyBlockData.BlockData = this.forciblyBlockData.BlockData;
                        prevForciblyBlockData.Direction = this.forciblyBlockData.Direction;
                    }

                    BlockData landingForciblyBlock = (this.dir == Dir.Right) ? hitFixed1 : hitFixed2;
                    this.forciblyBlockData.BlockData = landingForciblyBlock;
                    forciblyBlockData.Direction = landingForciblyBlock.Direction;
                    // Callers can pass false to keep X and only record the ride, with
                    // totalForcibly taken from the current X.
                    if (isFixedPosition) {
                        ExtendTransform.SetPositionX(this.transform, landingForciblyBlock.GetPosition().x);
                    }
                    UpdateCollision();

                    totalForcibly = this.transform.localPosition.x;
                    isLandingForciblyBlock = true;
                }
            }
        }
    }

    /// <summary>
    /// Not possible while warping, climbing, descending or dead. Portals are paired 0↔1 and 2↔3, so
    /// the controller array needs at least four entries. Entry needs the exit portal to be free of
    /// blocks. Just after a warp, the portal under the character is ignored until it is left.
    /// </summary>
    protected virtual bool IsHitWarp()
    {
        if (this.status == Status.WarpIn || this.status == Status.WarpOut || this.status == Status.Climb || 
            this.status == Status.StraightClimb || this.status == Status.Descent || this.status == Status.StraightDescent || 
            this.status == Status.Dead) {
            return false;
        }

        bool isHit = false;
        int warpInIndex = 0;
        int warpOutIndex = 0;

        WarpController[] warpCtrl = SingletonMonoBehaviour<StageManager>.Instance.warpController;
        for (int i = 0; i < 4; i++)
        {
            if (warpCtrl[i] != null)
            {
                if (this.BoundCollision.IsHitCollision(warpCtrl[i].BoundCollision, ConstValues.GameConst.MoveDir.None)) {

                    warpInIndex = i;
                    // i=0 gives 1, i=1 gives 0, i=2 gives 3 and i=3 gives 2.
                    warpOutIndex = ((i <= 1) ? 0 : 2) + ((i % 2 == 0) ? 1 : 0);

                    if (!warpCtrl[warpOutIndex].IsHitFixedBlock() && !warpCtrl[warpOutIndex].IsHitOperationBlock()) {
                        isHit = true;
                    }
                    else if (isJustWarp) {
                        isHit = true;
                    }
                    break;
                }
            }
        }

        if (isHit) {
            if (isJustWarp) {
                isHit = false;
            }
            else {
                // Snaps to the entrance portal and stores both controllers for WaitForWarpIn and
                // WaitForWarpOut.
                this.transform.localPosition = warpCtrl[warpInIndex].Position;
                UpdateCollision();

                this.WarpInCtrl = warpCtrl[warpInIndex];
                this.WarpOutCtrl = warpCtrl[warpOutIndex];
            }
        }
        else if (isJustWarp) {
            isJustWarp = false;
        }

        return isHit;
    }



    /// <summary>
    /// 方向転換
    /// </summary>
    public void Turn(bool isSetTarget = true)
    {
		// moveDir is flipped from its own value, so anything other than Right becomes Right. With
		// isSetTarget false, targetX keeps pointing at the old cell.
		this.dir = (this.dir == Dir.Right) ? Dir.Left : Dir.Right;
		this.moveDir = (this.moveDir == ConstValues.GameConst.MoveDir.Right) ? ConstValues.GameConst.MoveDir.Left : ConstValues.GameConst.MoveDir.Right;
        PlayAnimation();

        if (isSetTarget) {
            SetTarget();
        }
    }

    /// <summary>
    /// Must follow every change to the transform or collider offset, or the probes test a stale
    /// box.
    /// </summary>
    protected void UpdateCollision()
    {
        this.boundCollision.UpdateCollision();
    }

    /// <summary>
    /// ステートを変更する
    /// </summary>
    /// <param name="state">ステート状態</param>
    public virtual void SetState(Status state)
    {
        // Re-entering the current state does nothing, so its coroutine is not restarted and its
        // timers are not reset. ExitTransition sees the old status and EnterTransition sees the
        // new one.
        if (this.status == state) {
            return;
        }
        
        ExitTransition();
        this.status = state;
        EnterTransition();
        PlayAnimation();
    }

    /// <summary>
    /// Exit処理
    /// </summary>
    protected virtual void ExitTransition()
    {
        switch(this.status)
        {
            case Status.Idle:
                this.idolingTime = 0f;
                break;
            case Status.Run:
                this.runningTime = 0f;
                break;
            case Status.Climb:
                // Stopping the coroutine first keeps it from calling SetState(Idle) after this
                // exit.
                if (this.waitForClimb != null) {
                    StopCoroutine(this.waitForClimb);
                    this.waitForClimb = null;
                }

                float moveX = (this.dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
                ExtendTransform.ChangePositionX(this.transform, moveX);
	            ExtendTransform.ChangePositionY(this.transform, ConstValues.GameConst.GridSize);
                // With isSwitchCollision set, the transform ends one cell forward and up and the
                // offset returns to its value before the climb. Without it, the two moves cancel
                // and the transform stays where it was.
                if (this.isSwitchCollision) {
                    this.boundCollision.SimpleBoxCollider.Offset -= new Vector2((this.dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, ConstValues.GameConst.GridSize);
                    isSwitchCollision = false;
                }
                else {
	                ExtendTransform.ChangePositionX(this.transform, -moveX);
	                ExtendTransform.ChangePositionY(this.transform, -ConstValues.GameConst.GridSize);
                }

                // isCancel is only set after the switch, so this returns the transform to the
                // starting cell. When standing on an operation block, it first shifts 24 units
                // opposite to the piece's input direction.
                if (isCancel) {
                    if (this.landingBlockData != null) {
                        float pieceStepX = (SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.InputDir == ConstValues.GameConst.MoveDir.Right) ? -24f : 24f;
                        ExtendTransform.ChangePositionX(this.transform, pieceStepX);
                    }

                    this.landingBlockData = null;
	                ExtendTransform.ChangePositionX(this.transform, -moveX);
	                ExtendTransform.ChangePositionY(this.transform, -ConstValues.GameConst.GridSize);
                    isCancel = false;
                }

                UpdateCollision();
                break;
            case Status.Descent:
                if (this.waitForDescent != null) {
                    StopCoroutine(this.waitForDescent);
                    this.waitForDescent = null;
                }

				// WaitForDescent has already moved the transform to the destination. Whichever
				// branch runs, the transform ends at the destination and the offset ends at its
				// value before the descent. isCancel then moves the transform back up to the
				// starting cell.
				float descentMoveX = (this.dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
				ExtendTransform.ChangePositionX(this.transform, -descentMoveX);
				ExtendTransform.ChangePositionY(this.transform, ConstValues.GameConst.GridSize);
				this.boundCollision.SimpleBoxCollider.Offset += new Vector2((this.dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, -ConstValues.GameConst.GridSize);
                if (this.isSwitchCollision) {
                    ExtendTransform.ChangePositionX(this.transform, descentMoveX);
                    ExtendTransform.ChangePositionY(this.transform, -ConstValues.GameConst.GridSize);
                    this.boundCollision.SimpleBoxCollider.Offset -= new Vector2((this.dir == Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize, -ConstValues.GameConst.GridSize);
                    isSwitchCollision = false;
                }
                else {
		            ExtendTransform.ChangePositionX(this.transform, descentMoveX);
		            ExtendTransform.ChangePositionY(this.transform, -ConstValues.GameConst.GridSize);
                }

                if (isCancel) {
                    ExtendTransform.ChangePositionX(this.transform, -descentMoveX);
                    ExtendTransform.ChangePositionY(this.transform, ConstValues.GameConst.GridSize);
                    isCancel = false;
                }

                UpdateCollision();
                break;
            case Status.StraightClimb:
                // Idle waits 1 second after a straight climb, since entering Idle does not
                // override this value.
                this.idolingTimeMax = 1f;
                break;
            case Status.Pushed:
                operationBlockInputDir = ConstValues.GameConst.MoveDir.None;
                break;
            case Status.Crush:
                // Entering Crush sets speed 1 during a time stop so the crush can play; leaving
                // sets the freeze back.
                if (IsCheckTimeStop()) {
                    this.animator.speed = 0f;
                }

                if (this.waitForCrush != null) {
                    StopCoroutine(this.waitForCrush);
                    this.waitForCrush = null;
                }
                break;
        }
    }

    /// <summary>
    /// Enter処理
    /// </summary>
    protected virtual void EnterTransition()
    {
        // Any state but Idle sets a 0.2-second wait. The next Idle uses it unless a later step
        // changes it.
        if (this.status != Status.Idle) {
            this.idolingTimeMax = 0.2f;
        }
        
        // A conveyor ride survives only into Crush, Idle, Run and ActiveSkill, or into any state
        // while crushDir is Down. Entering any other state, including Walk, clears a ride in
        // progress completely, or else just drops the current block.
        if (this.status != Status.Crush && this.crushDir != ConstValues.GameConst.MoveDir.Down && this.status != Status.Idle && this.status != Status.Run && this.status != Status.ActiveSkill) {
            if (this.isLandingForciblyBlock) {
                prevForciblyBlockData.BlockData = null;
                forciblyBlockData.BlockData = null;
                totalForcibly = 0f;
                isLandingForciblyBlock = false;
            }
            else {
                forciblyBlockData.BlockData = null;
            }
        }

        switch(this.status)
        {
            case Status.Walk:
            case Status.Run:
                SetTarget();
                totalMovePosition.x = 0f;
                break;
            case Status.Climb:
            	this.waitForClimb = StartCoroutine(WaitForClimb());
                break;
            case Status.Descent:
                this.waitForDescent = StartCoroutine(WaitForDescent());
                break;
            case Status.Fall:
                this.landingBlockData = null;
                break;
            case Status.Pushed:
                // hitOpe is whatever piece block currently overlaps from above, taken with a
                // zero-distance probe. Sideways input puts the character one cell beyond that
                // block in the input direction: with the block at 288, input Right and GridSize
                // 72, X becomes 360. Down or None places it one cell below the block.
                BlockData hitOpe = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 0f);

                var pieceCtrl = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;
                if ((pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right) || (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Left))
                {
                    float move = (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
					float shiftX = hitOpe.GetPosition().x + move - this.transform.localPosition.x;
					ExtendTransform.ChangePositionX(this.transform, shiftX);
                }
                else if ((pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Down) || (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.None)) {
                    float shiftY = hitOpe.GetPosition().y - ConstValues.GameConst.GridSize - this.transform.localPosition.y;
					ExtendTransform.ChangePositionY(this.transform, shiftY);
                }

                operationBlockInputDir = pieceCtrl.InputDir;
                pushingTime = 0f;

                UpdateCollision();
                break;
            case Status.LandingPushed:
                // Places the character one cell short of the fixed block on the side the piece is
                // moving toward. With the wall at 360 and input Right, X becomes 288.
                BlockData hitFixed = GetHitFixedBlock(SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.InputDir, 0f);

                var pieceController = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;
                float offsetX = (pieceController.InputDir == ConstValues.GameConst.MoveDir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;
				float shiftBackX = hitFixed.GetPosition().x + offsetX - this.transform.localPosition.x;
				ExtendTransform.ChangePositionX(this.transform, shiftBackX);

                landingPushTime = 0f;

                UpdateCollision();
                break;
            case Status.Crush:
                if (IsCheckTimeStop()) {
                    this.animator.speed = 1f;
                }
                // The handle is stored so that ExitTransition can stop the crush sequence if the
                // crush is released early.
                this.waitForCrush = StartCoroutine(WaitForCrush());
                break;
            case Status.Dead:
                StartCoroutine(WaitForDead());
                break;
            case Status.WarpIn:
                this.landingBlockData = null;
                this.waitForWarpIn = StartCoroutine(WaitForWarpIn());
                break;
            case Status.WarpOut:
                this.landingBlockData = null;
                this.waitForWarpOut = StartCoroutine(WaitForWarpOut());
                break;
        }
    }

    protected virtual void PlayAnimation()
    {
        // Idle, the straight moves and both push states restart their clip from time 0. WarpIn,
        // WarpOut, Damage and None play no clip here.
        switch( this.status )
        {
            case Status.Idle:
            case Status.StraightClimb:
            case Status.StraightDescent:
                this.animator.Play((this.dir == Dir.Right) ? animationHash.Idle_Right : animationHash.Idle_Left, 0, 0f);
                break;
            case Status.Walk:
               this.animator.Play((this.dir == Dir.Right) ? animationHash.Walk_Right : animationHash.Walk_Left);
                break;
            case Status.Run:
                this.animator.Play((this.dir == Dir.Right) ? animationHash.Run_Right : animationHash.Run_Left);
                break;
            case Status.Climb:
                this.animator.Play((this.dir == Dir.Right) ? animationHash.Climb_Right : animationHash.Climb_Left);
                break;
            case Status.Descent:
                this.animator.Play((this.dir == Dir.Right) ? animationHash.Descent1_Right : animationHash.Descent1_Left);
                break;
            case Status.Fall:
                this.animator.Play((this.dir == Dir.Right) ? animationHash.Fall_Right : animationHash.Fall_Left);
                break;
            case Status.Pushed:
            case Status.LandingPushed:
                this.animator.Play((this.dir == Dir.Right) ? animationHash.Pushed_Right : animationHash.Pushed_Left, 0, 0f);
                break;
            case Status.Crush:
                this.animator.Play((this.dir == Dir.Right) ? animationHash.Crush1_Right : animationHash.Crush1_Left);
                break;
            case Status.GameClear:
                this.animator.Play(animationHash.GameClear);
                break;
            case Status.Dead:
                this.animator.Play((this.dir == Dir.Right) ? animationHash.Dead_Right : animationHash.Dead_Left);
                break;
            case Status.ActiveSkill:
                this.animator.Play((this.dir == Dir.Right) ? animationHash.ActiveSkill_Right : animationHash.ActiveSkill_Left);
                break;
            case Status.GameStart:
                this.animator.Play((this.dir == Dir.Right) ? animationHash.GameStart_Right : animationHash.GameStart_Left);
                break;
        }
    }

    protected float targetX = 0f;

    /// <summary>
    /// The current cell index is found by truncating X/GridSize toward zero, then moving one cell
    /// in the facing direction. With GridSize 72 and x 100, beginX is 1, giving a target of 144
    /// facing right or 0 facing left. With x -100, beginX is -1, giving a target of 0 facing right.
    /// </summary>
    public void SetTarget()
    {
        int beginX = (int)(this.transform.localPosition.x / ConstValues.GameConst.GridSize);

        int addX = 0;
        if (this.dir == Dir.Right) {
            addX = 1;
        }
        else if (this.dir == Dir.Left) {
            addX = -1;
        }

        this.targetX = (beginX + addX) * ConstValues.GameConst.GridSize;
    }



	/// <summary>
	/// Called after the piece moves. While pushed, a sideways move that is free for both the
	/// character and the piece resets both push timers, so the push lasts. A piece input that
	/// differs from the one recorded when the push started ends the push.
	/// </summary>
	public virtual void MovedOperationBlock()
	{
		if ((this.status == Status.Pushed) || (this.status == Status.LandingPushed)) {
			var pieceCtrl = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;
	        if ((pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right) || (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Left))
	        {
                ConstValues.GameConst.MoveDir checkDir = pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left;
	            if (!IsHitFixedBlock(checkDir, 1f) && !pieceCtrl.IsHitFixedBlock(pieceCtrl.InputDir, 1f)) {
                    pushingTime = 0f;
                    landingPushTime = 0f;
                }
	        }

            if (pieceCtrl.InputDir != operationBlockInputDir) {
                if (IsCheckFall()) {
                    SetState(Status.Fall);
                }
                else {
                    SetState(Status.Idle);
                }
            }
		}
    }

    /// <summary>
    /// Carries the character 24 units with the piece when it stands on it or is being pushed. Down
    /// input only moves it down. LandingPushed is excluded so the character holds the position
    /// EnterTransition gave it.
    /// </summary>
    public void MovingOperationBlock()
    {
        if (this.status == Status.LandingPushed) {
            return;
        }

		if ((this.landingBlockData != null) || (this.status == Status.Pushed)) {
			var pieceCtrl = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;
			// 移動時の処理
	        if ((pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right) || (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Left))
	        {
				float move = (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Right) ? 24f : -24f;
				ExtendTransform.ChangePositionX(this.transform, move);
	        }
			else if (pieceCtrl.InputDir == ConstValues.GameConst.MoveDir.Down) {
				float move = -24f;
				ExtendTransform.ChangePositionY(this.transform, move);
			}

            UpdateCollision();
		}
    }

    public virtual void FixedPosition()
    {
        // A downward push places the character exactly one cell below the overhead piece block.
        if (this.status == Status.Pushed && this.operationBlockInputDir == ConstValues.GameConst.MoveDir.Down) {
            BlockData hitBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1f);
            ExtendTransform.SetPositionY(this.transform, hitBlockData.GetPosition().y - ConstValues.GameConst.GridSize);
        }
    }

	/// <summary>
	/// Once the piece is fixed, the character no longer rides it. A push or crush ends and the
	/// character goes to Idle.
	/// </summary>
	public virtual void FixedOperationBlock()
	{
        this.landingBlockData = null;

		if ((this.status == Status.Pushed) || (this.status == Status.Crush)) {
			SetState(CharacterBaseController.Status.Idle);
		}
    }

    protected virtual float ConvertMoveDirectionToMovePosition()
    {
        return this.dir == Dir.Right ? 1f : -1f;
    }

    protected ConstValues.GameConst.MoveDir ConvertDirToMoveDir()
    {
        return (dir == Dir.Right) ? ConstValues.GameConst.MoveDir.Right : ConstValues.GameConst.MoveDir.Left;
    }

    /// <summary>
    /// Moves the real transform, so every call needs a matching call with the opposite sign. A
    /// negative move reverses the direction. MoveDir.None moves nothing but still refreshes the
    /// collision.
    /// </summary>
    protected void SimulateUpdateCollision(ConstValues.GameConst.MoveDir checkDir, float move)
    {
        if (checkDir == ConstValues.GameConst.MoveDir.Right || checkDir == ConstValues.GameConst.MoveDir.Left) {
            ExtendTransform.ChangePositionX(this.transform, (checkDir == ConstValues.GameConst.MoveDir.Right) ? move : -move);
        }
        else if (checkDir == ConstValues.GameConst.MoveDir.Up || checkDir == ConstValues.GameConst.MoveDir.Down) {
            ExtendTransform.ChangePositionY(this.transform, (checkDir == ConstValues.GameConst.MoveDir.Up) ? move : -move);
        }

        UpdateCollision();
    }

    /// <summary>
    /// Filled on the first GetHitForciblyBlock call with every non-null placed stage block, not
    /// only conveyors, and never cleared in this class.
    /// </summary>
    private List<BlockData> forciblyBlockDataCacheList = new List<BlockData>();

    /// <summary>
    /// Block types that count as solid for the fixed-block probes; conveyors and damage blocks are
    /// included.
    /// </summary>
    public static bool IsCheckCollisionBlock(BlockData data)
    {
        if (data.ObjectType == StageManager.ObjectType.FixBlock || 
            data.ObjectType == StageManager.ObjectType.BreakBlock ||
            data.ObjectType == StageManager.ObjectType.DamageBlock ||
            data.ObjectType == StageManager.ObjectType.ForciblyBlock ||
            data.ObjectType == StageManager.ObjectType.TransparencyBlock ||
            data.ObjectType == StageManager.ObjectType.EnemyBlock) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shifts by move, reports whether any solid stage block overlaps in checkDir, and shifts back.
    /// A move of 0 tests current overlap.
    /// </summary>
    public bool IsHitFixedBlock(ConstValues.GameConst.MoveDir checkDir, float move = 1f)
    {
        bool isHit = false;

        SimulateUpdateCollision(checkDir, move);
        for (int j = 0, i = StageManager.BlockDataCacheList.Count; j < i; j++) {
            BlockData checkBlockData = StageManager.BlockDataCacheList[j];
            if (IsCheckCollisionBlock(checkBlockData)) {
                if (this.boundCollision.IsHitCollision(checkBlockData.BoundCollision, checkDir)) {
                    isHit = true;
                    break;
                }

                if (isHit) {
                    break;
                }
            }
        }
        SimulateUpdateCollision(checkDir, -move);

        return isHit;
    }

    /// <summary>
    /// Same probe as IsHitFixedBlock, but returns the first block hit in cache order, or null.
    /// </summary>
    protected BlockData GetHitFixedBlock(ConstValues.GameConst.MoveDir checkDir, float move = 1f)
    {
        BlockData hitBlock = null;
        bool isHit = false;

        SimulateUpdateCollision(checkDir, move);
        for (int j = 0, i = StageManager.BlockDataCacheList.Count; j < i; j++) {
            BlockData checkBlockData = StageManager.BlockDataCacheList[j];
            if (IsCheckCollisionBlock(checkBlockData)) {
                if (this.boundCollision.IsHitCollision(checkBlockData.BoundCollision, checkDir)) {
                    hitBlock = checkBlockData;
                    isHit = true;
                    break;
                }

                if (isHit) {
                    break;
                }
            }
        }
        SimulateUpdateCollision(checkDir, -move);

        return hitBlock;
    }

    /// <summary>
    /// On the first call it scans the 17×22 placement grid, caches every placed block, and returns
    /// the last conveyor hit in scan order. Later calls scan the cache and return the first hit.
    /// The current ride's block is always skipped.
    /// </summary>
    protected BlockData GetHitForciblyBlock(ConstValues.GameConst.MoveDir checkDir, float move = 1f)
    {
        BlockData hitBlock = null;

        SimulateUpdateCollision(checkDir, move);

        if (forciblyBlockDataCacheList.Count == 0) {
            for (int i = 0; i < 17; i++) {
                for (int j = 0; j < 22; j++) {
                    BlockData checkBlockData = StageManager.PlacementBlockData[i, j];
                    if (checkBlockData != null) {
                        if (checkBlockData.ObjectType == StageManager.ObjectType.ForciblyBlock) {
                            if (forciblyBlockData.BlockData != checkBlockData && this.boundCollision.IsHitCollision(checkBlockData.BoundCollision, checkDir)) {
                                hitBlock = checkBlockData;
                            }
                        }

                        forciblyBlockDataCacheList.Add(checkBlockData);
                    }
                }
            }
        }
        else {
            for (int j = 0, i = forciblyBlockDataCacheList.Count; j < i; j++) {
                BlockData checkBlockData = forciblyBlockDataCacheList[j];

                if (checkBlockData.ObjectType == StageManager.ObjectType.ForciblyBlock) {
                    if (forciblyBlockData.BlockData != checkBlockData && this.boundCollision.IsHitCollision(checkBlockData.BoundCollision, checkDir)) {
                        hitBlock = checkBlockData;
                        break;
                    }
                }
            }
        }
        SimulateUpdateCollision(checkDir, -move);

        return hitBlock;
    }

    /// <summary>
    /// isSimulate true means the caller has already shifted the character, so no shift is made
    /// here. isProtruding tests against each block's ProtrudingBoundCollision instead.
    /// </summary>
    protected bool IsHitOperationBlock(ConstValues.GameConst.MoveDir checkDir, float move, bool isSimulate = false, bool isProtruding = false)
    {
        bool isHit = false;

        if (!isSimulate) {
            SimulateUpdateCollision(checkDir, move);
        }

        List<BlockData> list = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.BlockList;
        for (int i = 0; i < list.Count; i++)
        {
            if (isProtruding) {
                if (this.boundCollision.IsHitCollision(list[i].ProtrudingBoundCollision, checkDir)) {
                    isHit = true;
                    break;
                }
            }
            else {
                if (this.boundCollision.IsHitCollision(list[i].BoundCollision, checkDir)) {
                    isHit = true;
                    break;
                }
            }
        }

        if (!isSimulate) {
            SimulateUpdateCollision(checkDir, -move);
        }

        return isHit;
    }

    /// <summary>
    /// Returns the first piece block hit in BlockList order, or null.
    /// </summary>
    protected BlockData GetHitOperationBlock(ConstValues.GameConst.MoveDir checkDir, float move = 1f)
    {
        BlockData hitBlockData = null;

        SimulateUpdateCollision(checkDir, move);
        List<BlockData> list = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.BlockList;
        for (int i = 0; i < list.Count; i++)
        {
            if (this.boundCollision.IsHitCollision(list[i].BoundCollision, checkDir)) {
                hitBlockData = list[i];
                break;
            }
        }
        SimulateUpdateCollision(checkDir, -move);

        return hitBlockData;
    }
    
    /// <summary>
    /// An operation block ahead is preferred over a fixed block. A wider 24-unit probe fetches the
    /// block the 1-unit test detected. Standing at or below the block's Y gives an animated Climb;
    /// standing above it gives StraightClimb.
    /// </summary>
    protected void TransitionClimb()
    {
        if (IsHitOperationBlock(ConvertDirToMoveDir(), 1f, false, false)) {
            this.fixedBlockData = null;

            this.landingBlockData = GetHitOperationBlock(ConvertDirToMoveDir(), 24f);
            if (this.transform.localPosition.y <= this.landingBlockData.GetPositionY()) {
                SetState(Status.Climb);
            }
            else {
                SetState(Status.StraightClimb);
            }
        }
        else if (IsHitFixedBlock(ConvertDirToMoveDir(), 1f)) {
            this.landingBlockData = null;

            this.fixedBlockData = GetHitFixedBlock(ConvertDirToMoveDir(), 1f);
            if (this.transform.localPosition.y <= this.fixedBlockData.GetPositionY()) {
                SetState(Status.Climb);
            }
            else {
                SetState(Status.StraightClimb);
            }
        }
    }

    /// <summary>
    /// Probes from one cell ahead. A block up to a cell below that spot gives StraightDescent;
    /// nothing there gives Descent. The state changes while the transform is still shifted, so
    /// WaitForDescent's immediate move is added on top of the shift. The final undo then leaves the
    /// character one cell forward and down from where it began.
    /// </summary>
    protected void TransitionDescent()
    {
        SimulateUpdateCollision(ConvertDirToMoveDir(), 1f * ConstValues.GameConst.GridSize);

        if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f * ConstValues.GameConst.GridSize, false, false)) {
            this.fixedBlockData = null;

            this.landingBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f * ConstValues.GameConst.GridSize);
            SetState(Status.StraightDescent);
        }
        else if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f * ConstValues.GameConst.GridSize)) {
            this.landingBlockData = null;

            this.fixedBlockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f * ConstValues.GameConst.GridSize);
            SetState(Status.StraightDescent);
        }
        else {
            SetState(Status.Descent);
        }

        SimulateUpdateCollision(ConvertDirToMoveDir(), -1f * ConstValues.GameConst.GridSize);
    }

    /// <summary>
    /// Takes the handle by ref so the caller's field is nulled too.
    /// </summary>
    protected void SafeStopCoroutine(ref Coroutine coroutine)
    {
        if (coroutine != null) {
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    public virtual void Strike()
    {
    }

    public void SetDirection()
    {
        // Plays the idle clip for the current facing from the start, without changing the state.
        this.animator.Play((this.Direction == Dir.Right) ? animationHash.Idle_Right : animationHash.Idle_Left, 0, 0f);
    }

    public void BreakOperationBlock()
    {
        // When the block pushing or crushing the character breaks, it falls if nothing is below
        // and otherwise goes to Idle.
        if (status == Status.Pushed || status == Status.Crush) {
            if (IsCheckFall()) {
                SetState(Status.Fall);
            }
            else {
                SetState(Status.Idle);
            }
        }
    }
}
