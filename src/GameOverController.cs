/*
 * Shows the game-over screen and sends the player to a retry, to the area map, or to a rewarded
 * video for an extra life. Open ends the in-game session, updates the game-over and interstitial
 * counters, and picks the sprite; the game-over sprite index is the death type plus five per
 * character, so character 2 with death type 1 uses sprite 11. EnterSequence then plays three
 * animations in turn and decides whether an interstitial is shown there. Input is gated by
 * graphicRaycaster: it stays off while animations, ads, popups or fades run, and the sequence, the
 * ad callbacks, WaitClosePopup or StateChanged turn it back on. Ad results arrive through the
 * callback methods, which set flags that the coroutines poll.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using IgaworksUnityAOS;

/// <summary>
/// ゲームオーバー操作クラス
/// </summary>
public class GameOverController : MonoBehaviour
{
	/// <summary>フェードマネージャー</summary>
	[SerializeField] ScreenFader screenFader;


	/// <summary>ゲームオーバーキャラクター</summary>
	[SerializeField] SwitchSpriteController gameOverCharacter;

	/// <summary>キャラクターイラスト</summary>
	[SerializeField] SwitchSpriteController characterIllust;


	/// <summary>キャンバス</summary>
	[SerializeField] Canvas canvas;

	/// <summary>キャンバスレイキャスト</summary>
	[SerializeField] GraphicRaycaster graphicRaycaster;


	/// <summary>アニメーター</summary>
	[SerializeField] Animator animator;

	/// <summary>キャラクターアニメーター</summary>
	[SerializeField] Animator characterAnimator;

	/// <summary>減算アニメーター</summary>
	[SerializeField] Animator subtractAnimator;


	/// <summary>ライフゼロコントローラ</summary>
	[SerializeField] LifeEmptyController lifeEmptyController;


	/// <summary>広告ボタン</summary>
	[SerializeField] CustomButton adsButton;

	/// <summary>はいボタン</summary>
	[SerializeField] CustomButton yesButton;

	/// <summary>いいえボタン</summary>
	[SerializeField] CustomButton noButton;


	/// <summary>炎オブジェクト</summary>
	[SerializeField] GameObject fire;


	/// <summary>アイテム獲得</summary>
	[SerializeField] ItemGet itemGetController;



	/// <summary>広告マネージャ</summary>
	AdfurikunMovieRewardUtility adfurikunMovieRewardUtility;

	/// <summary>インタースティシャル表示フラグ</summary>
	bool isShowInterstitial = false;

	/// <summary>広告マネージャ</summary>
	AdfurikunMovieInterstitialUtility adfurikunMovieInterstitialUtility;

	/// <summary>ビデオ表示終了</summary>
	bool isFinishInterstitial = false;



	/// <summary>ゲームオーバー回数</summary>
	int gameoverCount;

	/// <summary>リトライ処理フラグ</summary>
	bool isRetry = false;

	/// <summary>ブロックオーバー表示フラグ</summary>
	bool isBlockOver = false;




	/// <summary>広告受信完了フラグ</summary>
	bool isInterstitialReady = false;

	/// <summary>インタースティシャルの閉じるボタンが押されたか</summary>
	bool isCloseInterstitial = false;




	/// <summary>
	/// 初期処理
	/// </summary>
	void Start()
	{
		// ゲームオーバー：広告ボタン
		adsButton.onClick.AddListener(OnClickAdsButton);

		// ゲームオーバー：はいボタン
		yesButton.onClick.AddListener(OnClickYesButton);

		// ゲームオーバー：いいえボタン
		noButton.onClick.AddListener(OnClickNoButton);


		// 広告ボタンを非アクティブにする
		adsButton.gameObject.SetActive(false);


		// 炎オブジェクトを非アクティブにする
		fire.SetActive(false);


		// ゲームオーバーキャンバスを無効化する
		canvas.enabled = false;

		// キャンバスレイキャストを無効化する
		graphicRaycaster.enabled = false;


		// キャラクター番号を取得する
		int	characterIndex = ApplicationManager.Instance.UserData.CurrentCharacter.Index;

		// キャラクターイラストスプライトを切り替える
		characterIllust.Set(characterIndex);



		// 遷移状況通知時イベントを登録する
		TransitionManager.Instance.TransitionMainGame.StateChanged += StateChanged;
	}


	/// <summary>
	/// 後始末
	/// </summary>
	void OnDestroy()
	{
		// リスナーをすべて削除する
		adsButton.onClick.RemoveAllListeners();
		// The yes and no buttons also drop their listeners, pairing with the AddListener calls
		// made in Start.
		yesButton.onClick.RemoveAllListeners();
		noButton.onClick.RemoveAllListeners();


		// 遷移管理クラスが存在しているなら
		if (TransitionManager.Instance != null)
		{
			// 遷移状況通知時イベントを削除する
			TransitionManager.Instance.TransitionMainGame.StateChanged -= StateChanged;
		}
	}


	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// ライフが0なら
		if (ApplicationManager.Instance.UserData.PlayerLife == 0)
		{
			// 広告ボタンをアクティブにする
			adsButton.gameObject.SetActive(true);
		}
		else
		{
			// 広告ボタンを非アクティブにする
			adsButton.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// ゲームオーバー表示する
	/// </summary>
	public void Open(bool isBlockOver = false)
	{
		// ゲーム終了する
		ApplicationManager.Instance.UserData.EndInGame();


		// インタースティシャルフラグが無効なら
		if (!ApplicationManager.Instance.UserData.IsReleasedInterstitial)
		{
			// ゲームオーバー回数を取得する
			this.gameoverCount = ApplicationManager.Instance.UserData.GameOverCount + 1;

			// インタースティシャル表示を判定する
			this.isShowInterstitial = ApplicationManager.Instance.UserData.AddInterstitialCount(false);
		}


		// ゲームオーバー回数を加算する
		ApplicationManager.Instance.UserData.AddGameOverCount();


		// ゲームオーバーキャンバスを有効化する
		canvas.enabled = true;


		// プレイヤーの死亡種類を取得する
		PlayerController.Dead deadType = PlayerManager.Instance.PlayerController.DeadType;

		// キャラクターの番号を取得する
		int characterIndex = ApplicationManager.Instance.UserData.CurrentCharacter.Index;

		// ゲームオーバーキャラクタースプライトを切り替える
		gameOverCharacter.Set((int)deadType + characterIndex * 5);


		// プレイヤーの死亡種類が炎なら
		if (PlayerManager.Instance.PlayerController.DeadType == PlayerController.Dead.Fire)
		{
			// 炎をアクティブにする
			fire.SetActive(true);
		}


		// ブロックにより死亡であるか
		this.isBlockOver = isBlockOver;


		// The coroutine starts only after the canvas, sprite and fire are set, so the Enter
		// animation plays over a filled-in screen. isBlockOver has to be stored first, because the
		// coroutine reads that field to choose its character clip.
		StartCoroutine(EnterSequence());
	}


	/// <summary>
	/// 開始（コルーチン）
	/// </summary>
	IEnumerator EnterSequence()
	{
		// アニメーションを再生する
		animator.Play("Enter");

		// １フレーム待つ
		yield return null;

		// アニメーション再生終了まで待つ
		yield return new WaitForAnimation(animator, 0);


		// インタースティシャルを表示するかどうか
		bool isShow = false;


		// インタースティシャルフラグが無効なら
		if (!ApplicationManager.Instance.UserData.IsReleasedInterstitial)
		{
			// 広告表示を判定する
			if (this.isShowInterstitial)
			{
				// 通常インタースティシャル回数を加算する
				ApplicationManager.Instance.UserData.NormalInterstitialCount++;

				// データをセーブする
				DataManager.SaveData();
			}
			else { isShow = ApplicationManager.Instance.UserData.AddNormalInterstitialCount(); }
		}


		// インタースティシャルを表示しないなら
		if (!isShow)
		{
			// ゲームオーバー操作を有効化する
			graphicRaycaster.enabled = true;
		}



		// キャラクターアニメーターを有効化する
		characterAnimator.enabled = true;

		// アニメーションを再生する
		string clipName = isBlockOver ? "Block_Enter" : "Chara_Enter";	// ブロックにより死亡であるか
		// Block_Enter plays when Open was called with isBlockOver true, and Chara_Enter plays
		// otherwise. When no interstitial is pending, the raycaster is already on here, so the
		// buttons can be pressed while this animation runs.
		characterAnimator.Play(clipName);


		// １フレーム待つ
		yield return null;

		// アニメーション再生終了まで待つ
		yield return new WaitForAnimation(characterAnimator, 0);



		// 減算アニメーションを再生する
		subtractAnimator.Play("Enter");

		// １フレーム待つ
		yield return null;

		// アニメーション再生終了まで待つ
		yield return new WaitForAnimation(subtractAnimator, 0);



		// インタースティシャル表示がオンで、オンラインであるなら
		if (isShow && NetworkChecker.IsNetworkConnecting())
		{
			// This block is reached only when isShow is true. In that case the raycaster was left
			// off above and is turned on at the end of this block, once the half-second pause, the
			// ad and its close have passed.
			yield return new WaitForSeconds(0.5f);

			Debug.Log(" === インターステイシャル表示 ===");

			// Adfurikunのインスタンスを取得し、インタースティシャルを表示する
			GameObject.Find ("AdfurikunUtility").GetComponent<AdfurikunUtility>().showIntersAd (gameObject, 0);

			// 条件を満たすまでレイキャストを待機
			yield return new WaitUntil(() => { return isCloseInterstitial; });

			// 広告解除ボタンを表示する
			ApplicationManager.Instance.IsShowAdsReleaseButton = true;

			// レイキャストを有効する
			graphicRaycaster.enabled = true;
		}
	}






	/// <summary>
	/// 広告ボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickAdsButton()
	{
		// ネットワークに接続しているなら
		if (NetworkChecker.IsNetworkConnecting())
		{
			// ゲームオーバー操作を無効化する
			graphicRaycaster.enabled = false;

			// ゲームオーバー広告ボタンを操作を無効化する
			adsButton.interactable = false;


			// The raycaster and the ads button are both disabled before the coroutine starts, so a
			// second tap cannot start another video. FAILED_PLAYING turns both back on, and
			// FINISHED_PLAYING restores the raycaster through WaitClosePopup.
			StartCoroutine(ShowRewardMovie());
		}
		else
		{
			// ネットワークエラーを開く
			NetworkChecker.OpenNetworkError();
		}
	}




	/// <summary>
	/// ムービー報酬の表示
	/// </summary>
	IEnumerator ShowRewardMovie()
	{
		// 広告マネージャを取得する
		GameObject obj = GameObject.Find("AdfurikunMovieRewardUtility");


		// 広告マネージャが存在するなら
		if (obj != null)
		{
			// クラスを取得する
			adfurikunMovieRewardUtility = obj.GetComponent<AdfurikunMovieRewardUtility>();

			// 動画表示元を設定する
			adfurikunMovieRewardUtility.setMovieRewardSrcObject (gameObject);
		}


		// 一時停止する
		yield return null;


		// 広告クラスが存在するなら
		if (adfurikunMovieRewardUtility != null)
		{
			// BGMを一時停止する
			SoundManager.Instance.PauseBGM();


			// Adfurikunのビデオリワードを呼びます
			adfurikunMovieRewardUtility.playMovieReward();
		}


		// Ad-Brix
		IgaworksUnityPluginAOS.Adbrix.retention("reward_play_gameover");
	} 




	/// <summary>
	/// ムービー報酬時に呼び出される
	/// </summary>
	/// <param name="vars">広告状態情報</param>
	void MovieRewardCallback(ArrayList vars)
	{
		// vars carries the status as a boxed int at index 0, then the zone id and the ad network
		// key as strings. Any other layout makes these casts throw.
		int	status = (int)vars[0];

		string zoneId = (string)vars[1];

		string adnetworkKey = (string)vars[2];


		// 広告再生ステータス
		switch ((AdfurikunMovieRewardUtility.ADF_MovieStatus)status)
		{
		// 広告の準備完了
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARE_SUCCESS:
			Debug.Log("PrepareSuccess");
			break;

		// 広告表示開始
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.START_PLAYING:
			Debug.Log("StartPlaying");
			break;


		// 広告の再生終了
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISHED_PLAYING:
			// A finished video resumes the BGM paused in ShowRewardMovie, grants one life and
			// forces portrait orientation. If this game over had scheduled an interstitial,
			// GameOverCount is set to 4 and saved, and isShowInterstitial is cleared, so
			// WaitForFadeOut skips that interstitial.
			Debug.Log("FinishedPlaying");


			// BGMを再開する
			SoundManager.Instance.ResumeBGM();


			// ライフを加算する
			ApplicationManager.Instance.UserData.AddLife(1, false);


			// 画面の向きを設定する
			Screen.orientation = ScreenOrientation.Portrait;



			// インタースティシャルフラグが無効なら
			if (!ApplicationManager.Instance.UserData.IsReleasedInterstitial && this.isShowInterstitial)
			{
				// ゲームオーバー回数を設定する
				ApplicationManager.Instance.UserData.GameOverCount = 4;

				// データをセーブする
				DataManager.SaveData();

				// フラグを無効化する
				this.isShowInterstitial = false;
			}


			// 遷移：ライフゲット
			TransitionManager.Instance.TransitionMainGame.StepTo(TransitionMainGame.Status.RewardLifeGet, false);


			// アイテム取得ポップアップの内容を設定する
			itemGetController.SetContent("LifeGet", TransitionMainGame.Status.GameOver);

			// アイテム取得ポップアップを開く
			itemGetController.Open();


			// StepTo has just moved the state to RewardLifeGet, so the wait does not end at once.
			// WaitClosePopup polls every frame until the state is GameOver again and then
			// re-enables the raycaster.
			StartCoroutine(WaitClosePopup());
			break;


		// 広告の再生エラー
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FAILED_PLAYING:
			// A failed video resumes the BGM and restores portrait like a finished one, but grants
			// no life and starts no transition.
			Debug.Log("FailedPlaying");


			// BGMを再開する
			SoundManager.Instance.ResumeBGM();


			// 画面の向きを設定する
			Screen.orientation = ScreenOrientation.Portrait;


			// ゲームオーバー操作を有効化する
			graphicRaycaster.enabled = true;

			// The ads button takes taps again, so the player can retry the reward ad.
			adsButton.interactable = true;
			break;


		// リワード広告がクローズした
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.AD_CLOSE:
			// Closing a reward video only logs. Resuming play is handled by the FINISHED_PLAYING
			// and FAILED_PLAYING cases.
			Debug.Log("AdClose");
			break;
		}
	}




	/// <summary>
	/// ポップアップ：ライフゲットを閉じるのを待つ（コルーチン）
	/// </summary>
	IEnumerator WaitClosePopup()
	{
		// 条件を満たすまで待つ
		yield return new WaitUntil(() =>
		{
			// 遷移：メインゲーム：ゲームオーバーであるか
			return TransitionManager.Instance.TransitionMainGame.State == TransitionMainGame.Status.GameOver;
		});


		// ゲームオーバー操作を有効化する
		graphicRaycaster.enabled = true;
	}






	/// <summary>
	/// インタースティシャルを表示する
	/// </summary>
	IEnumerator ShowInterstitial()
	{
		// 広告マネージャを取得する
		GameObject obj = GameObject.Find("AdfurikunMovieInterstitialUtility");


		// 広告マネージャが存在するなら
		if (obj != null)
		{
			// クラスを取得する
			adfurikunMovieInterstitialUtility = obj.GetComponent<AdfurikunMovieInterstitialUtility>();

			// 動画表示元を設定する
			adfurikunMovieInterstitialUtility.setMovieInterstitialSrcObject (gameObject);
		}


		// 一時停止する
		yield return null;


		// 広告の準備完了が確認されているなら
		if (isInterstitialReady)
		{
			// 広告クラスが存在するなら
			if (adfurikunMovieInterstitialUtility != null)
			{
				// Adfurikunのインタースティシャルを呼びます
				adfurikunMovieInterstitialUtility.playMovieInterstitial();
			}
		}
		else
		{
			// Without a PREPARE_SUCCESS report from MovieInterstitialCallback, no video is played.
			// isFinishInterstitial is set at once, so the wait in WaitForFadeOut ends instead of
			// blocking.
			Debug.Log("Interstitial is Not Ready");


			// フラグを有効化する
			isFinishInterstitial = true;
		}
	}




	/// <summary>
	/// ムービーインタースティシャル時に呼び出される
	/// </summary>
	/// <param name="vars">広告状態情報</param>
	void MovieInterstitialCallback(ArrayList vars)
	{
		// The argument layout matches MovieRewardCallback: an int status, then the zone id and the
		// ad network key.
		int status = (int)vars[0];

		string zoneId = (string)vars[1];

		string adnetworkKey = (string)vars[2];


		// 広告再生ステータス
		switch ((AdfurikunMovieInterstitialUtility.ADF_MovieStatus)status)
		{
		// 広告の準備完了
		case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.PREPARE_SUCCESS:
			// PREPARE_SUCCESS only records readiness. ShowInterstitial reads this flag once, when
			// the player leaves the screen, so a report that arrives after that call has no effect
			// on it.
			Debug.Log("PrepareSuccess");


			// フラグを有効化する
			isInterstitialReady = true;
			break;


		// 広告表示開始
		case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.START_PLAYING:
			Debug.Log("StartPlaying");
			break;


		// 広告の再生終了
		case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FINISHED_PLAYING:
			// Start and finish only log here. WaitForFadeOut waits on AD_CLOSE or FAILED_PLAYING
			// instead.
			Debug.Log("FinishedPlaying");
			break;


		// 広告の再生エラー
		case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FAILED_PLAYING:
			Debug.Log("FailedPlaying");


			// A failed interstitial ends the wait in WaitForFadeOut as a close does.
			isFinishInterstitial = true;
			break;


		// 広告がクローズした
		case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.AD_CLOSE:
			// Closing the video sets the flag polled by WaitForFadeOut, which then restores
			// portrait and loads the next scene.
			Debug.Log("AdClose");


			// フラグを有効化する
			isFinishInterstitial = true;
			break;
		}
	}






	/// <summary>
	/// はいボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickYesButton()
	{
		// ゲームオーバー操作を無効化する
		graphicRaycaster.enabled = false;


		// ライフが0なら
		if (ApplicationManager.Instance.UserData.PlayerLife == 0)
		{
			// ライフゼロを開く
			lifeEmptyController.Open();
		}
		else
		{
			// フラグを有効化する
			isRetry = true;


			// フェードを開始する
			screenFader.StartFade(ScreenFader.Type.FadeOut, Color.black, 0.5f);


			// isRetry is set before the fade so the shared coroutine loads MainGame instead of
			// AreaMap. With zero lives the life-empty popup opens instead, and the raycaster stays
			// off until StateChanged sees Normal or GameOver.
			StartCoroutine(WaitForFadeOut());
		}
	}




	/// <summary>
	/// いいえボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickNoButton()
	{
		// ゲームオーバー操作を無効化する
		graphicRaycaster.enabled = false;


		// フェードを開始する
		screenFader.StartFade(ScreenFader.Type.FadeOut, Color.black, 0.5f);


		// isRetry stays false here, so the shared fade coroutine ends by loading AreaMap.
		StartCoroutine(WaitForFadeOut());
	}




	/// <summary>
	/// フェードアウトまで待つ（コルーチン）
	/// </summary>
	IEnumerator WaitForFadeOut()
	{
		// BGMのフェードアウト処理を開始する
		SoundManager.Instance.FadeOutBGM(0.2f, 0f, true);


		// フェード終了まで待つ
		yield return new WaitUntil(() => { return screenFader.Time <= 0f; });


		// ロボットを消去する
		yield return StartCoroutine(RobotManager.Instance.Destroy());


		// エネミーを消去する
		yield return StartCoroutine(EnemyManager.Instance.Destroy());



		// インタースティシャルを表示するかどうか
		if (isShowInterstitial)
		{
			// The interstitial scheduled in Open is shown only here, after robots and enemies are
			// destroyed and before the scene changes. When offline, GameOverCount is put back to
			// the value recorded in Open and saved, the network error opens, and the coroutine
			// ends without loading a scene.
			if (NetworkChecker.IsNetworkConnecting())
			{
				// インタースティシャルを表示する
				yield return StartCoroutine(ShowInterstitial());


				// 条件を満たすまで待つ
				yield return new WaitUntil(() => { return isFinishInterstitial; });


				// Orientation is forced back to portrait once the video has closed, as the reward
				// callback also does.
				Screen.orientation = ScreenOrientation.Portrait;

				// 広告解除ボタンを表示する
				ApplicationManager.Instance.IsShowAdsReleaseButton = true;
			}
			else
			{
				// ゲームオーバー回数を戻す
				ApplicationManager.Instance.UserData.GameOverCount = gameoverCount;

				// データをセーブする
				DataManager.SaveData();


				// ネットワークエラーを開く
				NetworkChecker.OpenNetworkError();


				// コルーチンを終了する
				yield break;
			}
		}



		// リトライ処理であるなら
		if (isRetry)
		{
			// シーン遷移：メインゲーム
			SceneManager.LoadScene("MainGame");
		}
		else
		{
			// シーン遷移：エリアマップ
			SceneManager.LoadScene("AreaMap");
		}


		// ステージ失敗を無効化する
		StageManager.Instance.IsStageFailed = false;
	}






	/// <summary>
	///	遷移状況通知時に呼ばれる
	/// 【イベント】
	/// </summary>
	/// <param name="sender">送信クラス</param>
	/// <param name="e">ステータス</param>
	void StateChanged(object sender, System.EventArgs e)
	{
		// 状況
		TransitionMainGame transition = TransitionManager.Instance.TransitionMainGame;


		// 通常なら
		// Closing life empty or life trade in a stage steps back to GameOver.
		if (transition.State == TransitionMainGame.Status.Normal || transition.State == TransitionMainGame.Status.GameOver)
		{
			// ゲームオーバー操作を有効化する
			graphicRaycaster.enabled = true;
		}
	}






	/// <summary>
	/// 広告外側X閉じる時に呼ばれるイベント
	/// </summary>
	/// <param name="index">引数１</param>
	private void AdfurikunIntersAdClose(int index)
	{
		// フラグを有効化する
		isCloseInterstitial = true;


		// This method and AdfurikunIntersAdNotDisplayed both set isCloseInterstitial. That
		// releases the WaitUntil in EnterSequence whether the interstitial was closed or never
		// shown.
		Debug.Log(" === ｘボタンクローズ ===");
	}




	/// <summary>
	/// 広告が表示されなかったときに呼ばれるイベント
	/// </summary>
	/// <param name="index">引数１</param>
	private void AdfurikunIntersAdNotDisplayed(int index)
	{
		// フラグを有効化する
		isCloseInterstitial = true;


		Debug.Log(" === 表示されずに終了 ===");
	}
}
