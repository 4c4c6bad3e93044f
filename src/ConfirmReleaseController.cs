/*
 * Confirms releasing a character for coins on the area map. It opens when the map reaches
 * ConfirmRelease, showing the cost and name from SelectCharacterData together with the player's
 * coins. Yes moves to Release, which CharacterSelectController handles by spending the coins, and
 * No returns to the previous state.
 */
using UnityEngine;

public class ConfirmReleaseController : SSPopupController
{
    [SerializeField]
    private NumberSpriteController coin;

    private void Start()
    {
        base.Start();

        TransitionManager.Instance.TransitionMap.StateChanged += StateChanged;
    }

    private void OnDestroy()
    {
        if (TransitionManager.Instance != null)
        {
            TransitionManager.Instance.TransitionMap.StateChanged -= StateChanged;
        }
    }

    /// <summary>
    /// Relies on SelectCharacterData having been set before the state change, as the character
    /// select release button does.
    /// </summary>
    private void SetContent()
    {
        CharacterData selectCharacterData = ApplicationManager.Instance.SelectCharacterData;

        string content = string.Format(PopupWordTable.GetWord("ConfirmCharacterRelease"), selectCharacterData.ReleaseCost, selectCharacterData.Name);

        Content.text = content;

        coin.NowValue = ApplicationManager.Instance.UserData.Coin;
    }

    protected override void YesButtonAnimationFinished()
    {
        NextTransitionMap = TransitionMap.Status.Release;

        CloseWindow();
    }

    protected override void NoButtonAnimationFinished()
    {
        NextTransitionMap = TransitionManager.Instance.TransitionMap.PrevState;

        CloseWindow();
    }

    private void StateChanged(object sender, System.EventArgs e)
    {
        TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;

        if (transitionMap.State == TransitionMap.Status.ConfirmRelease)
        {
            SetContent();

            OpenWindow();
        }
    }
}
