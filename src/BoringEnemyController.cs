/*
 * An enemy character that plugs its own Idle, Walk and ActiveSkill handlers into
 * CharacterBaseController's state machine. Walking moves it in steps: from its 30th frame in Walk
 * it slides 2.4 units per frame until the distance covered reaches GridSize. It then snaps to a
 * whole x and goes Idle, where it waits IdolingTimeMax seconds before trying to climb, descend or
 * walk again. A timer runs while it is off operation blocks. Once 5 seconds have passed over a
 * fixed BreakBlock or EnemyBlock, Idle switches to ActiveSkill, which breaks that block after 0.3
 * seconds. Crushed and CharacterDead both end in Strike, which scores, updates the enemy count and
 * removes the enemy.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ねむけんコントローラー
/// </summary>
public class BoringEnemyController : CharacterBaseController
{
    /// <summary>退治音</summary>
    [SerializeField]
    private AudioClip seCrush = null;

    /// <summary>出現ブロックフラグ</summary>
    private bool isAppearanceBlock = false;

    /// <summary>
    /// 現在出現ブロックか否かのプロパティ
    /// </summary>
    public bool IsAppearanceBlock
    {
        // When set true, Strike leaves EnemyManager's EnemyCount unchanged.
        set { isAppearanceBlock = value; }
    }

    /// <summary>EnemyGeneratorController</summary>
    private EnemyGeneratorController generatorController = null;

    /// <summary>
    /// EnemyGeneratorControllerプロパティ
    /// </summary>
    public EnemyGeneratorController GeneratorController
    {
        // Strike calls Delete on this generator when one was set.
        set { generatorController = value; }
    }

    /// <summary>移動ごとの前回を記録する変数</summary>
    private float movePrevPositionX = 0;

    /// <summary>フレームカウント</summary>
    private int frameCount = 0;

    /// <summary>反射防止処理が可能かの判定カウント</summary>
    private float boringCheckTime = 0;

    /// <summary>反射防止処理が可能かの判定に使用する秒数</summary>
    private float boringTime = 0;

    /// <summary>Start</summary>
    private void Start()
    {
        // base.Start runs first, so the speeds and idle time set below replace any that the base
        // assigns.
        base.Start();

        IdolingTimeMax = 3.0f;
        
        WalkSpeed = 1.0f * 1.3333334f;
        
        FallSpeed = 0.5f;

        SeCrush_ = seCrush;

        // movePrevPositionX is the x where the current step began; the vertical crush snap in
        // EnterTransition measures from it.
        movePrevPositionX = transform.localPosition.x;

    }

    /// <summary>
    /// キャラクタ状態を管理する更新関数
    /// </summary>
    /// <remarks>後発クラスは必要に応じて隠蔽し機能拡張する</remarks>
    protected override void StateUpdate()
    {
        if (State != CharacterBaseController.Status.Pushed &&
            State != CharacterBaseController.Status.Crush &&
            State != CharacterBaseController.Status.ActiveSkill &&
            LandingBlockData == null)
        {
            // boringCheckTime grows only while the enemy is not pushed, crushed or in the skill
            // and stands on no operation block. Time stop does not pause it here, though
            // IsCheckBoring refuses while time is stopped.
            boringCheckTime += Time.deltaTime;
        }

        //基本クラスの更新処理を呼出す
        base.StateUpdate();
    }

    /// <summary>停止処理</summary>
    protected override void Idle()
    {

        //落下のチェック
        if (IsCheckFall())
        {

            // The checks run in priority order, so a fall, push or crush always wins over starting
            // the skill, and the skill wins over the idle wait.
            SetState(Status.Fall);
        }
        //押されるのチェック
        else if (IsCheckLandingPush())
        {

            SetState(Status.LandingPushed);
        }
        //押されるのチェック
        else if (IsCheckPush())
        {

            SetState(Status.Pushed);
        }
        //潰されるのチェック
        else if (IsCheckCrush())
        {

            SetState(Status.Crush);
        }
        //反射防止処理のチェック
        else if (IsCheckBoring())
        {

            SetState(Status.ActiveSkill);
            // Clearing the timer means the next skill needs another full 5 seconds.
            boringCheckTime = 0;
        }
        else
        {
            //待機時間が最大時間なら
            if (idolingTime >= IdolingTimeMax)
            {

                //近いかのチェック
                if (!IsCheckClose())
                {
                    //地面に着地しているかのチェック
                    if (IsCheckLanding())
                    {
                        //反転ではなく登り移行かのチェック
                        if (!IsCheckTurn() && IsCheckClimb())
                        {

                            TransitionClimb();
                        }
                        else
                        {

                            //降り移行かのチェック
                            if (IsCheckDescent())
                            {

                                TransitionDescent();
                            }
                        }
                    }
                    else
                    {
                        // In the air, with forciblyBlockData empty and no forcibly block hit
                        // below, it walks; otherwise it checks for landing on such a block.
                        if (forciblyBlockData.BlockData == null && GetHitForciblyBlock(ConstValues.GameConst.MoveDir.Down) == null)
                        {

                            SetState(Status.Walk);
                        }
                        else
                        {

                            IsCheckLandingForciblyBlock();
                        }
                    }
                }
            }
            else
            {
                // idolingTime grows only while time is not stopped, so a time stop lengthens the
                // wait.
                if (!IsCheckTimeStop())
                {

                    IsCheckLandingForciblyBlock();

                    //経過時間を加算する
                    idolingTime += Time.deltaTime;
                }
            }
        }
    }

    /// <summary>歩行処理</summary>
    protected override void Walk()
    {

        //落下のチェック
        if (IsCheckFall())
        {

            SetState(Status.Fall);
        }
        //押されるのチェック
        else if (IsCheckLandingPush())
        {

            SetState(Status.LandingPushed);
        }
        //押されるのチェック
        else if (IsCheckPush())
        {

            SetState(Status.Pushed);
        }
        //潰されるのチェック
        else if (IsCheckCrush())
        {

            SetState(Status.Crush);
        }
        //近いかのチェック
        else if (IsCheckClose())
        {

            SetState(Status.Idle);
        }
        else
        {
            //反転かのチェック
            if (IsCheckTurn())
            {
                // At a turn it reverses only when no forcibly block is held or below; otherwise it
                // stops in Idle.
                if (forciblyBlockData.BlockData == null && GetHitForciblyBlock(ConstValues.GameConst.MoveDir.Down) == null)
                {

                    Turn();
                }
                else
                {

                    SetState(Status.Idle);
                }
            }
            else
            {
                //登り移行かのチェック
                if (IsCheckClimb())
                {

                    TransitionClimb();
                }
                else
                {
                    //降り移行のチェック
                    if (IsCheckDescent())
                    {

                        TransitionDescent();
                    }
                    else
                    {
                        //時間が停止していないなら
                        if (!IsCheckTimeStop())
                        {

                            // LandingBlockData tracks the operation block underfoot: it is cleared
                            // once the enemy steps off and set once it stands on one. While it is
                            // set, boringCheckTime does not grow.
                            if (LandingBlockData != null)
                            {
                                //乗っているブロック上から移動していたら
                                if (!IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1, false, false))
                                {

                                    LandingBlockData = null;
                                }
                            }
                            else
                            {
                                //操作ブロック上に乗っているかチェック
                                if (IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1, false, false))
                                {

                                    //乗っているブロックのデータを取得する
                                    LandingBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Down);
                                }
                            }

                            //フレームカウントを加算し移動時間の約１秒とする
                            frameCount++;
                            // frameCount is not reset inside Walk, so from the 30th frame on,
                            // every frame moves. distance is 2.4 times the factor
                            // ConvertMoveDirectionToMovePosition returns. Its absolute value is
                            // added to TotalMovePosition, so after n moving frames the total is
                            // 2.4·n whichever way the enemy faces.
                            if (frameCount >= 30)
                            {

                                //画面外処理用の座標を加算する
                                float distance = 2.4f;
                                distance *= ConvertMoveDirectionToMovePosition();
                                transform.ChangePositionX(distance);

                                //移動量を加算する
                                TotalMovePosition += new Vector2(Mathf.Abs(distance), 0);

                                //最大座標を超えたら停止に戻る
                                if (TotalMovePosition.x >= ConstValues.GameConst.GridSize)
                                {

                                    //プレイヤーの座標を整える
                                    transform.SetPositionX(Mathf.Round(transform.localPosition.x));

                                    // Rounding x and recording it as movePrevPositionX makes this
                                    // cell the origin of the next step; SetState then zeroes
                                    // TotalMovePosition.
                                    movePrevPositionX = transform.localPosition.x;

                                    SetState(Status.Idle);
                                }

                                // Collision is updated after every moved frame because the
                                // position changed.
                                UpdateCollision();
                            }

                            // Runs on every frame that time is not stopped, including the waiting
                            // frames before movement starts.
                            IsCheckLandingForciblyBlock();
                        }
                    }
                }
            }
        }
    }

    /// <summary>反射防止処理</summary>
    protected override void ActiveSkill()
    {
        //落下のチェック
        if (IsCheckFall())
        {

            // Unlike Idle and Walk, ActiveSkill has no landing-push check.
            SetState(Status.Fall);
        }
        //押されるのチェック
        else if (IsCheckPush())
        {

            SetState(Status.Pushed);
        }
        //潰されているかのチェック
        else if (IsCheckCrush())
        {

            SetState(Status.Crush);
        }
        else
        {
            //時間が停止していないなら
            if (!IsCheckTimeStop())
            {

                //反射防止時間が超えたら
                boringTime += Time.deltaTime;
                // boringTime grows only while time runs; once it reaches 0.3 s, the fixed block
                // below, if any, is broken.
                if (boringTime >= 0.3f)
                {

                    //下に固定ブロックがあるかを確認する
                    BlockData hitBlockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down);
                    // The block gets a fragment effect, is destroyed and is removed from
                    // StageManager.BlockDataCacheList, so code reading that list no longer finds
                    // it.
                    if (hitBlockData != null)
                    {
                        //砕けて消えた時のブロックの欠片を出現させる
                        SingletonMonoBehaviour<StageManager>.Instance.CreateBlockFragment(hitBlockData.transform.localPosition);

                        //内部でブロックを持っている
                        //Destroyメソッドで処理
                        Destroy(hitBlockData.gameObject);

                        //格納しているブロックのデータ一覧から該当ブロックを削除する
                        StageManager.BlockDataCacheList.Remove(hitBlockData);
                    }

                    //落下のチェック
                    if (IsCheckFall())
                    {

                        // Falls if removing the block left nothing underneath, otherwise returns
                        // to Idle; leaving ActiveSkill resets boringTime in ExitTransition.
                        SetState(Status.Fall);
                    }
                    else
                    {

                        SetState(Status.Idle);
                    }
                }
            }
        }
    }

    /// <summary>反射防止処理のチェック</summary>
    private bool IsCheckBoring()
    {
        //時間が停止なら
        if (IsCheckTimeStop())
        {

            return false;
        }

        // True only when time runs, 5 seconds have built up, no operation block is underfoot and
        // the fixed block directly below is a BreakBlock or EnemyBlock. Over any other block the
        // timer keeps growing, so the skill fires as soon as the enemy stands over a matching one.
        bool isBoring = false;

        //反射防止の秒数を超えているかのチェック
        if (boringCheckTime >= 5 && LandingBlockData == null)
        {

            BlockData blockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down);
            if (blockData != null)
            {
                //該当ブロックを取得できればブロックの種類をチェックする

                if (blockData.ObjectType == StageManager.ObjectType.BreakBlock ||
                    blockData.ObjectType == StageManager.ObjectType.EnemyBlock)
                {

                    isBoring = true;
                }
            }
        }

        return isBoring;
    }

    /// <summary>
    /// キャラクタ状態をセットする
    /// </summary>
    /// <param name="state">キャラクタ状態</param>
    public override void SetState(Status state)
    {
        // Every state change zeroes TotalMovePosition, which is what ends the distance count of a
        // Walk step.
        TotalMovePosition = Vector2.zero;

        //基本クラスのキャラクタ状態をセットする処理を呼出す
        base.SetState(state);
    }

    /// <summary>キャラクターの状態を終了する時に実行する処理</summary>
    protected override void ExitTransition()
    {
        //基本クラスの終了時処理を呼出す
        base.ExitTransition();

        // When State reads ActiveSkill, boringTime is cleared for the next skill. For Pushed or
        // Crush, the current x becomes the step origin and the Walk frame counter restarts.
        if (State == Status.ActiveSkill)
        {

            boringTime = 0;
        }
        else if (State == Status.Pushed || State == Status.Crush)
        {

            movePrevPositionX = transform.localPosition.x;
            frameCount = 0;
        }
    }

    /// <summary>キャラクターの状態が遷移した時に実行する処理</summary>
    protected override void EnterTransition()
    {
        //基本クラスの開始処理を呼出す
        base.EnterTransition();

        if (State == Status.Idle)
        {

            // Entering Idle restores the 3-second wait.
            IdolingTimeMax = 3.0f;
        }
        else if (State == Status.Walk)
        {

            movePrevPositionX = transform.localPosition.x;
            frameCount = 0;
        }
        else if (State == Status.Crush)
        {

            //垂直方向に潰された時
            if (CrushDirection == ConstValues.GameConst.MoveDir.Down)
            {

                // forwardDistance is how far the enemy moved from the step origin along its
                // facing. Example, facing right with origin 100: at 130 it moved 30, which is at
                // most 36, so it snaps back to 100. At 140 it moved 40 and snaps to 100 plus
                // GridSize.
                float forwardDistance = (Direction == CharacterBaseController.Dir.Right) ? transform.localPosition.x - movePrevPositionX : movePrevPositionX - transform.localPosition.x;

                //半マス以下なら
                if (forwardDistance <= 36)
                {

                    transform.SetPositionX(movePrevPositionX);
                }
                else
                {

                    float diff = (Direction == CharacterBaseController.Dir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
                    transform.SetPositionX(movePrevPositionX + diff);
                }

                // Collision is refreshed at once because the snap moved the enemy.
                UpdateCollision();
            }
        }
    }

    /// <summary>追加アニメーション再生処理</summary>
    protected override void PlayAnimation()
    {
        //基本クラスの追加再生を呼出す
        base.PlayAnimation();

        switch (State)
        {
            // Only Crush adds an animation here: the side variant for a left or right crush and
            // the vertical one otherwise, each picked by facing.
            case Status.Crush:
                if (CrushDirection == ConstValues.GameConst.MoveDir.Right ||
                     CrushDirection == ConstValues.GameConst.MoveDir.Left)
                {

                    Animator.Play(Direction == CharacterBaseController.Dir.Right ? AnimationHash.CrushSide2_Right : AnimationHash.CrushSide2_Left);
                }
                else
                {

                    Animator.Play(Direction == CharacterBaseController.Dir.Right ? AnimationHash.Crush2_Right : AnimationHash.Crush2_Left);
                }

                break;
        }
    }

    /// <summary>退治時の処理</summary>
    public override void Strike()
    {

        //生成していた場合は削除する
        if (generatorController != null)
        {

            generatorController.Delete();
        }

        SingletonMonoBehaviour<StageManager>.Instance.CreateEffect(DisappearanceEffect, transform.localPosition);
        SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StrikeEnemy(CharacterType);
        // Each defeat adds 100 points.
        SingletonMonoBehaviour<StageManager>.Instance.AddScore(100);

        if (!isAppearanceBlock)
        {

            // Enemies that are not appearance blocks lower EnemyCount, which is clamped at 0.
            SingletonMonoBehaviour<EnemyManager>.Instance.EnemyCount--;
            if (SingletonMonoBehaviour<EnemyManager>.Instance.EnemyCount <= 0)
            {
                SingletonMonoBehaviour<EnemyManager>.Instance.EnemyCount = 0;
            }
        }

        // Delete receives this enemy's ID as the last step.
        SingletonMonoBehaviour<EnemyManager>.Instance.Delete(ID);
    }

    /// <summary>潰された後の処理</summary>
    protected override IEnumerator WaitForCrush()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seCrush);
        // Plays the crush sound, then waits 1.5 seconds before the final crush animation.
        yield return new WaitForSeconds(1.5f);

        //横方向につぶされた時
        int hash = 0;
        if (CrushDirection == ConstValues.GameConst.MoveDir.Right ||
            CrushDirection == ConstValues.GameConst.MoveDir.Left)
        {

            // This choice uses MoveDirection, while PlayAnimation picks by Direction.
            hash = (MoveDirection == ConstValues.GameConst.MoveDir.Right) ? AnimationHash.CrushSide3_Right : AnimationHash.CrushSide3_Left;

        }
        else
        {

            hash = (MoveDirection == ConstValues.GameConst.MoveDir.Right) ? AnimationHash.Crush3_Right : AnimationHash.Crush3_Left;
        }
        //死亡モーションへ遷移する
        Animator.Play(hash);
        // The one-frame wait lets Animator.Play take effect before WaitForAnimation is given the
        // Animator and layer 0.
        yield return null;

        //どちらかといえば一定時間待機する処理を入れ込む事により退治された時のアニメーションへ移行できるようにする処理
        yield return new WaitForAnimation(Animator, 0);

        // waitForCrush is cleared before Crushed runs, and Crushed goes on to Strike.
        waitForCrush = null;
        Crushed();
    }

    /// <summary>死亡させる時の処理</summary>
    protected override void Crushed()
    {
        //基本クラスの死亡処理を呼出す
        base.Crushed();

        Strike();
    }

    /// <summary>移動中に死亡させる時の処理</summary>
    protected override void CharacterDead()
    {
        //基本クラスの移動中に死亡させる処理を呼出す
        base.CharacterDead();

        // Dying while moving also ends in Strike.
        Strike();
    }
}
