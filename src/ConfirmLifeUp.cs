/*
 * Confirms buying lives with coins, on the area map or in the main game. Opening on
 * ConfirmLifeTrade fills in the selected item's price and the current coins. Yes buys and returns
 * to LifeTrade; No returns to the previous state.
 */
using UnityEngine;

public class ConfirmLifeUp : SSPopupController
{
    [SerializeField]
    private NumberSpriteController coin;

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
            TransitionManager.Instance.TransitionMainGame.StateChanged -= StateChanged;
        }
    }

    /// <summary>
    /// The coins shown are read when the popup opens, before any purchase.
    /// </summary>
    private void SetContent()
    {
        ItemData itemData = ApplicationManager.Instance.SelectItemData;

        string content = string.Format(PopupWordTable.GetWord("ConfirmLifeUp"), itemData.Price);

        Content.text = content;

        coin.NowValue = ApplicationManager.Instance.UserData.Coin;
    }

    /// <summary>
    /// Buys with the selected item, then sends a retention event named from its Life value before
    /// choosing the next state; Life 3 gives change_life_3.
    /// </summary>
    protected override void YesButtonAnimationFinished()
    {
        ApplicationManager.Instance.UserData.BuyLife(ApplicationManager.Instance.SelectItemData);

        ApplicationManager.Instance.Retention(string.Format("change_life_{0}", ApplicationManager.Instance.SelectItemData.Life));

        if (InAreaMapScene())
        {
            NextTransitionMap = TransitionMap.Status.LifeTrade;
        }
        else
        {
            NextTransitionMainGame = TransitionMainGame.Status.LifeTrade;
        }

        CloseWindow();
    }

    /// <summary>
    /// In both scenes, No returns to the state that opened the popup.
    /// </summary>
    protected override void NoButtonAnimationFinished()
    {
        if (InAreaMapScene())
        {
            NextTransitionMap = TransitionManager.Instance.TransitionMap.PrevState;
        }
        else
        {
            NextTransitionMainGame = TransitionManager.Instance.TransitionMainGame.PrevState;
        }

        CloseWindow();
    }

    /// <summary>
    /// Subscribed to both transitions, but it only acts on the one for the current scene.
    /// </summary>
    private void StateChanged(object sender, System.EventArgs e)
    {
        if (InAreaMapScene())
        {
            TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;

            if (transitionMap.State == TransitionMap.Status.ConfirmLifeTrade)
            {
                SetContent();

                OpenWindow();
            }
        }
        else
        {
            TransitionMainGame transitionMainGame = TransitionManager.Instance.TransitionMainGame;

            if (transitionMainGame.State == TransitionMainGame.Status.ConfirmLifeTrade)
            {
                SetContent();

                OpenWindow();
            }
        }
    }
}
