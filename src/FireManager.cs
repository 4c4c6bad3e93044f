/*
 * Places one fire for each stage entry under the block canvas. Each frame while play is running,
 * it checks the player against every fire and kills the player on the first hit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fire manager (a player who touches fire burns to death)
/// </summary>
public class FireManager : SingletonMonoBehaviour<FireManager> {
	/// <summary>Fire collisions</summary>
	private List<BoundCollision> fireList = new List<BoundCollision>();

	/// <summary>
	/// Places the stage's fires
	/// </summary>
	public void SetFire() {
		// Cleared first so a later SetFire does not keep fires from an earlier call.
		fireList.Clear();
		GameObject prefab = Resources.Load("Fire") as GameObject;

		foreach (StageJsonData.PositionJson fire in SingletonMonoBehaviour<StageManager>.Instance.JsonData.fires) {
			GameObject obj = Instantiate(prefab) as GameObject;
			obj.transform.SetParent(SingletonMonoBehaviour<StageManager>.Instance.BlockCanvas, false);
			obj.transform.localPosition = StageManager.GetCellPosition(fire.x, fire.y);

			BoundCollision boundCollision = obj.GetComponent<BoundCollision>();
			// Bounds are refreshed after localPosition is set, so the stored collision sits on the
			// fire's cell.
			boundCollision.UpdateCollision();
			fireList.Add(boundCollision);
		}
	}

	/// <summary>
	/// Cleanup on destroy
	/// </summary>
	public void onDestroy() {
		fireList.Clear();
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update() {
		if (SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause ||
			SingletonMonoBehaviour<StageManager>.Instance.IsStageClear || SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed) {
			return;
		}

		PlayerController player = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController;
		// A dead player is skipped, so a death is not applied again.
		if (player == null || player.State == CharacterBaseController.Status.Dead) {
			return;
		}

		foreach (BoundCollision fire in fireList) {
			if (fire != null && player.BoundCollision.IsHitCollision(fire, ConstValues.GameConst.MoveDir.Down)) {
				player.Damage(PlayerController.Dead.Fire);
				// Returns after the first hit, so Damage is called at most once per frame.
				return;
			}
		}
	}
}
