using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// ヘルプ操作クラス
/// </summary>
public class HelpController : CommonPopupController
{
	/// <summary>レイキャスト</summary>
	[SerializeField] GraphicRaycaster graphicRaycaster;

	/// <summary>オプションのレイキャスト</summary>
	[SerializeField] GraphicRaycaster optionGraphicRaycaster;


	/// <summary>フェードマネージャー</summary>
	[SerializeField] ScreenFader screenFader;


	/// <summary>ヘルプチュートリアルコントローラ</summary>
	[SerializeField] HelpTutorialController helpTutorialController;

	/// <summary>ヘルプエネミーリストコントローラ</summary>
	[SerializeField] HelpEnemyListController helpEnemyListController;


	/// <summary>CLOSEボタン</summary>
	[SerializeField] CustomButton closeButton;

	/// <summary>ENEMY INFORMATIONボタン</summary>
	[SerializeField] CustomButton informationButton;

	/// <summary>SPECIAL BLOCKボタン</summary>
	[SerializeField] CustomButton specialButton;

	/// <summary>ENEMY LISTボタン</summary>
	[SerializeField] CustomButton enemyListButton;

	/// <summary>ACHIEVEMENTボタン</summary>
	[SerializeField] CustomButton achievementButton;

	/// <summary>TITLEボタン</summary>
	[SerializeField] CustomButton titleButton;


	/// <summary>スペシャルブロック操作を管理するスプライト</summary>
	[SerializeField] SwitchSpriteController specialBlockSprite;

	/// <summary>ログインお知らせコントローラ</summary>
	[SerializeField] LoginNoticeController loginNoticeController;




	/// <summary>
	/// 初期処理
	/// </summary>
	new void Start()
	{
		// 基底処理
		base.Start();


		// レイキャストを無効化する
		graphicRaycaster.enabled = false;


		// CLOSEボタン：リスナー処理を追加する
		closeButton.onClick.AddListener(OnClickCloseButton);

		// ABILITYボタン：リスナー処理を追加する
		informationButton.onClick.AddListener(OnClickInformationButton);

		// SPECIALボタン：リスナー処理を追加する
		specialButton.onClick.AddListener(OnClickSpecialButton);

		// ENEMY LISTボタン：リスナー処理を追加する
		enemyListButton.onClick.AddListener(OnClickEnemyListButton);

		// ACHIEVEMENTボタン：リスナー処理を追加する
		achievementButton.onClick.AddListener(OnClickAchievementButton);

		// TITLEボタン：リスナー処理を追加する
		titleButton.onClick.AddListener(OnClickTitleButton);


		// 理解度ボタン操作のスプライト切り替えする
		int spriteIndex = ApplicationManager.Instance.UserData.AreaDataList["Area_02"].IsRelased ? 1 : 0;


		// スプライトコントローラを切り替える
		specialBlockSprite.Set(spriteIndex);


		// 理解度ボタン操作をエリアに応じて有効化するか
		specialButton.interactable = ApplicationManager.Instance.UserData.AreaDataList["Area_02"].IsRelased;
	}






	/// <summary>
	/// ヘルプを開く
	/// </summary>
	public void Open()
	{
		// ウィンドウを開く
		base.OpenWindow();
	}






	/// <summary>
	/// 開閉用クラス：開くアニメーション終了
	/// </summary>
	protected override void EnterAnimationFinished()
	{
		// 基底処理
		base.EnterAnimationFinished();


		// レイキャストを有効化する
		graphicRaycaster.enabled = true;
	}




	/// <summary>
	/// 開閉用クラス：閉じるアニメーション終了
	/// </summary>
	protected override void ExitAnimationFinished()
	{
		// 基底処理
		base.ExitAnimationFinished();


		// オプションレイキャストを有効化する
		optionGraphicRaycaster.enabled = true;
	}






	/// <summary>
	/// CLOSEボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickCloseButton()
	{
		// レイキャストを無効化する
		graphicRaycaster.enabled = false;


		// ウィンドウを閉じる
		CloseWindow();
	}




	/// <summary>
	/// ABILITYボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickInformationButton()
	{
		// レイキャストを無効化する
		graphicRaycaster.enabled = false;


		// ヘルプチュートリアルを開く
		helpTutorialController.Open(8, false); 
	}




	/// <summary>
	/// SPECIALボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickSpecialButton()
	{
		// レイキャストを無効化する
		graphicRaycaster.enabled = false;


		// ページ数
		int max = 2;


		// マップデータリストを取得する
		var areaData = ApplicationManager.Instance.UserData.AreaDataList;


		// 解放済みのエリアに応じてページ数をセットする
		if (areaData["Area_05"].IsRelased) { max = 5; }
		else if (areaData["Area_04"].IsRelased) { max = 4; }
		else if (areaData["Area_03"].IsRelased) { max = 3; }


		// ヘルプチュートリアルを開く
		helpTutorialController.Open(max, true);
	}




	/// <summary>
	/// ENEMY LISTボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickEnemyListButton()
	{
		// レイキャストを無効化する
		graphicRaycaster.enabled = false;


		// ヘルプエネミーリストを開く
		helpEnemyListController.Open();
	}




	/// <summary>
	/// ACHIEVEMENTボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickAchievementButton()
	{
		// ログイン済みなら
		if (ApplicationManager.Instance.IsSignInGPGS)
		{
			// 実績画面を表示する
			AchievementManager.ShowAchievementsAll();
		}
		else
		{
			// ログインお知らせを開く
			loginNoticeController.Open(false);
		}
	}




	/// <summary>
	/// TITLEボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickTitleButton()
	{
		// レイキャストを無効化する
		graphicRaycaster.enabled = false;


		// BGMのフェードアウトを開始する
		SoundManager.Instance.FadeOutBGM(0.2f, 0f, true);


		// フェードアウトを開始する
		screenFader.StartFade(ScreenFader.Type.FadeOut, Color.black, 0.5f);


		// HelpController's WaitForFadeOut loads Title once screenFader.Time reaches 0. The
		// raycaster is left off because the scene is replaced.
		StartCoroutine(WaitForFadeOut());
	}




	/// <summary>
	/// フェードアウトまで待つ（コルーチン）
	/// </summary>
	System.Collections.IEnumerator WaitForFadeOut()
	{
		// フェード終了まで待つ
		yield return new WaitUntil(() => { return screenFader.Time <= 0f; });


		// シーン遷移：タイトル
		SceneManager.LoadScene("Title");
	}
}
