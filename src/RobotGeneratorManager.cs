using System;
using UnityEngine;

/// <summary>
/// ロボットジェネレータ管理（Character_03のスキルでプレイヤーの所にロボットを出す）
/// </summary>
public class RobotGeneratorManager : SingletonMonoBehaviour<RobotGeneratorManager> {
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		ActiveSkillController.SkillInvoked -= SkillInvoked;
	}

	/// <summary>
	/// ジェネレータ設定
	/// </summary>
	public void SetGenerator() {
		if (SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CurrentCharacter.CharacterID == "Character_03") {
			ActiveSkillController.SkillInvoked += SkillInvoked;
		}
	}

	/// <summary>
	/// 破棄時処理
	/// </summary>
	public void onDestroy() {
		ActiveSkillController.SkillInvoked -= SkillInvoked;
	}

	/// <summary>
	/// スキルが呼び出された時の処理
	/// </summary>
	private void SkillInvoked(object sender, EventArgs e) {
		PlayerController player = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController;
		SingletonMonoBehaviour<RobotManager>.Instance.Create(player.transform.localPosition, player.Direction);
	}
}
