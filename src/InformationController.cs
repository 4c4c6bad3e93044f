/*
 * Shows a one-button message popup whose text is looked up by code in PopupWordTable, and controls
 * input around its animations. The popup's graphicRaycaster is off while it opens and closes, and
 * on only between the end of the enter animation and the Yes tap. After the exit animation,
 * titleGraphicRaycaster is switched back on to hand input to the screen underneath.
 */
using UnityEngine;
using UnityEngine.UI;

public class InformationController : SSPopupController
{
	[SerializeField] private GraphicRaycaster graphicRaycaster;
	[SerializeField] private GraphicRaycaster titleGraphicRaycaster;
	/// <summary>
	/// 表示する文章を設定
	/// </summary>
	/// <param name="code"></param>
	public void SetContent(string code)
	{
		Content.text = PopupWordTable.GetWord(code);
	}

	/// <summary>
	/// ウィンドウを開く
	/// </summary>
	public void Open()
	{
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
		// Disabled before closing so further taps are ignored during the exit animation.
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
