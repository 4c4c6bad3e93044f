using UnityEngine;

/// <summary>
/// プレイヤー管理
/// </summary>
public class PlayerManager : SingletonMonoBehaviour<PlayerManager> {
	/// <summary>プレイヤー</summary>
	private PlayerController playerController = null;

	/// <summary>スキルで出したロボットの数</summary>
	private int skillRobotCount = 0;

	public PlayerController PlayerController {
		get { return playerController; }
	}

	public int SkillRobotCount {
		get { return skillRobotCount; }
		set { skillRobotCount = value; }
	}

	/// <summary>
	/// プレイヤー生成: the character prefab under BlockCanvas, its feet at position
	/// </summary>
	/// <param name="characterID">キャラクターID</param>
	/// <param name="position">位置</param>
	public void Create(string characterID, Vector2 position) {
		GameObject prefab = Resources.Load("Player") as GameObject;
		GameObject player = Instantiate(prefab, SingletonMonoBehaviour<StageManager>.Instance.BlockCanvas) as GameObject;
		player.name = "Player";
		player.transform.localPosition = position;

		playerController = player.GetComponent<PlayerController>();
		playerController.ID = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CharacterDataList[characterID].Index;
		playerController.Animator = player.GetComponent<Animator>();
		playerController.BoundCollision = player.GetComponent<BoundCollision>();
		playerController.BoundCollision.UpdateCollision();
		skillRobotCount = 0;
	}

	/// <summary>
	/// インゲーム終了時の破棄
	/// </summary>
	public void onDestroy() {
		playerController = null;
		skillRobotCount = 0;
	}
}
