using System;
using UnityEngine;

/// <summary>
/// Robot generator manager (Character_03's skill makes a robot where the player is)
/// </summary>
public class RobotGeneratorManager : SingletonMonoBehaviour<RobotGeneratorManager> {
	/// <summary>
	/// Initialization
	/// </summary>
	public void Init() {
		ActiveSkillController.SkillInvoked -= SkillInvoked;
	}

	/// <summary>
	/// Generator setup
	/// </summary>
	public void SetGenerator() {
		if (SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CurrentCharacter.CharacterID == "Character_03") {
			ActiveSkillController.SkillInvoked += SkillInvoked;
		}
	}

	/// <summary>
	/// Cleanup on destroy
	/// </summary>
	public void onDestroy() {
		ActiveSkillController.SkillInvoked -= SkillInvoked;
	}

	/// <summary>
	/// Called when the skill is invoked
	/// </summary>
	private void SkillInvoked(object sender, EventArgs e) {
		PlayerController player = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController;
		SingletonMonoBehaviour<RobotManager>.Instance.Create(player.transform.localPosition, player.Direction);
	}
}
