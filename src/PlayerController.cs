using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player
/// Walks, climbs, falls and rides by the rules of CharacterBaseController; picks up items, dies on a
/// deep fall, a damage block, an enemy, fire or a crush (a barrier takes one hit), and clears the
/// stage at the goal.
/// </summary>
public class PlayerController : CharacterBaseController {
	/// <summary>
	/// Death type (GameOverController shows sprite deadType + characterIndex * 5)
	/// </summary>
	public enum Dead {
		Crush		= 0,	// Crushed
		DeepFall	= 1,	// Fell into the abyss
		Damage		= 2,	// Damage block
		Enemy		= 3,	// Enemy
		Fire		= 4		// Fire
	}

	/// <summary>Invincible time after the barrier has taken a hit</summary>
	private const float InvincibleDuration = 1.5f;

	/// <summary>Event on stage success</summary>
	public static event EventHandler StageSuccess;

	/// <summary>Event on stage failure</summary>
	public static event EventHandler StageFailed;

	/// <summary>Death SE</summary>
	[SerializeField]
	private AudioClip seDead;

	/// <summary>Barrier display</summary>
	[SerializeField]
	private GameObject barrier;

	/// <summary>Death type</summary>
	private Dead deadType = Dead.Crush;

	/// <summary>Whether a barrier is equipped</summary>
	private bool isBarrier = false;

	/// <summary>Whether it is the skill's barrier</summary>
	private bool isSkillBarrier = false;

	/// <summary>Invincible time</summary>
	private float invincibleTime = 0f;

	/// <summary>Whether the stage failure has been sent</summary>
	private bool isFailed = false;

	public Dead DeadType {
		get { return deadType; }
	}

	/// <summary>
	/// Initialization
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
	/// Update (called by StageObjectManager while the stage runs)
	/// </summary>
	public override void update() {
		if (State == Status.Dead || State == Status.GameClear || isFailed) {
			return;
		}

		// Start walking after the start animation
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

		this.GridPosition = new Vector2(Mathf.Round((transform.localPosition.x + 576f) / ConstValues.GameConst.GridSize), Mathf.Round((695f - transform.localPosition.y) / ConstValues.GameConst.GridSize));

		if (State == Status.Crush || State == Status.WarpIn || State == Status.WarpOut) {
			return;
		}
		CheckItem();
		CheckEnemy();
		CheckGoal();
	}

	/// <summary>
	/// Item pickup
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
	/// Contact with enemies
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
	/// Goal check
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
	/// Takes damage: a barrier takes the hit, else the player dies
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
	/// Death
	/// </summary>
	private void Die(Dead type) {
		deadType = type;
		SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed = true;
		SetState(Status.Dead);
	}

	/// <summary>
	/// End of the death animation
	/// </summary>
	protected override void CharacterDead() {
		NotifyFailed();
	}

	/// <summary>
	/// Crushed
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
	/// Equips a barrier
	/// </summary>
	/// <param name="isSkill">Whether the barrier comes from the skill</param>
	public void EquipmentBarrier(bool isSkill) {
		isBarrier = true;
		isSkillBarrier = isSkill;
		if (barrier != null) {
			barrier.SetActive(true);
		}
	}

	/// <summary>
	/// Whether the skill's barrier is equipped
	/// </summary>
	public bool IsCheckEquipSkillBarrier() {
		return isBarrier && isSkillBarrier;
	}
}
