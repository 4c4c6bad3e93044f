using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// リザルト
/// Shows the clear's score, play time, rank and coins, adds the coins, and on the OK button sends the
/// scores, shows the clear-count interstitial when it is due and goes back to the area map.
/// </summary>
public class ResultController : MonoBehaviour {
	/// <summary>レイキャスト</summary>
	[SerializeField]
	private GraphicRaycaster graphicRaycaster;

	/// <summary>スコア</summary>
	[SerializeField]
	private Text scoreText;

	/// <summary>プレイ時間</summary>
	[SerializeField]
	private Text timeText;

	/// <summary>クリアランク</summary>
	[SerializeField]
	private Text rankText;

	/// <summary>獲得コイン</summary>
	[SerializeField]
	private Text coinText;

	/// <summary>OKボタン</summary>
	[SerializeField]
	private CustomButton okButton;

	/// <summary>画面フェーダー</summary>
	[SerializeField]
	private ScreenFader screenFader;

	/// <summary>インタースティシャル表示フラグ</summary>
	private bool isShowInterstitial = false;

	/// <summary>インタースティシャルが閉じられたか</summary>
	private bool isCloseInterstitial = false;

	/// <summary>
	/// 初期処理
	/// </summary>
	private void Start() {
		okButton.onClick.AddListener(OnClickOkButton);
	}

	/// <summary>
	/// リザルト表示
	/// </summary>
	public void Open() {
		StageManager stageManager = SingletonMonoBehaviour<StageManager>.Instance;
		UserData userData = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData;
		SingletonMonoBehaviour<ApplicationManager>.Instance.IsInGame = false;

		int rank = stageManager.CalculationClearRank();
		int seconds = (int)stageManager.PlayTime;
		scoreText.text = stageManager.Score.ToString();
		timeText.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
		rankText.text = rank.ToString();
		coinText.text = stageManager.CollectCoin.ToString();

		StageData stageData = userData.StageDataList[stageManager.CurrentStageID];
		if (stageManager.Score > stageData.HighScore) {
			stageData.HighScore = stageManager.Score;
		}

		// 集めたコインを追加
		if (stageManager.CollectCoin > 0) {
			userData.AddCoin(stageManager.CollectCoin);
		}

		// クリア回数によるインタースティシャル判定
		isShowInterstitial = false;
		if (!userData.IsReleasedInterstitial) {
			isShowInterstitial = userData.IsCheckCharacterClearedStage();
		}

		graphicRaycaster.enabled = true;
	}

	/// <summary>
	/// OKボタンクリック
	/// </summary>
	private void OnClickOkButton() {
		graphicRaycaster.enabled = false;
		SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.SendScore();
		StartCoroutine(WaitForFadeOut());
	}

	/// <summary>
	/// インタースティシャルの後、フェードしてエリアマップへ
	/// </summary>
	private IEnumerator WaitForFadeOut() {
		if (isShowInterstitial && NetworkChecker.IsNetworkConnecting()) {
			GameObject.Find("AdfurikunUtility").GetComponent<AdfurikunUtility>().showIntersAd(gameObject, 0);
			yield return new WaitUntil(() => isCloseInterstitial);
			SingletonMonoBehaviour<ApplicationManager>.Instance.IsShowAdsReleaseButton = true;
		}

		screenFader.StartFade(ScreenFader.Type.FadeOut, Color.black, 0.5f);
		yield return new WaitUntil(() => screenFader.Time <= 0f);

		SceneManager.LoadScene("AreaMap");
	}

	/// <summary>
	/// インタースティシャルの閉じるボタンが押された
	/// </summary>
	private void AdfurikunIntersAdClose(int index) {
		isCloseInterstitial = true;
	}

	/// <summary>
	/// インタースティシャルが表示されなかった
	/// </summary>
	private void AdfurikunIntersAdNotDisplayed(int index) {
		isCloseInterstitial = true;
	}
}
