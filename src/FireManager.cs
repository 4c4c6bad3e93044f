using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ファイア管理（触れたプレイヤーは燃えて死亡する）
/// </summary>
public class FireManager : SingletonMonoBehaviour<FireManager> {
	/// <summary>ファイアの当たり判定</summary>
	private List<BoundCollision> fireList = new List<BoundCollision>();

	/// <summary>
	/// ステージのファイアを配置する
	/// </summary>
	public void SetFire() {
		fireList.Clear();
		GameObject prefab = Resources.Load("Fire") as GameObject;

		foreach (StageJsonData.PositionJson fire in SingletonMonoBehaviour<StageManager>.Instance.JsonData.fires) {
			GameObject obj = Instantiate(prefab) as GameObject;
			obj.transform.SetParent(SingletonMonoBehaviour<StageManager>.Instance.BlockCanvas, false);
			obj.transform.localPosition = StageManager.GetCellPosition(fire.x, fire.y);

			BoundCollision boundCollision = obj.GetComponent<BoundCollision>();
			boundCollision.UpdateCollision();
			fireList.Add(boundCollision);
		}
	}

	/// <summary>
	/// 破棄時処理
	/// </summary>
	public void onDestroy() {
		fireList.Clear();
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		if (SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause ||
			SingletonMonoBehaviour<StageManager>.Instance.IsStageClear || SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed) {
			return;
		}

		PlayerController player = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController;
		if (player == null || player.State == CharacterBaseController.Status.Dead) {
			return;
		}

		foreach (BoundCollision fire in fireList) {
			if (fire != null && player.BoundCollision.IsHitCollision(fire, ConstValues.GameConst.MoveDir.Down)) {
				player.Damage(PlayerController.Dead.Fire);
				return;
			}
		}
	}
}
