/*
 * Drives an enemy that drifts straight toward the player on both axes, using a per-frame state
 * machine (Idle, Walk, Pushed, Crush) that StateUpdate dispatches before ForciblyMove. Idle counts
 * up to a three-second wait before switching to Walk, and both states test for block pushes and
 * crushes first. Walk moves along the angle to the player, and IsCheckWall and IsCheckFloor snap
 * the enemy against blocks and cancel movement on the blocked axis. Once crushed, WaitForCrush
 * plays the sound and animations and then Crushed calls Strike, which awards score, updates
 * counters and removes the enemy from EnemyManager; CharacterDead reaches Strike the same way.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// くも型エネミーコントローラー
/// </summary>
public class FloatingEnemyController : CharacterBaseController {
	/// <summary>変身SE</summary>
	[SerializeField]
	private AudioClip seCrush;

	/// <summary>出現ブロックの制限付きか</summary>
	private bool isAppearanceBlock = false;

	/// <summary>エネミージェネレータ</summary>
	private EnemyGeneratorController generatorController;

	/// <summary>
	/// 出現ブロックの制限付きか設定
	/// </summary>
	public bool IsAppearanceBlock {
		// Left false unless set; Strike lowers EnemyManager.EnemyCount only while this is false.
		set { isAppearanceBlock = value; }
	}

	/// <summary>
	/// エネミージェネレータを設定
	/// </summary>
	public EnemyGeneratorController GeneratorController {
		// Optional; when assigned, Strike calls its Delete before the enemy itself is removed.
		set { generatorController = value; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start() {
		// Base setup runs first, so the idle wait, walk speed and crush sound assigned after it
		// replace whatever the base set.
		base.Start();
		IdolingTimeMax = 3f;
		WalkSpeed = 2.66666675F;
		SeCrush_ = seCrush;
	}

	/// <summary>
	/// 状態更新
	/// </summary>
	protected override void StateUpdate() {
		// 死亡中
		if (State == Status.Dead) {
			// Dead returns before ForciblyMove, so a dying enemy is no longer moved by it.
			return;
		}

		switch (State) {
			//待機中
			case Status.Idle:
				Idle();
				break;

			//歩き中
			case Status.Walk:
				Walk();
				break;
				
			//押され中
			case Status.Pushed:
				Pushed();
				break;
				
			//変身中
			case Status.Crush:
				Crush();
				break;

			default:
				break;
		}

		// Runs after every live state, including Pushed and Crush.
		ForciblyMove();
	}

	/// <summary>
	/// 待機中
	/// </summary>
	protected override void Idle() {
		// ブロックが押されたか判定
		if (IsCheckPush()) {
			// Push is tested before crush, so when both hold on the same frame the enemy goes to
			// Pushed.
			SetState(Status.Pushed);
			return;
		}

		// ブロックを変形状態にしたか判定
		if (IsCheckCrush()) {
			SetState(Status.Crush);
			return;
		}

		// 待機時間が終わっていたら
		if (idolingTime >= IdolingTimeMax) {
			// プレイヤー近くもしくは着地中だったら立ち止まる
			if (IsCheckClose() || IsCheckLanding()) {
				// Staying here leaves idolingTime full, so the switch to Walk happens on the first
				// frame the enemy is neither close to the player nor landing.
				return;
			}

			// 歩きへ
			SetState(Status.Walk);
			return;
		}

		// 時間停止中だったら何もしない
		if (IsCheckTimeStop()) {
			// The time-stop test comes after the wait check, so a full timer can still switch to
			// Walk during time stop; Walk then returns early and holds position. While time is
			// stopped, the timer itself does not advance.
			return;
		}
		
		IsCheckLandingForciblyBlock();

		// 待機時間計測
		idolingTime += Time.deltaTime;
	}

	/// <summary>
	/// 歩き中
	/// </summary>
	protected override void Walk() {
		// ブロックが押されたか判定
		if (IsCheckPush()) {
			SetState(Status.Pushed);
			return;
		}
		
		// ブロックを変形状態にしたか判定
		if (IsCheckCrush()) {
			SetState(Status.Crush);
			return;
		}

		// 時間停止中だったら何もしない
		if (IsCheckTimeStop()) {
			return;
		}

		Vector3 playerPosition = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.transform.localPosition;
		float distX = playerPosition.x - transform.localPosition.x;
		// A player at exactly the same x (distX of 0) counts as Left.
		Dir dir = distX > 0 ? Dir.Right : Dir.Left;
		
		if (Direction != dir) {
			Direction = dir;
			// The animation is replayed only when the facing flips, not on every frame.
			PlayAnimation();
		}

		Vector2 difference = playerPosition - transform.localPosition;
		// Atan2 gives the heading toward the player, so the x and y steps share one speed: with
		// the player straight above, rad is π/2, the x step is about 0 and the whole speed goes
		// into y.
		float rad = Mathf.Atan2(difference.y, difference.x);

		// 壁判定
		if (!IsCheckWall()) {
			// Step size is WalkSpeed × 0.2 × deltaTime × 60. At 60 fps (deltaTime 1/60) each frame
			// moves WalkSpeed × 0.2 along the heading, and the distance per second stays the same
			// at other frame rates. IsCheckWall returning true skips only the x step.
			ExtendTransform.ChangePositionX(this.transform, WalkSpeed * Mathf.Cos(rad) * 0.2f * UnityEngine.Time.deltaTime * 60f);
		}
		
		// 床判定
		if (!IsCheckFloor()){
			// IsCheckFloor blocks only the y step, so the enemy can still slide along a floor or
			// ceiling in x.
			ExtendTransform.ChangePositionY(this.transform, WalkSpeed * Mathf.Sin(rad) * 0.2f * UnityEngine.Time.deltaTime * 60f);
		}
		
		UpdateCollision();

		IsCheckLandingForciblyBlock();
	}

	/// <summary>
	/// 押され中
	/// </summary>
	protected override void Pushed() {
		// Counts up before any test. MovedOperationBlock resets it to 0 each time the pushing
		// block moves, so Pushed lasts until the block has been still for 0.5 seconds.
		pushingTime += UnityEngine.Time.deltaTime;
		
		// 押され時間が終わっていたら
		if (pushingTime >= 0.5f) {
			// On the frame the timer expires, the crush test below is skipped.
			SetState(Status.Idle);
			return;
		}

		// ブロックを変形状態にしたか判定
		if (IsCheckCrush()) {
			SetState(Status.Crush);
			return;
		}
	}

	/// <summary>
	/// 変形中
	/// </summary>
	protected override void Crush() {
		// Release returns the enemy to Idle; otherwise it stays in Crush, and a downward crush
		// re-runs the forced landing check every frame.
		bool isComplete = false;
		
		// 変形状態を解除したか判定
		if (IsCheckReleaseCrush()) {
			isComplete = true;
		}
		else {
			// ブロックが下向きの場合は常に着地判定チェック
			if (CrushDirection == ConstValues.GameConst.MoveDir.Down) {
				IsCheckLandingForciblyBlock();
			}
		}
		
		if (isComplete) {
			SetState(Status.Idle);
			return;
		}
	}

	/// <summary>
	/// オペレーションブロック移動時の処理
	/// </summary>
	public override void MovedOperationBlock() {
		// 押され中
		if (State == Status.Pushed) {
			// 押され時間を戻す
			pushingTime = 0;

			// Resetting pushingTime above keeps Pushed alive while the block keeps moving the same
			// way; a change from operationBlockInputDir ends the push at once. In other states
			// this method does nothing.
			PieceController pieceController = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;

			// 押しているブロックの移動方向が変わっていたら
			if (pieceController.InputDir != operationBlockInputDir) {
				SetState(Status.Idle);
				return;
			}
		}
	}

	/// <summary>
	/// 壁判定チェック
	/// </summary>
	private bool IsCheckWall() {
		bool isClose = false;
		
		// 進行方向先にブロックが存在していたら
		if (IsHitFixedBlock(ConvertDirToMoveDir()) || IsHitOperationBlock(ConvertDirToMoveDir(), 1f, false, false)) {
			// Fixed blocks take precedence: the x snap uses an operation block only when no fixed
			// block is found in that direction.
			BlockData hitBlockData = this.GetHitFixedBlock(ConvertDirToMoveDir());
			if (hitBlockData != null) {
				// Snaps one GridSize short of the block on the side the enemy faces: left of it
				// when facing right, right of it when facing left.
				float offsetX = (Direction == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;
				ExtendTransform.SetPositionX(this.transform, hitBlockData.GetPosition().x + offsetX);
			}
			else {
				hitBlockData = GetHitOperationBlock(ConvertDirToMoveDir());
				if (hitBlockData != null) {
					float offsetX = (Direction == Dir.Right) ? -ConstValues.GameConst.GridSize : ConstValues.GameConst.GridSize;
					ExtendTransform.SetPositionX(this.transform, hitBlockData.GetPosition().x + offsetX);
				}
			}
			UpdateCollision();

			// Reported as blocked even when neither lookup returned a block, so Walk still skips
			// its x step.
			isClose = true;
		}
		return isClose;
	}

	/// <summary>
	/// 床判定チェック
	/// </summary>
	private bool IsCheckFloor() {
		bool isClose = false;
		
		// 上下方向にブロックが存在していたら
		if (IsHitFixedBlock(ConstValues.GameConst.MoveDir.Up) || IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down) || IsHitOperationBlock(ConstValues.GameConst.MoveDir.Up, 1f, false, false) || IsHitOperationBlock(ConstValues.GameConst.MoveDir.Down, 1f, false, false)) {
			// Lookup order is fixed above, fixed below, operation above, operation below. Only the
			// first hit sets y: one GridSize below a block overhead, or one above a block
			// underneath.
			BlockData hitBlockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Up);
			if (hitBlockData != null) {
				ExtendTransform.SetPositionY(this.transform, hitBlockData.GetPosition().y - ConstValues.GameConst.GridSize);
			}
			else {
				hitBlockData = GetHitFixedBlock(ConstValues.GameConst.MoveDir.Down);
				if (hitBlockData != null) {
					ExtendTransform.SetPositionY(this.transform, hitBlockData.GetPosition().y + ConstValues.GameConst.GridSize);
				}
				else {
					hitBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Up);
					if (hitBlockData != null) {
						ExtendTransform.SetPositionY(this.transform, hitBlockData.GetPosition().y - ConstValues.GameConst.GridSize);
					}
					else {
						hitBlockData = GetHitOperationBlock(ConstValues.GameConst.MoveDir.Down);
						if (hitBlockData != null) {
							ExtendTransform.SetPositionY(this.transform, hitBlockData.GetPosition().y + ConstValues.GameConst.GridSize);
						}
					}
				}
			}
			// Any hit counts as blocked, cancelling Walk's y step for this frame.
			isClose = true;
		}
		else if (this.transform.localPosition.y >= 479f)	{
			// With no block hit, y is capped at 479 and treated as blocked, so the enemy cannot
			// rise past that height.
			ExtendTransform.SetPositionY(this.transform, 479f);
			isClose = true;
		}
		
		// Runs on every call, whether or not y changed.
		UpdateCollision();
		
		return isClose;
	}

	/// <summary>
	/// 強制着地ブロックの着地判定チェック
	/// </summary>
	/// <param name="isFixedPosition">着地位置を固定するか</param>
	protected override void IsCheckLandingForciblyBlock(bool isFixedPosition = true) {
		// The argument is ignored and the base always runs with false, so this enemy's landing
		// position is never fixed.
		base.IsCheckLandingForciblyBlock(false);
	}

	/// <summary>
	/// アニメーション再生
	/// </summary>
	protected override void PlayAnimation() {
		// The base picks the regular animation first; in Crush it is then replaced with the Crush2
		// clip.
		base.PlayAnimation();

		switch (State) {
			case Status.Crush:
				// ブロックが横向きの場合
				if (CrushDirection == ConstValues.GameConst.MoveDir.Right || CrushDirection == ConstValues.GameConst.MoveDir.Left) {
					Animator.Play((Direction == Dir.Right) ? AnimationHash.CrushSide2_Right : AnimationHash.CrushSide2_Left);
				}
				else {
					Animator.Play((Direction == Dir.Right) ? AnimationHash.Crush2_Right : AnimationHash.Crush2_Left);
				}
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// 攻撃された時の処理
	/// </summary>
	public override void Strike() {
		// エネミージェネレータが設定されていたら
		if (generatorController != null) {
			// 削除
			generatorController.Delete();
		}

		// 消滅エフェクト生成
		SingletonMonoBehaviour<StageManager>.Instance.CreateEffect(DisappearanceEffect, transform.localPosition);

		// 倒した敵カウント更新
		SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StrikeEnemy(CharacterType);

		// BONUSスコアを加算
		SingletonMonoBehaviour<StageManager>.Instance.AddScore(100, false);
		
		// 出現ブロック制限が無い場合は倒した数を減らす
		if (!isAppearanceBlock) {
			// Clamped so repeated strikes never leave the count below zero.
			SingletonMonoBehaviour<EnemyManager>.Instance.EnemyCount--;
			if (SingletonMonoBehaviour<EnemyManager>.Instance.EnemyCount <= 0) {
				SingletonMonoBehaviour<EnemyManager>.Instance.EnemyCount = 0;
			}
		}
			
		// Removal from EnemyManager comes last, after score and counters have used this enemy's
		// data.
		SingletonMonoBehaviour<EnemyManager>.Instance.Delete(ID);
	}

	/// <summary>
	/// 変形待ち処理
	/// </summary>
	protected override IEnumerator WaitForCrush() {
		// The sound plays at once; the follow-up clip starts only after 1.5 seconds.
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seCrush);
		yield return new WaitForSeconds(1.5F);

		int hash = 0;

		// ブロックが横向きの場合
		if (CrushDirection == ConstValues.GameConst.MoveDir.Right || CrushDirection == ConstValues.GameConst.MoveDir.Left) {
			// Unlike PlayAnimation, this picks right or left by MoveDirection rather than the
			// facing Direction.
			hash = (MoveDirection == ConstValues.GameConst.MoveDir.Right) ? AnimationHash.CrushSide3_Right : AnimationHash.CrushSide3_Left;
		}
		else {
			hash = (MoveDirection == ConstValues.GameConst.MoveDir.Right) ? AnimationHash.Crush3_Right : AnimationHash.Crush3_Left;
		}

		Animator.Play(hash);

		// Waits one frame so the Animator has entered the new clip before WaitForAnimation watches
		// layer 0.
		yield return null;

		// 変形アニメーション終了待ち
		yield return new WaitForAnimation(Animator, 0);

		waitForCrush = null;
		Crushed();
	}

	/// <summary>
	/// 変形状態になったらの処理
	/// </summary>
	protected override void Crushed() {
		base.Crushed();
		// Crushing and being squeezed out (CharacterDead) both end in Strike, so both award the
		// 100-point bonus and count as a defeated enemy.
		Strike();
	}

	/// <summary>
	/// プレイヤーのはみ出しによる死亡処理
	/// </summary>
	protected override void CharacterDead() {
		base.CharacterDead();
		Strike();
	}
}
