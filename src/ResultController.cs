using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Result
/// Shows the clear's score, play time, rank and coins, adds the coins, and on the OK button sends the
/// scores, shows the clear-count interstitial when it is due and goes back to the area map.
/// </summary>
public class ResultController : MonoBehaviour {
	/// <summary>Raycaster</summary>
	[SerializeField]
	private GraphicRaycaster graphicRaycaster;

	/// <summary>Score</summary>
	[SerializeField]
	private Text scoreText;

	/// <summary>Play time</summary>
	[SerializeField]
	private Text timeText;

	/// <summary>Clear rank</summary>
	[SerializeField]
	private Text rankText;

	/// <summary>Coins earned</summary>
	[SerializeField]
	private Text coinText;

	/// <summary>OK button</summary>
	[SerializeField]
	private CustomButton okButton;

	/// <summary>Screen fader</summary>
	[SerializeField]
	private ScreenFader screenFader;

	/// <summary>Whether to show the interstitial</summary>
	private bool isShowInterstitial = false;

	/// <summary>Whether the interstitial has been closed</summary>
	private bool isCloseInterstitial = false;

	/// <summary>
	/// Initial setup
	/// </summary>
	private void Start() {
		okButton.onClick.AddListener(OnClickOkButton);
	}

	/// <summary>
	/// Shows the result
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

		// Add the collected coins
		if (stageManager.CollectCoin > 0) {
			userData.AddCoin(stageManager.CollectCoin);
		}

		// Decide on the interstitial by the clear count
		isShowInterstitial = false;
		if (!userData.IsReleasedInterstitial) {
			isShowInterstitial = userData.IsCheckCharacterClearedStage();
		}

		graphicRaycaster.enabled = true;
	}

	/// <summary>
	/// OK button click
	/// </summary>
	private void OnClickOkButton() {
		graphicRaycaster.enabled = false;
		SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.SendScore();
		StartCoroutine(WaitForFadeOut());
	}

	/// <summary>
	/// After the interstitial, fade out to the area map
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
	/// The interstitial's close button was pressed
	/// </summary>
	private void AdfurikunIntersAdClose(int index) {
		isCloseInterstitial = true;
	}

	/// <summary>
	/// The interstitial was not shown
	/// </summary>
	private void AdfurikunIntersAdNotDisplayed(int index) {
		isCloseInterstitial = true;
	}
}
