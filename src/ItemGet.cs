/*
 * Shows a one-button popup whose text comes from PopupWordTable and stores, in inherited fields,
 * the transition state that should follow it. Callers pick a SetContent overload and then call
 * Open. Input is blocked from Open until the enter animation ends, and is blocked again as soon as
 * the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemGet : SSPopupController
{
    [SerializeField] private GraphicRaycaster graphicRaycaster;

    public void SetContent(string code, TransitionMap.Status nextTransition, int fontSize = 52)
    {
        // For "ReleaseSubStory" the word entry is a format string, and the current character's
        // name is inserted into it.
        if (code == "ReleaseSubStory")
        {
            Content.text = string.Format(PopupWordTable.GetWord(code), SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CurrentCharacter.Name);
        }
        else
        {
            Content.text = PopupWordTable.GetWord(code);
        }
        // Only this overload sets the font size. The other two keep whatever size was last
        // applied, which may be a non-default size from an earlier call.
        Content.fontSize = fontSize;
        NextTransitionMap = nextTransition;
    }

    public void SetContent(string code, int value, TransitionMap.Status nextTransition)
    {
        Content.text = string.Format(PopupWordTable.GetWord(code), value);
        NextTransitionMap = nextTransition;
    }

    public void SetContent(string code, TransitionMainGame.Status nextTransition)
    {
        Content.text = PopupWordTable.GetWord(code);
        NextTransitionMainGame = nextTransition;
    }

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

    protected override void ExitAnimationFinished()
    {
        base.ExitAnimationFinished();
    }

    protected override void OnClickYesButton()
    {
        graphicRaycaster.enabled = false;
        base.OnClickYesButton();
        CloseWindow();
    }
}
