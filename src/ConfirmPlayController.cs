/*
 * Asks whether to play the selected area and stage. Input stays off from Open until the enter
 * animation ends. Yes steps straight to Play without closing, and No closes, after which the map
 * steps back to StageSelect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPlayController : SSPopupController
{
    [SerializeField]
    private GraphicRaycaster graphicRaycaster;

    public void Open()
    {
        Content.text = string.Format(PopupWordTable.GetWord("ConfirmPlay"), StageManager.Instance.AreaID, StageManager.Instance.StageID);

        graphicRaycaster.enabled = false;

        OpenWindow();
    }

    protected override void EnterAnimationFinished()
    {
        graphicRaycaster.enabled = true;

        base.EnterAnimationFinished();
    }

    protected override void ExitAnimationFinished()
    {
        TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.StageSelect);
    }

    protected override void OnClickYesButton()
    {
        // Input is cut so the choice cannot be made twice.
        graphicRaycaster.enabled = false;

        TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.Play);
    }

    protected override void OnClickNoButton()
    {
        graphicRaycaster.enabled = false;

        CloseWindow();
    }
}
