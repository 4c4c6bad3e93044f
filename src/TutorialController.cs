using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// チュートリアル
/// Shows the page of a tutorial; the tap of the next button closes the window.
/// </summary>
public class TutorialController : MonoBehaviour {
	/// <summary>ページ画像</summary>
	[SerializeField]
	private SwitchSpriteController pageSprite;

	/// <summary>ページの文字</summary>
	[SerializeField]
	private Text pageText;

	/// <summary>次へボタン</summary>
	[SerializeField]
	private CustomButton nextButton;

	/// <summary>閉じたか</summary>
	private bool isClosed = false;

	/// <summary>
	/// 開く
	/// </summary>
	public void Open(int tutorialID) {
		pageSprite.Set(tutorialID);
		pageText.text = "Tutorial " + tutorialID;
		nextButton.onClick.AddListener(() => isClosed = true);
	}

	/// <summary>
	/// 閉じるまで待つ (the window is destroyed after)
	/// </summary>
	public IEnumerator Sequence() {
		yield return new WaitUntil(() => isClosed);
		Destroy(gameObject);
	}
}
