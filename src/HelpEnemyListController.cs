using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// ヘルプエネミーリスト操作クラス
/// </summary>
public class HelpEnemyListController : CommonPopupController
{
	/// <summary>レイキャスト</summary>
	[SerializeField] GraphicRaycaster graphicRaycaster;

	/// <summary>ヘルプのレイキャスト</summary>
	[SerializeField] GraphicRaycaster helpGraphicRaycaster;


	/// <summary>CLOSEボタン</summary>
	[SerializeField] CustomButton closeButton;


	/// <summary>スクロールレクト</summary>
	[SerializeField] ScrollRect scrollRect;

	/// <summary>アイテム挿入コンテンツ</summary>
	[SerializeField] Transform content;


	/// <summary>エネミーアイテム</summary>
	[SerializeField] Transform[] enemyItems = new Transform[5];




	/// <summary>
	/// 初期処理
	/// </summary>
	new void Start()
	{
		// 基底処理
		base.Start();


		// エネミーアイテムの数だけ繰り返す
		for (int i = 0; i < enemyItems.Length; i++)
		{
			// 複製する
			Transform obj = Instantiate<Transform>(enemyItems[i]);

			// コンテンツの子にする
			obj.SetParent(content, false);



			// iが２なら
			if (i == 2)
			{
				// マップデータリストを取得する
				var areaData = ApplicationManager.Instance.UserData.AreaDataList;


				// 理解度ボタン解除ここまでならスプライトをロックする
				if (!areaData["Area_02"].IsRelased) { obj.GetComponent<EnemyListItemController>().Lock(); }
			}


			// iが３か４なら
			else if (i == 3 || i == 4)
			{
				// マップデータリストを取得する
				var areaData = ApplicationManager.Instance.UserData.AreaDataList;


				// エリア解放ここまでならスプライトをロックする
				if (!areaData["Area_04"].IsRelased) { obj.GetComponent<EnemyListItemController>().Lock(); }
			}
		}





		// レイキャストを無効化する
		graphicRaycaster.enabled = false;


		// CLOSEボタン：リスナー処理を追加する
		closeButton.onClick.AddListener(OnClickCloseButton);
	}






	/// <summary>
	/// ヘルプエネミーリストを開く
	/// </summary>
	public void Open()
	{
		// 開く
		base.OpenWindow();


		// 垂直位置を初期化する（コルーチン）
		StartCoroutine(SetVerticalPosition());
	}




	/// <summary>
	/// 垂直位置を初期化する（コルーチン）
	/// </summary>
	IEnumerator SetVerticalPosition()
	{
		// 1フレーム待つ
		yield return null;


		// スクロールレクトの垂直位置を上にする
		scrollRect.verticalNormalizedPosition = 1f;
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
}
