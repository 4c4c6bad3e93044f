using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Robot manager
/// </summary>
public class RobotManager : SingletonMonoBehaviour<RobotManager> {
	/// <summary>Robots</summary>
	private List<RobotController> robotControllers = new List<RobotController>();

	/// <summary>Frame each was created in (a robot is not updated before its Start)</summary>
	private Dictionary<RobotController, int> createdFrames = new Dictionary<RobotController, int>();

	/// <summary>Robot prefab</summary>
	private GameObject robotPrefab = null;

	/// <summary>The robots on the stage.</summary>
	public List<RobotController> RobotControllers {
		get { return robotControllers; }
	}

	/// <summary>
	/// Initialization
	/// </summary>
	public void Init() {
		robotControllers.Clear();
		createdFrames.Clear();
	}

	/// <summary>
	/// Loads the robot
	/// </summary>
	public IEnumerator Load() {
		robotPrefab = Resources.Load("Robot") as GameObject;
		yield return null;
	}

	/// <summary>
	/// Creates a robot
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
	/// Deletes a robot
	/// </summary>
	public void Delete(RobotController robot) {
		robotControllers.Remove(robot);
		createdFrames.Remove(robot);
		SingletonMonoBehaviour<PlayerManager>.Instance.SkillRobotCount--;
		UnityEngine.Object.Destroy(robot.gameObject);
	}

	/// <summary>
	/// Removes all robots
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
	/// Update
	/// </summary>
	private void Update() {
		if (SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause ||
			SingletonMonoBehaviour<StageManager>.Instance.IsStageClear || SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed) {
			return;
		}

		// Drop the robots that went away with the scene
		robotControllers.RemoveAll(robot => robot == null);

		foreach (RobotController robot in robotControllers.ToArray()) {
			if (createdFrames[robot] != Time.frameCount) {
				robot.update();
			}
		}
	}
}
