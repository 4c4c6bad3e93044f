/*
 * Shows how many coins the player is missing, on the area map or in the main game depending on
 * InAreaMapScene. It opens whenever the matching transition reaches CoinShortage. Yes moves to the
 * store and No goes back.
 */
using UnityEngine;

public class CoinShortageController : SSPopupController
{
    private void Start()
    {
        base.Start();

        TransitionManager.Instance.TransitionMap.StateChanged += StateChanged;
        TransitionManager.Instance.TransitionMainGame.StateChanged += StateChanged;
    }

    private void OnDestroy()
    {
        if (TransitionManager.Instance != null)
        {
            TransitionManager.Instance.TransitionMap.StateChanged -= StateChanged;
        }

        if (TransitionManager.Instance != null)
        {
            TransitionManager.Instance.TransitionMainGame.StateChanged -= StateChanged;
        }
    }

    /// <summary>
    /// The missing amount is the cost minus current coins: a cost of 500 with 320 coins shows 180.
    /// The cost is the selected character's release cost, except when the popup was reached from
    /// life trade or stage skip on the map, or from life trade in the main game; then the selected
    /// item's price is used.
    /// </summary>
    private void SetContent()
    {
        int cost = ApplicationManager.Instance.SelectCharacterData.ReleaseCost;

        if (InAreaMapScene())
        {
            if(TransitionManager.Instance.TransitionMap.PrevState == TransitionMap.Status.LifeTrade
                ||TransitionManager.Instance.TransitionMap.PrevState == TransitionMap.Status.StageSkip)
            {
                cost = ApplicationManager.Instance.SelectItemData.Price;
            }
        }
        else
        {
            if (TransitionManager.Instance.TransitionMainGame.PrevState == TransitionMainGame.Status.LifeTrade)
            {
                cost = ApplicationManager.Instance.SelectItemData.Price;
            }
        }

        string text = string.Format(PopupWordTable.GetWord("CoinShortage"), cost - ApplicationManager.Instance.UserData.Coin);

        Content.text = text;
    }

    protected override void YesButtonAnimationFinished()
    {
        if (InAreaMapScene())
        {
            NextTransitionMap = TransitionMap.Status.Store;
        }
        else
        {
            NextTransitionMainGame = TransitionMainGame.Status.Store;
        }

        CloseWindow();
    }

    /// <summary>
    /// On the map, No returns to whichever state opened the popup; in the main game it always
    /// returns to LifeTrade.
    /// </summary>
    protected override void NoButtonAnimationFinished()
    {
        if (InAreaMapScene())
        {
            NextTransitionMap = TransitionManager.Instance.TransitionMap.PrevState;
        }
        else
        {
            NextTransitionMainGame = TransitionMainGame.Status.LifeTrade;
        }

        CloseWindow();
    }

    /// <summary>
    /// Content is refreshed before opening, so the shortfall uses the coins and selection at that
    /// moment.
    /// </summary>
    private void StateChanged(object sender, System.EventArgs e)
    {
        if (InAreaMapScene())
        {
            TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;

            if (transitionMap.State == TransitionMap.Status.CoinShortage)
            {
                SetContent();

                OpenWindow();
            }
        }
        else
        {
            TransitionMainGame transitionMainGame = TransitionManager.Instance.TransitionMainGame;

            if (transitionMainGame.State == TransitionMainGame.Status.CoinShortage)
            {
                SetContent();

                OpenWindow();
            }
        }
    }
}
