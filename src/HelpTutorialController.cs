using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ヘルプチュートリアル操作クラス
/// </summary>
public class HelpTutorialController : CommonPopupController
{
	/// <summary>レイキャスト</summary>
	[SerializeField] GraphicRaycaster graphicRaycaster;

	/// <summary>ヘルプのレイキャスト</summary>
	[SerializeField] GraphicRaycaster helpGraphicRaycaster;


	/// <summary>CLOSEボタン</summary>
	[SerializeField] CustomButton closeButton;

	/// <summary>前へボタン</summary>
	[SerializeField] CustomButton prevButton;

	/// <summary>次へボタン</summary>
	[SerializeField] CustomButton nextButton;


	/// <summary>チュートリアルスプライトコントローラ</summary>
	[SerializeField] SwitchSpriteController tutorialSprite;


	/// <summary>ナンバースプライトコントローラ現在</summary>
	[SerializeField] NumberSpriteController currentController;

	/// <summary>ナンバースプライトコントローラ最大</summary>
	[SerializeField] NumberSpriteController maxController;




	/// <summary>現在の番号</summary>
	int current;



	/// <summary>チュートリアルスプライトオブジェクト</summary>
	[SerializeField] SpriteScriptableObject[] spriteScriptable = new SpriteScriptableObject[2];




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

		// 前へボタン：リスナー処理を追加する
		prevButton.onClick.AddListener(OnClickPrevButton);

		// 次へボタン：リスナー処理を追加する
		nextButton.onClick.AddListener(OnClickNextButton);
	}




	/// <summary>
	/// ヘルプチュートリアルを開く
	/// </summary>
	public void Open(int max, bool isSpecialBlock = false)
	{
		// 現在の番号をリセットする
		current = 0;


		// ページ番号の表示を設定する
		currentController.NowValue = 1;
		// max is the total number of pages, shown 1-based. For example, max 3 means current runs 0
		// to 2 while the display shows 1 to 3. Prev and next compare against
		// maxController.NowValue, so the two values must stay equal.
		maxController.NowValue = max;


		// スプライトオブジェクト番号
		int index = isSpecialBlock ? 1 : 0;

		// スプライトオブジェクトを切り替える
		tutorialSprite.SpriteScriptableObject = spriteScriptable[index];


		// チュートリアルスプライトを切り替える
		tutorialSprite.Set(current);


		// 前へボタンを非アクティブにする
		prevButton.gameObject.SetActive(false);


		// 最大値が１より大きいなら
		if (max > 1)
		{
			// 次へボタンをアクティブにする
			nextButton.gameObject.SetActive(true);
		}
		// 最大値が１以下なら
		else if (max <= 1)
		{
			// 次へボタンを非アクティブにする
			nextButton.gameObject.SetActive(false);
		}


		// ウィンドウを開く
		base.OpenWindow();
	}






	/// <summary>
	/// 開閉用クラス：開くアニメーション終了
	/// </summary>
	protected override void EnterAnimationFinished()
	{
		// レイキャストを有効化する
		graphicRaycaster.enabled = true;


		// 基底処理
		base.EnterAnimationFinished();
	}




	/// <summary>
	/// 開閉用クラス：閉じるアニメーション終了
	/// </summary>
	protected override void ExitAnimationFinished()
	{
		// ヘルプレイキャストを有効化する
		helpGraphicRaycaster.enabled = true;


		// 基底処理
		base.ExitAnimationFinished();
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
	/// 前へボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickPrevButton()
	{
		// 現在の番号が最後のページなら
		if (current == maxController.NowValue - 1)
		{
			// 次へボタンをアクティブにする
			nextButton.gameObject.SetActive(true);
		}



		// 番号を減らす
		current--;

		// 番号アイテムを減らす
		currentController.NowValue--;


		// チュートリアルスプライトを切り替える
		tutorialSprite.Set(current);



		// 現在の番号が最初のページなら
		if (current == 0)
		{
			// 前へボタンを非アクティブにする
			prevButton.gameObject.SetActive(false);
		}
	}




	/// <summary>
	/// 次へボタンクリック
	/// 【リスナー】
	/// </summary>
	void OnClickNextButton()
	{
		// 現在の番号が最初のページなら
		if (current == 0)
		{
			// 前へボタンをアクティブにする
			prevButton.gameObject.SetActive(true);
		}



		// 番号を増やす
		current++;

		// 番号アイテムを増やす
		currentController.NowValue++;


		// チュートリアルスプライトを切り替える
		tutorialSprite.Set(current);



		// 現在の番号が最後のページなら
		if (current == maxController.NowValue - 1)
		{
			// 次へボタンを非アクティブにする
			nextButton.gameObject.SetActive(false);
		}
	}
}
