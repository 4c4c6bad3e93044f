using UnityEngine;

/// <summary>
/// Player manager
/// </summary>
public class PlayerManager : SingletonMonoBehaviour<PlayerManager> {
	/// <summary>Player</summary>
	private PlayerController playerController = null;

	/// <summary>Number of robots made by the skill</summary>
	private int skillRobotCount = 0;

	public PlayerController PlayerController {
		get { return playerController; }
	}

	public int SkillRobotCount {
		get { return skillRobotCount; }
		set { skillRobotCount = value; }
	}

	/// <summary>
	/// Creates the player: the character prefab under BlockCanvas, its feet at position
	/// </summary>
	/// <param name="characterID">Character ID</param>
	/// <param name="position">Position</param>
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
	/// Cleanup when the in-game play ends
	/// </summary>
	public void onDestroy() {
		playerController = null;
		skillRobotCount = 0;
	}
}
