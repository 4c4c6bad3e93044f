using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup showing the terms of use; closing it gives input back to the title.
/// </summary>
public class TermsController : SSPopupController
{
	[SerializeField] private GraphicRaycaster graphicRaycaster;
	[SerializeField] private GraphicRaycaster titleGraphicRaycaster;

	public void Open()
	{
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
		base.OnClickYesButton();
		CloseWindow();
	}

	protected override void ExitAnimationFinished()
	{
		base.ExitAnimationFinished();
		titleGraphicRaycaster.enabled = true;
	}
}
