using UnityEngine;

/// <summary>
/// Robot (Task Yakitori-kun, called by Character_03's skill) controller
/// </summary>
public class RobotController : CharacterBaseController {
	/// <summary>
	/// Initialization
	/// </summary>
	private void Start() {
		base.Start();
		WalkSpeed = 1.5f;
		FallSpeed = 0.5f;
		// Moves during time stop too
		isDisableTimeStop = true;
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
	/// Called when crushed
	/// </summary>
	protected override void Crushed() {
		base.Crushed();
		SingletonMonoBehaviour<RobotManager>.Instance.Delete(this);
	}

	/// <summary>
	/// Death handling
	/// </summary>
	protected override void CharacterDead() {
		base.CharacterDead();
		SingletonMonoBehaviour<RobotManager>.Instance.Delete(this);
	}
}
