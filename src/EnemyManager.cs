using System.Collections;
using UnityEngine;

/// <summary>
/// Enemy manager
/// </summary>
public class EnemyManager : SingletonMonoBehaviour<EnemyManager> {
	/// <summary>Enemy prefab paths (in CharacterBaseController.Type order)</summary>
	private static readonly string[] PrefabPaths = { null, "Enemy/WalkingEnemy", "Enemy/FloatingEnemy", "Enemy/SnapEnemy", "Enemy/BoringEnemy", "Enemy/DestructionEnemy" };

	/// <summary>Enemies (indexed by ID, null where deleted)</summary>
	private CharacterBaseController[] enemyControllers = new CharacterBaseController[0];

	/// <summary>Frame each was created in (an enemy is not updated before its Start)</summary>
	private int[] createdFrames = new int[0];

	/// <summary>Number of enemies (enemies from appearance blocks are not counted)</summary>
	private int enemyCount = 0;

	/// <summary>Enemy prefabs</summary>
	private GameObject[] prefabs = new GameObject[PrefabPaths.Length];

	/// <summary>Whether time was stopped (previous frame)</summary>
	private bool isTimeStop = false;

	/// <summary>Disappearance effect</summary>
	private GameObject disappearanceEffect = null;

	/// <summary>
	/// Gets the enemies
	/// </summary>
	public CharacterBaseController[] EnemyControllers {
		get { return enemyControllers; }
	}

	/// <summary>
	/// Gets or sets the number of enemies
	/// </summary>
	public int EnemyCount {
		get { return enemyCount; }
		set { enemyCount = value; }
	}

	/// <summary>
	/// Initialization
	/// </summary>
	public void Init() {
		enemyControllers = new CharacterBaseController[0];
		createdFrames = new int[0];
		enemyCount = 0;
		isTimeStop = false;
	}

	/// <summary>
	/// Loads the stage's enemies
	/// </summary>
	public IEnumerator Load() {
		for (int i = 1; i < PrefabPaths.Length; i++) {
			prefabs[i] = Resources.Load(PrefabPaths[i]) as GameObject;
		}
		disappearanceEffect = Resources.Load("Effect/Disappearance") as GameObject;

		foreach (StageJsonData.EnemyJson enemy in SingletonMonoBehaviour<StageManager>.Instance.JsonData.enemies) {
			CharacterBaseController ctrl = Create((CharacterBaseController.Type)enemy.type, StageManager.GetCellPosition(enemy.x, enemy.y), null);
			if (enemy.dir == (int)CharacterBaseController.Dir.Left) {
				ctrl.Direction = CharacterBaseController.Dir.Left;
				ctrl.MoveDirection = ConstValues.GameConst.MoveDir.Left;
			}
		}
		enemyCount = SingletonMonoBehaviour<StageManager>.Instance.JsonData.enemies.Count;

		yield return null;
	}

	/// <summary>
	/// Creates an enemy (one from a generator gets the appearance block restriction)
	/// </summary>
	public CharacterBaseController Create(CharacterBaseController.Type type, Vector2 position, EnemyGeneratorController generator) {
		GameObject obj = Instantiate(prefabs[(int)type]) as GameObject;
		obj.transform.SetParent(SingletonMonoBehaviour<StageManager>.Instance.BlockCanvas, false);
		obj.transform.localPosition = position;

		CharacterBaseController ctrl = obj.GetComponent<CharacterBaseController>();
		ctrl.ID = enemyControllers.Length;
		ctrl.CharacterType = type;
		ctrl.Animator = obj.GetComponent<Animator>();
		ctrl.BoundCollision = obj.GetComponent<BoundCollision>();
		ctrl.BoundCollision.UpdateCollision();
		ctrl.DisappearanceEffect = disappearanceEffect;

		if (generator != null) {
			if (ctrl is FloatingEnemyController) {
				((FloatingEnemyController)ctrl).IsAppearanceBlock = true;
				((FloatingEnemyController)ctrl).GeneratorController = generator;
			}
			else if (ctrl is BoringEnemyController) {
				((BoringEnemyController)ctrl).IsAppearanceBlock = true;
				((BoringEnemyController)ctrl).GeneratorController = generator;
			}
		}

		System.Array.Resize(ref enemyControllers, enemyControllers.Length + 1);
		System.Array.Resize(ref createdFrames, createdFrames.Length + 1);
		enemyControllers[ctrl.ID] = ctrl;
		createdFrames[ctrl.ID] = Time.frameCount;
		return ctrl;
	}

	/// <summary>
	/// Deletes an enemy
	/// </summary>
	public void Delete(int id) {
		if (enemyControllers[id] != null) {
			UnityEngine.Object.Destroy(enemyControllers[id].gameObject);
		}
		enemyControllers[id] = null;
	}

	/// <summary>
	/// Removes a defeated enemy (disappearance effect, defeated enemy count, BONUS score)
	/// </summary>
	public void Strike(CharacterBaseController enemy) {
		SingletonMonoBehaviour<StageManager>.Instance.CreateEffect(enemy.DisappearanceEffect, enemy.transform.localPosition);
		SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StrikeEnemy(enemy.CharacterType);
		SingletonMonoBehaviour<StageManager>.Instance.AddScore(100, false);

		EnemyCount--;
		if (EnemyCount <= 0) {
			EnemyCount = 0;
		}

		Delete(enemy.ID);
	}

	/// <summary>
	/// Removes all enemies
	/// </summary>
	public new IEnumerator Destroy() {
		for (int i = 0; i < enemyControllers.Length; i++) {
			if (enemyControllers[i] != null) {
				UnityEngine.Object.Destroy(enemyControllers[i].gameObject);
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

		// Stop the animations when time stop starts and restore them when it ends
		bool timeStop = SingletonMonoBehaviour<StageObjectManager>.Instance.IsTimeStop;
		bool isChangeTimeStop = (timeStop != isTimeStop);
		isTimeStop = timeStop;

		for (int i = 0; i < enemyControllers.Length; i++) {
			if (enemyControllers[i] == null || createdFrames[i] == Time.frameCount) {
				continue;
			}

			if (isChangeTimeStop) {
				enemyControllers[i].TimeStop(timeStop);
			}
			enemyControllers[i].update();
		}
	}
}
