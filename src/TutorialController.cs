using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// チュートリアル
/// Shows the pages of a tutorial one after another; each tap of the next button turns a page and the
/// tap on the last page closes the window.
/// </summary>
public class TutorialController : MonoBehaviour {
	/// <summary>ページ画像</summary>
	[SerializeField]
	private SwitchSpriteController pageSprite;

	/// <summary>ページ番号</summary>
	[SerializeField]
	private Text pageText;

	/// <summary>次へボタン</summary>
	[SerializeField]
	private CustomButton nextButton;

	/// <summary>チュートリアルごとのページ数 (index = tutorial ID; 1 page when absent)</summary>
	[SerializeField]
	private int[] pageCounts = new int[0];

	/// <summary>チュートリアルID</summary>
	private int tutorialID = 0;

	/// <summary>ページ数</summary>
	private int pageCount = 1;

	/// <summary>現在のページ</summary>
	private int current = 0;

	/// <summary>閉じたか</summary>
	private bool isClosed = false;

	/// <summary>
	/// 開く
	/// </summary>
	public void Open(int tutorialID) {
		this.tutorialID = tutorialID;
		pageCount = (tutorialID >= 0 && tutorialID < pageCounts.Length) ? Mathf.Max(1, pageCounts[tutorialID]) : 1;
		current = 0;
		isClosed = false;
		nextButton.onClick.AddListener(OnClickNextButton);
		ShowPage();
	}

	/// <summary>
	/// 閉じるまで待つ (the window is destroyed after)
	/// </summary>
	public IEnumerator Sequence() {
		yield return new WaitUntil(() => isClosed);
		Destroy(gameObject);
	}

	private void OnClickNextButton() {
		current++;
		if (current >= pageCount) {
			isClosed = true;
			return;
		}
		ShowPage();
	}

	private void ShowPage() {
		if (pageSprite != null) {
			pageSprite.Set(current);
		}
		pageText.text = string.Format("Tutorial {0} ({1}/{2})", tutorialID, current + 1, pageCount);
	}
}
