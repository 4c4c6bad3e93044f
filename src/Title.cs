/*
 * Drives the title screen. Start hooks up the buttons, starts the BGM and fades in. WaitFadeIn
 * then shows the logo, enables the buttons and may show an interstitial ad. Tapping the screen, or
 * a SetGoSignInGPGS request seen in Update, runs WaitForTransition: an Out animation, then a fade
 * to black. After that, WaitFadeOut picks the Story or AreaMap scene, or opens the network error
 * when offline. graphicRaycaster is switched off whenever a transition or popup begins, so input
 * is blocked until the popup or ad turns it back on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
	[SerializeField] private ScreenFader screenFader;
	[SerializeField] private GraphicRaycaster graphicRaycaster;
	[SerializeField] private CustomButton screenButton;
	[SerializeField] private CustomButton termsButton;
	[SerializeField] private CustomButton loginButton;
	[SerializeField] private CustomButton logoutButton;
	[SerializeField] private CustomButton restoreButton;
	[SerializeField] private TermsController termsController;
	[SerializeField] private AudioClip bgm;
	[SerializeField] private GameObject titleLogo;
	[SerializeField] private GameObject transition;
	[SerializeField] private Animator transitionAnimator;
	[SerializeField] private InformationController informationController;
	[SerializeField] private LoginController loginController;
	[SerializeField] private Animator logoAnimator;

	/// <summary>
	/// Set when the fade-in ends. Until then, screen taps are ignored.
	/// </summary>
	bool isFadeInFinish;
	/// <summary>
	/// True while a restore request is pending. It blocks repeated restore clicks, and Update
	/// clears it once IsRestoreResult is true.
	/// </summary>
	bool restoreOnClickResult;

	//	AdfurikunをGameobject化アタッチされてるスクリプトへの参照用
	AdfurikunUtility adfurikunUtility;

	private void Awake()
	{
		screenButton.interactable = false;
	}

	private IEnumerator Start()
	{
		graphicRaycaster.enabled = false;
		SingletonMonoBehaviour<ApplicationManager>.Instance.LoadDebugMenu();

		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(bgm);

		screenButton.onClick.AddListener(OnClickScreenButton);
		termsButton.onClick.AddListener(OnClickTermsButton);
		loginButton.onClick.AddListener(OnClickLoginButton);
		logoutButton.onClick.AddListener(OnClickLogoutButton);

		loginButton.interactable = false;
		logoutButton.interactable = false;

		restoreButton.gameObject.SetActive (false);

		if (SingletonMonoBehaviour<ApplicationManager>.Instance.FirstSignInGPGS)
		{
			// FirstSignInGPGS is consumed once: it becomes a GoSignInGPGS request and is then
			// cleared, so later visits to the title skip it.
			SingletonMonoBehaviour<ApplicationManager>.Instance.GoSignInGPGS = true;
			SingletonMonoBehaviour<ApplicationManager>.Instance.FirstSignInGPGS = false;
		}
		titleLogo.SetActive (false);
		transition.SetActive (false);

		yield return null;

		screenFader.Disable = false; 
		screenFader.StartFade(ScreenFader.Type.FadeIn, Color.black, 0.5f);
		StartCoroutine(WaitFadeIn());
	}

	private void OnDestroy()
	{
		// 保険でボタンの購読解除
		screenButton.onClick.RemoveAllListeners();
		termsButton.onClick.RemoveAllListeners();
	}

	private void Update()
	{
		if (restoreOnClickResult)
		{
			if (SingletonMonoBehaviour<ApplicationManager>.Instance.IsRestoreResult)
			{
				restoreOnClickResult = false;
			}
		}

		// Rechecked every frame, so exactly one of login and logout is shown, following sign-in
		// changes made elsewhere.
		loginButton.gameObject.SetActive (!SingletonMonoBehaviour<ApplicationManager>.Instance.IsSignInGPGS);
		logoutButton.gameObject.SetActive (SingletonMonoBehaviour<ApplicationManager>.Instance.IsSignInGPGS);


		// An outside request to enter the game. The flag is cleared so it fires once, and it
		// starts the same transition as a screen tap.
		if (SingletonMonoBehaviour<ApplicationManager> .Instance .SetGoSignInGPGS) {
			SingletonMonoBehaviour<ApplicationManager>.Instance.GoSignInGPGS = true;
			SingletonMonoBehaviour<ApplicationManager> .Instance .SetGoSignInGPGS = false;
			graphicRaycaster.enabled = false;
			screenButton.interactable = false;
			StartCoroutine(WaitForTransition());
		}
	}

	void OnClickScreenButton()
	{
		if(!isFadeInFinish)
		{
			return;
		}

		// Input is shut off first so a second tap can't start the transition again.
		graphicRaycaster.enabled = false;
		screenButton.interactable = false;
		StartCoroutine(WaitForTransition());
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("LoadMainLogo");
	}
	void OnClickTermsButton()
	{
		graphicRaycaster.enabled = false;
		termsController.Open();
	}
	void OnClickLoginButton()
	{
		graphicRaycaster.enabled = false;
		loginController.Open();
	}
	void OnClickLogoutButton()
	{
		SingletonMonoBehaviour<ApplicationManager>.Instance.GPGS_SignOut();

		graphicRaycaster.enabled = false;
		informationController.SetContent ("Logout");
		informationController.Open ();
	}
	private void OnClickRestore()
	{
		if (!restoreOnClickResult)
		{
			// Only a true result from RestoreButtonClicked blocks further clicks until Update
			// clears it.
			restoreOnClickResult = SingletonMonoBehaviour<ApplicationManager>.Instance.RestoreButtonClicked();
			graphicRaycaster.enabled = false;
			informationController.SetContent ("Restore");
			informationController.Open ();
		}
	}

	private IEnumerator WaitForTransition()
	{
		transition.SetActive(true);
		transitionAnimator.Play("Out");
		// One frame is yielded so the Animator has entered Out before layer 0 is waited on.
		yield return null;
		yield return new WaitForAnimation(transitionAnimator, 0);

		screenFader.StartFade(ScreenFader.Type.FadeOut, Color.black, 0.5f);
		StartCoroutine(WaitFadeOut());
		SingletonMonoBehaviour<SoundManager>.Instance.FadeOutBGM(0.2f, 0, true);
	}

	private IEnumerator WaitFadeOut()
	{
		yield return new WaitUntil(() => screenFader.Time <= 0f);

		// Connectivity is checked only once the screen is black.
		if (NetworkChecker.IsNetworkConnecting())
		{
			SingletonMonoBehaviour<ApplicationManager>.Instance.CheckAchievement ();

			// First-time players start at Scenario_001 in the Story scene, with read-story data
			// saved first. Everyone else goes to AreaMap.
			if (SingletonMonoBehaviour<ApplicationManager>.Instance.IsFirstPlay)
			{
				SingletonMonoBehaviour<ApplicationManager>.Instance.CurrentMainStoryData = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StoryDataList["Scenario_001"];
				SingletonMonoBehaviour<TransitionManager>.Instance.IsTransitionFromAreaMap = true;
				SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.SaveReadStoryData();

				SceneManager.LoadScene("Story");
			}
			else
			{
				SceneManager.LoadScene("AreaMap");
			}
		}
		else
		{
			NetworkChecker.OpenNetworkError ();
		}
	}

	private IEnumerator WaitFadeIn()
	{
		yield return new WaitUntil(() => screenFader.Time <= 0f);
		isFadeInFinish = true;
		titleLogo.SetActive (true);
		yield return StartCoroutine(WaitLogoAnimation());

		bool isShowInterstitial = false;
		// The interstitial is shown only to returning players whose user data doesn't have
		// IsReleasedInterstitial set.
		if (!SingletonMonoBehaviour<ApplicationManager>.Instance.IsFirstPlay &&
			!SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.IsReleasedInterstitial)
		{
			isShowInterstitial = true;
		}

		// The screen button is enabled even when an ad follows. Taps still can't land until the
		// raycaster is back on.
		screenButton.interactable = true;

		//インタスティシャル広告が表示されるかどうかの条件を記し、処理塗る
		if (isShowInterstitial) {

			//Adfurikunのゲームオブジェクトを検索
			GameObject adfurikunObject = GameObject.Find ("AdfurikunUtility");

			//Adfurikunアタッチされてるスクリプトを憑依させる
			adfurikunUtility = adfurikunObject.GetComponent<AdfurikunUtility> ();
			Debug.Log (" === インターステイシャル表示 ===");
			adfurikunUtility.showIntersAd (this.gameObject, 0);
			// Input stays off while the ad is up. One of the two ad callbacks below turns it back
			// on.
			graphicRaycaster.enabled = false;

		} else {
			graphicRaycaster.enabled = true;
		}



	}

	private IEnumerator WaitLogoAnimation()
	{
		yield return new WaitForAnimation(logoAnimator, 0);
		// Login and logout become clickable only after the logo animation on layer 0 ends.
		loginButton.interactable = true;
		logoutButton.interactable = true;

	}

	private void AdfurikunIntersAdClose(int index){
		// Restores input after the interstitial is closed.
		graphicRaycaster.enabled = true;
		Debug.Log(" === ｘボタンクローズ ===");
	}
	private void AdfurikunIntersAdNotDisplayed(int index){
		// Restores input when the interstitial ends without being shown, so the title doesn't stay
		// locked.
		graphicRaycaster.enabled = true;
		Debug.Log(" === 表示されずに終了 ===");
	}
}
