using UnityEngine;

/// <summary>
/// Rock-paper-scissors man (an enemy that walks on floors, walls and ceilings) controller
/// </summary>
public class SnapEnemyController : CharacterSnapBaseController {
	/// <summary>Deform SE</summary>
	[SerializeField]
	private AudioClip seCrush;

	/// <summary>
	/// Initialization
	/// </summary>
	private void Start() {
		base.Start();
		WalkSpeed = 2f;
		FallSpeed = 0.5f;
		SeCrush_ = seCrush;
	}

	/// <summary>
	/// Called when attacked
	/// </summary>
	public override void Strike() {
		SingletonMonoBehaviour<EnemyManager>.Instance.Strike(this);
	}

	/// <summary>
	/// Called when it becomes deformed
	/// </summary>
	protected override void Crushed() {
		base.Crushed();
		Strike();
	}

	/// <summary>
	/// Death handling
	/// </summary>
	protected override void CharacterDead() {
		base.CharacterDead();
		Strike();
	}
}
