using UnityEngine;

/// <summary>
/// Controller for enemies that walk on the ground (Walking, Destruction)
/// </summary>
public class WalkingEnemyController : CharacterBaseController {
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
	/// Update (touching a warp starts a warp)
	/// </summary>
	public override void update() {
		if (IsHitWarp()) {
			SetState(Status.WarpIn);
			return;
		}

		base.update();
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
