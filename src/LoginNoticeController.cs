using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player that the game service needs a sign-in; when not signed in, yes signs in.
/// </summary>
public class LoginNoticeController : SSPopupController
{
	[SerializeField] private GraphicRaycaster graphicRaycaster;

	private bool isSignIn;

	/// <summary>
	/// isSignIn: the player is signed in already, so the notice only informs.
	/// </summary>
	public void Open(bool isSignIn)
	{
		this.isSignIn = isSignIn;
		Content.text = PopupWordTable.GetWord("LoginNotice");
		graphicRaycaster.enabled = false;
		OpenWindow();
	}

	protected override void EnterAnimationFinished()
	{
		graphicRaycaster.enabled = true;
		base.EnterAnimationFinished();
	}

	protected override void OnClickYesButton()
	{
		graphicRaycaster.enabled = false;
		if (!isSignIn)
		{
			SingletonMonoBehaviour<ApplicationManager>.Instance.GoSignInGPGS = true;
		}
		base.OnClickYesButton();
		CloseWindow();
	}

	protected override void OnClickNoButton()
	{
		graphicRaycaster.enabled = false;
		base.OnClickNoButton();
		CloseWindow();
	}
}
