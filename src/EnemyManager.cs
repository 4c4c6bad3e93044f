using System.Collections;
using UnityEngine;

/// <summary>
/// エネミー管理
/// </summary>
public class EnemyManager : SingletonMonoBehaviour<EnemyManager> {
	/// <summary>エネミーのプレハブのパス（CharacterBaseController.Type順）</summary>
	private static readonly string[] PrefabPaths = { null, "Enemy/WalkingEnemy", "Enemy/FloatingEnemy", "Enemy/SnapEnemy", "Enemy/BoringEnemy", "Enemy/DestructionEnemy" };

	/// <summary>エネミー（IDが添字、削除された所はnull）</summary>
	private CharacterBaseController[] enemyControllers = new CharacterBaseController[0];

	/// <summary>生成したフレーム（Start前のエネミーは更新しない）</summary>
	private int[] createdFrames = new int[0];

	/// <summary>エネミーの数（出現ブロックからのエネミーは数えない）</summary>
	private int enemyCount = 0;

	/// <summary>エネミーのプレハブ</summary>
	private GameObject[] prefabs = new GameObject[PrefabPaths.Length];

	/// <summary>タイムストップ中か（前フレーム）</summary>
	private bool isTimeStop = false;

	/// <summary>消滅エフェクト</summary>
	private GameObject disappearanceEffect = null;

	/// <summary>
	/// エネミーを取得
	/// </summary>
	public CharacterBaseController[] EnemyControllers {
		get { return enemyControllers; }
	}

	/// <summary>
	/// エネミーの数を取得・設定
	/// </summary>
	public int EnemyCount {
		get { return enemyCount; }
		set { enemyCount = value; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		enemyControllers = new CharacterBaseController[0];
		createdFrames = new int[0];
		enemyCount = 0;
		isTimeStop = false;
	}

	/// <summary>
	/// ステージのエネミーを読み込む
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
	/// エネミーを生成する（ジェネレータから出すものは出現ブロックの制限付き）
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
	/// エネミーを削除する
	/// </summary>
	public void Delete(int id) {
		if (enemyControllers[id] != null) {
			UnityEngine.Object.Destroy(enemyControllers[id].gameObject);
		}
		enemyControllers[id] = null;
	}

	/// <summary>
	/// 倒したエネミーを消す（消滅エフェクト、倒した敵カウント、BONUSスコア）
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
	/// 全エネミーを消去する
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
	/// 更新
	/// </summary>
	private void Update() {
		if (SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause ||
			SingletonMonoBehaviour<StageManager>.Instance.IsStageClear || SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed) {
			return;
		}

		// タイムストップの開始・終了でアニメーションを止める・戻す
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
