using UnityEngine;

/// <summary>
/// じゃんけんの人（床・壁・天井を歩くエネミー）コントローラー
/// </summary>
public class SnapEnemyController : CharacterSnapBaseController {
	/// <summary>変形SE</summary>
	[SerializeField]
	private AudioClip seCrush;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start() {
		base.Start();
		WalkSpeed = 2f;
		FallSpeed = 0.5f;
		SeCrush_ = seCrush;
	}

	/// <summary>
	/// 攻撃された時の処理
	/// </summary>
	public override void Strike() {
		SingletonMonoBehaviour<EnemyManager>.Instance.Strike(this);
	}

	/// <summary>
	/// 変形状態になったらの処理
	/// </summary>
	protected override void Crushed() {
		base.Crushed();
		Strike();
	}

	/// <summary>
	/// 死亡処理
	/// </summary>
	protected override void CharacterDead() {
		base.CharacterDead();
		Strike();
	}
}
