using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ロボット管理
/// </summary>
public class RobotManager : SingletonMonoBehaviour<RobotManager> {
	/// <summary>ロボット</summary>
	private List<RobotController> robotControllers = new List<RobotController>();

	/// <summary>生成したフレーム（Start前のロボットは更新しない）</summary>
	private Dictionary<RobotController, int> createdFrames = new Dictionary<RobotController, int>();

	/// <summary>ロボットのプレハブ</summary>
	private GameObject robotPrefab = null;

	/// <summary>The robots on the stage.</summary>
	public List<RobotController> RobotControllers {
		get { return robotControllers; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		robotControllers.Clear();
		createdFrames.Clear();
	}

	/// <summary>
	/// ロボットを読み込む
	/// </summary>
	public IEnumerator Load() {
		robotPrefab = Resources.Load("Robot") as GameObject;
		yield return null;
	}

	/// <summary>
	/// ロボットを生成する
	/// </summary>
	public void Create(Vector2 position, CharacterBaseController.Dir dir) {
		GameObject obj = Instantiate(robotPrefab) as GameObject;
		obj.transform.SetParent(SingletonMonoBehaviour<StageManager>.Instance.BlockCanvas, false);
		obj.transform.localPosition = position;

		RobotController ctrl = obj.GetComponent<RobotController>();
		ctrl.Animator = obj.GetComponent<Animator>();
		ctrl.BoundCollision = obj.GetComponent<BoundCollision>();
		ctrl.BoundCollision.UpdateCollision();
		if (dir == CharacterBaseController.Dir.Left) {
			ctrl.Direction = CharacterBaseController.Dir.Left;
			ctrl.MoveDirection = ConstValues.GameConst.MoveDir.Left;
		}

		robotControllers.Add(ctrl);
		createdFrames[ctrl] = Time.frameCount;
		SingletonMonoBehaviour<PlayerManager>.Instance.SkillRobotCount++;
	}

	/// <summary>
	/// ロボットを削除する
	/// </summary>
	public void Delete(RobotController robot) {
		robotControllers.Remove(robot);
		createdFrames.Remove(robot);
		SingletonMonoBehaviour<PlayerManager>.Instance.SkillRobotCount--;
		UnityEngine.Object.Destroy(robot.gameObject);
	}

	/// <summary>
	/// 全ロボットを消去する
	/// </summary>
	public new IEnumerator Destroy() {
		foreach (RobotController robot in robotControllers) {
			if (robot != null) {
				UnityEngine.Object.Destroy(robot.gameObject);
			}
		}
		Init();

		yield return null;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		if (SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause ||
			SingletonMonoBehaviour<StageManager>.Instance.IsStageClear || SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed) {
			return;
		}

		// シーンと共に消えたロボットは外す
		robotControllers.RemoveAll(robot => robot == null);

		foreach (RobotController robot in robotControllers.ToArray()) {
			if (createdFrames[robot] != Time.frameCount) {
				robot.update();
			}
		}
	}
}
