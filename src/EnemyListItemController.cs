using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// エネミーリストのアイテム操作クラス
/// </summary>
public class EnemyListItemController : MonoBehaviour
{
	/// <summary>エネミー名</summary>
	[SerializeField] Image nameImage;

	/// <summary>謎スプライト</summary>
	[SerializeField] Sprite unknownName;

	/// <summary>グレー</summary>
	[SerializeField] GameObject gray;


	/// <summary>
	/// エネミーアイテムをロックする
	/// </summary>
	public void Lock()
	{
		// 名前イメージのスプライトを変更する
		nameImage.sprite = unknownName;

		// 名前イメージのサイズをスプライトの大きさに合わせる
		nameImage.SetNativeSize();


		// グレーをアクティブにする
		gray.SetActive(true);
	}
}
