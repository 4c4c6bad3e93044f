/*
 * Sets up and runs one stage of the game scene. Start pauses the stage objects, loads background
 * and music, resets stage state, creates the operation blocks and the player, then loads the
 * stage, robots and enemies in that order, waiting for each load before the next setup. It
 * subscribes to block-exhaustion, stage-success and stage-failure events, which show the result or
 * game over windows, and OnDestroy removes these subscriptions and calls the managers' cleanup.
 * GameStartSequence blocks UI input through the fade-in, an optional tutorial and the start
 * animation before unpausing, and Update keeps the pause button usable only during play and
 * periodically frees memory.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メインゲーム
/// </summary>
public class MainGame : MonoBehaviour {
	/// <summary>画面のUIのグラフィックレイキャスト</summary>
	[SerializeField]
	private GraphicRaycaster screenUIGraphicRaycaster = null;
	
	/// <summary>GAME STARTビュー</summary>
	[SerializeField]
	private GameObject gameStart = null;
	
	/// <summary>キャラクター画像</summary>
	[SerializeField]
	private SwitchSpriteController characterIconSprite = null;
	
	/// <summary>オペレーションブロック用キャンバス</summary>
	[SerializeField]
	private UnityEngine.Transform operationBlockCanvas = null;
	
	/// <summary>画面フェーダー</summary>
	[SerializeField]
	private ScreenFader screenFader = null;
	
	/// <summary>ポーズボタン</summary>
	[SerializeField]
	private CustomButton pauseButton = null;
	
	/// <summary>ポーズウィンドウ</summary>
	[SerializeField]
	private PauseController pauseWindow = null;
	
	/// <summary>ゲームオーバーコントローラー</summary>
	[SerializeField]
	private GameOverController gameOverController = null;
	
	/// <summary>リザルトウィンドウ</summary>
	[SerializeField]
	private ResultController resultWindow = null;

	/// <summary>エリアID</summary>
	[SerializeField]
	[Range(0, 9)]
	private int areaID = 0;
	
	/// <summary>ステージID</summary>
	[SerializeField]
	[Range(0, 20)]
	private int stageID = 0;

	/// <summary>チュートリアル画面</summary>
	[SerializeField]
	private GameObject tutorialWindow = null;

	/// <summary>アセットアンロード計測時間</summary>
	private float unloadAssetTime = 0f;
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake() {
		// Inspector values of 0 leave StageManager's area and stage as they are; only positive
		// values override them.
		if (areaID > 0) {
			SingletonMonoBehaviour<StageManager>.Instance.AreaID = areaID;
		}
		if (stageID > 0) {
			SingletonMonoBehaviour<StageManager>.Instance.StageID = stageID;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private IEnumerator Start() {
		SingletonMonoBehaviour<StageObjectManager>.Instance.Init();
		// Stage objects stay paused until GameStartSequence finishes.
		SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause = true;
		LoadBackGround();
		LoadBGM();

		SingletonMonoBehaviour<ApplicationManager>.Instance.IsInGame = true;

		// スコア初期化
		SingletonMonoBehaviour<StageManager>.Instance.Score = 0;
		// プレイ時間初期化
		SingletonMonoBehaviour<StageManager>.Instance.PlayTime = 0f;
		// ステージクリアのフラグを初期化
		SingletonMonoBehaviour<StageManager>.Instance.IsStageClear = false;
		// リザルトウィンドウ非表示
		this.resultWindow.gameObject.SetActive(false);
		SingletonMonoBehaviour<StageManager>.Instance.Reset();
		SingletonMonoBehaviour<OperationBlockManager>.Instance.Setup();
		SingletonMonoBehaviour<OperationBlockManager>.Instance.Create(true);
		
		// set character start position
		Vector2 characterPosition = new Vector2(SingletonMonoBehaviour<StageManager>.Instance.JsonData.playerPositionX + 1, SingletonMonoBehaviour<StageManager>.Instance.JsonData.playerPositionY);
		// Converts the stage's grid cell to a local position: x is (playerPositionX + 1) ×
		// GridSize − 576, and y is playerPositionY × −GridSize + 695, so larger rows sit lower on
		// screen.
		SingletonMonoBehaviour<PlayerManager>.Instance.Create(SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CurrentCharacter.CharacterID, new Vector2(characterPosition.x * ConstValues.GameConst.GridSize - 576f, characterPosition.y * -ConstValues.GameConst.GridSize + 695f));

		// Robot and enemy setup starts only after this stage load coroutine has completed.
		yield return StartCoroutine(SingletonMonoBehaviour<StageManager>.Instance.Load());

		// ロボット管理初期化
		SingletonMonoBehaviour<RobotManager>.Instance.Init();
		// ロボットを読み込む
		yield return StartCoroutine(SingletonMonoBehaviour<RobotManager>.Instance.Load());
		// ロボットジェネレータ管理初期化
		SingletonMonoBehaviour<RobotGeneratorManager>.Instance.Init();
		// ロボットジェネレータ設定
		SingletonMonoBehaviour<RobotGeneratorManager>.Instance.SetGenerator();
		// エネミー管理初期化
		SingletonMonoBehaviour<EnemyManager>.Instance.Init();
		// エネミーを読み込む
		yield return StartCoroutine(SingletonMonoBehaviour<EnemyManager>.Instance.Load());
		// エネミージェネレータ管理初期化
		SingletonMonoBehaviour<EnemyGeneratorManager>.Instance.Init();
		// エネミージェネレータ設定
		SingletonMonoBehaviour<EnemyGeneratorManager>.Instance.SetGenerator();
		// ファイア設定
		SingletonMonoBehaviour<FireManager>.Instance.SetFire();

		// オペレーションブロック全使用イベント
		SingletonMonoBehaviour<OperationBlockManager>.Instance.OnBlockOver += OnBlockOver;

		// ステージ成功時のイベント
		PlayerController.StageSuccess += StageSuccess;
		// ステージ失敗時のイベント
		PlayerController.StageFailed += StageFailed;
		
		// ポーズボタンを押した時
		pauseButton.onClick.AddListener(OnClickPauseButton);

		characterIconSprite.Set(SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CurrentCharacter.Index);

		SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StartInGame();

		screenFader.Disable = false;
		
		// ゲーム開始シーケンス
		StartCoroutine(GameStartSequence());
	}

	/// <summary>
	/// 破棄時処理
	/// </summary>
	private void OnDestroy() {
		// Each manager is null-checked before its cleanup runs, so teardown continues for the rest
		// when one instance is missing.
		if (SingletonMonoBehaviour<OperationBlockManager>.Instance != null) {
			SingletonMonoBehaviour<OperationBlockManager>.Instance.OnBlockOver -= OnBlockOver;
			SingletonMonoBehaviour<OperationBlockManager>.Instance.onDestroy();
		}
			
		if (SingletonMonoBehaviour<PlayerManager>.Instance != null) {
			SingletonMonoBehaviour<PlayerManager>.Instance.onDestroy();
		}
		
		if (SingletonMonoBehaviour<RobotGeneratorManager>.Instance != null) {
			SingletonMonoBehaviour<RobotGeneratorManager>.Instance.onDestroy();
		}
		
		if (SingletonMonoBehaviour<StageManager>.Instance != null) {
			SingletonMonoBehaviour<StageManager>.Instance.onDestroy();
		}
			
		if (SingletonMonoBehaviour<SoundManager>.Instance != null) {
			SingletonMonoBehaviour<SoundManager>.Instance.DestroySE();
		}
		
		if (SingletonMonoBehaviour<FireManager>.Instance != null) {
			SingletonMonoBehaviour<FireManager>.Instance.onDestroy();
		}
		
		// ステージ成功時のイベント
		PlayerController.StageSuccess -= StageSuccess;
		// ステージ失敗時のイベント
		PlayerController.StageFailed -= StageFailed;

		// The PlayerController events detached just above are static, so leaving them attached
		// would keep calling handlers on this destroyed object.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		// Disabled as soon as either the clear flag or the failed flag is set.
		pauseButton.interactable = !(SingletonMonoBehaviour<StageManager>.Instance.IsStageClear || SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed);
		
		// 一定時間ごとのアセットアンロード呼び出し
		unloadAssetTime += Time.deltaTime;
		// Accumulates frame time, so unused assets are unloaded every 10 seconds (about 600 frames
		// at 60 fps) and the count restarts.
		if (unloadAssetTime >= 10f) {
			Resources.UnloadUnusedAssets();
			unloadAssetTime = 0f;
		}

		if (Time.frameCount % 30 == 0) {
			// A full garbage collection is forced on every 30th frame, about twice a second at 60
			// fps.
			System.GC.Collect();
		}
	}

	/// <summary>
	/// ポーズボタンを押した時コールバック
	/// </summary>
	private void OnClickPauseButton() {
		// ポーズウィンドウ表示
		pauseWindow.Open();
	}

	/// <summary>
	/// ステージ成功時処理
	/// </summary>
	private void StageSuccess(object sender, EventArgs e) {
		SingletonMonoBehaviour<SoundManager>.Instance.FadeOutBGM(0.2f, 0.0f, true);
		
		// UI消去
		GameObject.Find("ScreenUICanvas/Guide").SetActive(false);

		// リザルトウィンドウ表示
		resultWindow.gameObject.SetActive(true);
		resultWindow.Open();

		// Clear data is saved after the result window is opened.
		SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.SaveClearStageData();
	}

	/// <summary>
	/// ステージ失敗時処理
	/// </summary>
	private void StageFailed(object sender, EventArgs e) {
		// リテンション解析
		SingletonMonoBehaviour<ApplicationManager>.Instance.Retention(string.Format("gameover_stage_{0}_{1}", SingletonMonoBehaviour<StageManager>.Instance.AreaID, SingletonMonoBehaviour<StageManager>.Instance.StageID));
		
		// 残機を減らす
		SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.SubtractLife();
		
		// ゲームオーバー表示
		gameOverController.Open(false);
		
		// Failure and block exhaustion both take a life and clear IsInGame. They differ in the
		// flag passed to gameOverController.Open (false here, true in OnBlockOver) and in the
		// retention event, which for area 2, stage 5 reads gameover_stage_2_5.
		SingletonMonoBehaviour<ApplicationManager>.Instance.IsInGame = false;
	}

	/// <summary>
	/// オペレーションブロック全使用時処理
	/// </summary>
	private void OnBlockOver(object sender, EventArgs e) {
		// 残機を減らす
		SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.SubtractLife();
		
		// ゲームオーバー表示
		gameOverController.Open(true);
		
		SingletonMonoBehaviour<ApplicationManager>.Instance.IsInGame = false;
	}

	/// <summary>
	/// ゲーム開始シーケンス
	/// </summary>
	private IEnumerator GameStartSequence() {
		// UI raycasts stay off through the fade-in, tutorial and start animation, so screen
		// buttons cannot be pressed before play begins.
		screenUIGraphicRaycaster.enabled = false;

		// フェードイン待ち
		yield return StartCoroutine(WaitFadeIn());
		
		yield return new WaitForSeconds(0.2f);

		// These locals shadow the inspector fields of the same name and hold StageManager's
		// values, which Awake overrides only when those fields are positive.
		int areaID = SingletonMonoBehaviour<StageManager>.Instance.AreaID;
		int stageID = SingletonMonoBehaviour<StageManager>.Instance.StageID;

		StageData data = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.GetUserStageData(areaID, stageID);
		// チュートリアルがあって、クリアしていない場合は表示する
		if (data.TutorialID != -1 && !data.IsClear) {
			// チュートリアル画面生成
			GameObject tutorial = GameObject.Instantiate(tutorialWindow);
			tutorial.name = "Tutorial";

			// チュートリアルコントローラーを設定
			TutorialController ctrl = tutorial.GetComponent<TutorialController>();
			// Open receives the stage's tutorial ID, and the tutorial sequence is awaited before
			// the play data is saved and the start animation runs.
			ctrl.Open(data.TutorialID);

			// シーケンス待ち
			yield return StartCoroutine(ctrl.Sequence());
		}
		
		SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.SavePlayStageData();
		
		// ゲーム開始アニメーション待ち
		yield return StartCoroutine(WaitGameStartAnimation());
		
		// Unpausing happens only after the start animation on layer 0 has finished.
		SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause = false;

		screenUIGraphicRaycaster.enabled = true;
	}
	
	/// <summary>
	/// フェードイン待ち
	/// </summary>
	private IEnumerator WaitFadeIn() {
		// Checks every frame until the fader's Time reaches 0 or below.
		yield return new WaitUntil(() => (screenFader.Time <= 0f));
	}

	/// <summary>
	/// ゲーム開始アニメーション待ち
	/// </summary>
	private IEnumerator WaitGameStartAnimation() {
		// GAME STARTビュー表示
		this.gameStart.SetActive(true);
		// アニメーション待ち
		yield return new WaitForAnimation(this.gameStart.GetComponent<Animator>(), 0);
	}

	/// <summary>
	/// バックグラウンド読み込み
	/// </summary>
	private void LoadBackGround() {
		// Stages above 10 use variant 2: area 3, stage 12 loads bg_3_2, while stage 10 loads
		// bg_3_1.
		string bgPath = "bg_" + SingletonMonoBehaviour<StageManager>.Instance.AreaID + "_" + (SingletonMonoBehaviour<StageManager>.Instance.StageID > 10 ? 2 : 1);
		GameObject backGroundPrefab = Resources.Load(bgPath) as GameObject;

		if (backGroundPrefab != null) {
			GameObject backGround = GameObject.Instantiate(backGroundPrefab);
			backGround.transform.SetParent(this.operationBlockCanvas, false);
			backGround.name = "BackGround";
		}
		else {
			// Falls back to bg_1_1 when the stage's background is missing; this instance is
			// parented the same way but keeps its default name.
			GameObject background = GameObject.Instantiate(Resources.Load("bg_1_1") as GameObject);
			background.transform.SetParent(this.operationBlockCanvas, false);
		}
		backGroundPrefab = null;
		Resources.UnloadAsset(backGroundPrefab);
	}
	
	/// <summary>
	/// BGM読み込み
	/// </summary>
	private void LoadBGM() {
		// D2 pads the area to two digits, so area 3 gives BGM_03.
		string bgmPath = string.Format("BGM_{0:D2}", SingletonMonoBehaviour<StageManager>.Instance.AreaID);
		AudioClip bgmAudioClip = Resources.Load(bgmPath) as AudioClip;

		if (bgmAudioClip != null) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(bgmAudioClip);
		}
		else {
			// Missing area music falls back to BGM_01 and logs a warning.
			bgmAudioClip = Resources.Load("BGM_01") as AudioClip;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(bgmAudioClip);
			Debug.LogWarning("BGMが見つかりませんでした");
		}
	}
}
