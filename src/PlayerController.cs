using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレイヤー
/// Walks, climbs, falls and rides by the rules of CharacterBaseController; picks up items, dies on a
/// deep fall, a damage block, an enemy, fire or a crush (a barrier takes one hit), and clears the
/// stage at the goal.
/// </summary>
public class PlayerController : CharacterBaseController {
	/// <summary>
	/// 死亡の種類 (GameOverController shows sprite deadType + characterIndex * 5)
	/// </summary>
	public enum Dead {
		Crush		= 0,	// 潰された
		DeepFall	= 1,	// 奈落に落ちた
		Damage		= 2,	// ダメージブロック
		Enemy		= 3,	// エネミー
		Fire		= 4		// 炎
	}

	/// <summary>バリアが守った後の無敵時間</summary>
	private const float InvincibleDuration = 1.5f;

	/// <summary>ステージ成功時のイベント</summary>
	public static event EventHandler StageSuccess;

	/// <summary>ステージ失敗時のイベント</summary>
	public static event EventHandler StageFailed;

	/// <summary>死亡SE</summary>
	[SerializeField]
	private AudioClip seDead;

	/// <summary>バリア表示</summary>
	[SerializeField]
	private GameObject barrier;

	/// <summary>死亡の種類</summary>
	private Dead deadType = Dead.Crush;

	/// <summary>バリア装備中か</summary>
	private bool isBarrier = false;

	/// <summary>スキルのバリアか</summary>
	private bool isSkillBarrier = false;

	/// <summary>無敵時間</summary>
	private float invincibleTime = 0f;

	/// <summary>ステージ失敗を通知したか</summary>
	private bool isFailed = false;

	public Dead DeadType {
		get { return deadType; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start() {
		base.Start();
		this.WalkSpeed = 1.2f;
		this.FallSpeed = 0.25f;
		this.SeDead_ = seDead;
		// The time stop item stops the others; the player keeps moving.
		this.isDisableTimeStop = true;
		if (barrier != null) {
			barrier.SetActive(false);
		}
		this.BoundCollision.UpdateCollision();
		SetState(Status.GameStart);
	}

	/// <summary>
	/// 更新 (called by StageObjectManager while the stage runs)
	/// </summary>
	public override void update() {
		if (State == Status.Dead || State == Status.GameClear || isFailed) {
			return;
		}

		// 開始アニメーションの後に歩き出す
		if (State == Status.GameStart) {
			if (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f) {
				SetState(Status.Idle);
			}
			return;
		}

		if (invincibleTime > 0f) {
			invincibleTime -= Time.deltaTime;
		}

		if (IsCheckDeepFall()) {
			Die(Dead.DeepFall);
			return;
		}
		if (IsCheckDamageBlock()) {
			Damage(Dead.Damage);
			if (State == Status.Dead) {
				return;
			}
		}

		if (IsHitWarp()) {
			SetState(Status.WarpIn);
		}
		StateUpdate();

		this.GridPosition = new Vector2(Mathf.Round((transform.localPosition.x + 576f) / 72f), Mathf.Round((695f - transform.localPosition.y) / 72f));

		if (State == Status.Crush || State == Status.WarpIn || State == Status.WarpOut) {
			return;
		}
		CheckItem();
		CheckEnemy();
		CheckGoal();
	}

	/// <summary>
	/// アイテム取得
	/// </summary>
	private void CheckItem() {
		List<ItemController> items = new List<ItemController>(SingletonMonoBehaviour<StageManager>.Instance.ItemControllerList);
		for (int i = 0; i < items.Count; i++) {
			if (items[i] != null && items[i].State != Status.Crush && items[i].State != Status.Dead &&
				BoundCollision.IsHitCollision(items[i].BoundCollision, ConstValues.GameConst.MoveDir.Down)) {
				items[i].GetItem();
			}
		}
	}

	/// <summary>
	/// エネミーとの接触
	/// </summary>
	private void CheckEnemy() {
		CharacterBaseController[] enemies = SingletonMonoBehaviour<EnemyManager>.Instance.EnemyControllers;
		for (int i = 0; enemies != null && i < enemies.Length && State != Status.Dead; i++) {
			if (enemies[i] != null && enemies[i].State != Status.Dead && enemies[i].State != Status.Crush &&
				BoundCollision.IsHitCollision(enemies[i].BoundCollision, ConstValues.GameConst.MoveDir.Down)) {
				Damage(Dead.Enemy);
			}
		}
	}

	/// <summary>
	/// ゴール判定
	/// </summary>
	private void CheckGoal() {
		GoalData goal = SingletonMonoBehaviour<StageManager>.Instance.Goal;
		if (State == Status.Dead || goal == null || !BoundCollision.IsHitCollision(goal.BoundCollision, ConstValues.GameConst.MoveDir.Down)) {
			return;
		}
		if (State != Status.Idle && State != Status.Walk && State != Status.Run) {
			return;
		}

		SetState(Status.GameClear);
		if (goal.Animator != null) {
			goal.Animator.Play("Clear");
		}
		SingletonMonoBehaviour<StageManager>.Instance.IsStageClear = true;
		if (StageSuccess != null) {
			StageSuccess(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// ダメージを受ける: a barrier takes the hit, else the player dies
	/// </summary>
	public void Damage(Dead type) {
		if (invincibleTime > 0f || State == Status.Dead) {
			return;
		}
		if (isBarrier) {
			isBarrier = false;
			isSkillBarrier = false;
			if (barrier != null) {
				barrier.SetActive(false);
			}
			invincibleTime = InvincibleDuration;
			return;
		}
		Die(type);
	}

	/// <summary>
	/// 死亡
	/// </summary>
	private void Die(Dead type) {
		deadType = type;
		SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed = true;
		SetState(Status.Dead);
	}

	/// <summary>
	/// 死亡アニメーション終了
	/// </summary>
	protected override void CharacterDead() {
		NotifyFailed();
	}

	/// <summary>
	/// 潰された
	/// </summary>
	protected override void Crushed() {
		base.Crushed();
		deadType = Dead.Crush;
		SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed = true;
		NotifyFailed();
	}

	private void NotifyFailed() {
		if (isFailed) {
			return;
		}
		isFailed = true;
		if (StageFailed != null) {
			StageFailed(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// バリアを装備する
	/// </summary>
	/// <param name="isSkill">スキルによるバリアか</param>
	public void EquipmentBarrier(bool isSkill) {
		isBarrier = true;
		isSkillBarrier = isSkill;
		if (barrier != null) {
			barrier.SetActive(true);
		}
	}

	/// <summary>
	/// スキルのバリアを装備中か
	/// </summary>
	public bool IsCheckEquipSkillBarrier() {
		return isBarrier && isSkillBarrier;
	}
}
