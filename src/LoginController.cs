using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup asking to sign in to the game service: yes signs in, no leaves it; either way input goes
/// back to the title once it has closed.
/// </summary>
public class LoginController : SSPopupController
{
	[SerializeField] private GraphicRaycaster graphicRaycaster;
	[SerializeField] private GraphicRaycaster titleGraphicRaycaster;

	public void Open()
	{
		Content.text = PopupWordTable.GetWord("Login");
		// Input stays blocked until the enter animation finishes.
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
		SingletonMonoBehaviour<ApplicationManager>.Instance.GoSignInGPGS = true;
		base.OnClickYesButton();
		CloseWindow();
	}

	protected override void OnClickNoButton()
	{
		graphicRaycaster.enabled = false;
		base.OnClickNoButton();
		CloseWindow();
	}

	protected override void ExitAnimationFinished()
	{
		base.ExitAnimationFinished();
		titleGraphicRaycaster.enabled = true;
	}
}
