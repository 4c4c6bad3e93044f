/*
 * Error popup whose only way out leads back to the Title scene. Yes closes the window. When the
 * exit animation ends, it tells NetworkChecker the error is closed, fades out the BGM and the
 * screen, and loads Title once the fade is over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NetworkErrorController : SSPopupController
{
	[SerializeField] private GraphicRaycaster graphicRaycaster;
	[SerializeField]
	private ScreenFader screenFader;

	protected override void OnClickYesButton()
	{
		graphicRaycaster.enabled = false;
		CloseWindow();
		base.OnClickYesButton();
	}

	protected override void ExitAnimationFinished()
	{
		NetworkChecker.CloseNetworkError ();

		SingletonMonoBehaviour<SoundManager>.Instance.FadeOutBGM(0.2f, 0, true);

		screenFader.StartFade(ScreenFader.Type.FadeOut, Color.black, 0.5f);
		// The scene is loaded only after screenFader.Time reaches zero, so the switch happens
		// behind a black screen.
		StartCoroutine(WaitFadeOut());
	}

	private IEnumerator WaitFadeOut()
	{
		yield return new WaitUntil(() => screenFader.Time <= 0f);
		SceneManager.LoadScene("Title");
	}

	public void Open()
	{
		OpenWindow();
	}
}
