using UnityEngine;

/// <summary>
/// Stage skip: skips a playable stage for the item's price (goes to coin shortage when short)
/// </summary>
public class StageSkipController : SSPopupController
{
    /// <summary>Player's coins display</summary>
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
    /// Asks whether to skip the stage of StageManager.StageID
    /// </summary>
    public void Open()
    {
        for (int i = 0; i < ItemTable.GetLength(); i++)
        {
            if (ItemTable.GetID(i) == "StageSkip")
            {
                ApplicationManager.Instance.SelectItemData = new ItemData(i);
            }
        }

        TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.StageSkip);
    }

    private void SetContent()
    {
        Content.text = string.Format(PopupWordTable.GetWord("StageSkip"), ApplicationManager.Instance.SelectItemData.Price);

        coin.NowValue = ApplicationManager.Instance.UserData.Coin;
    }

    protected override void YesButtonAnimationFinished()
    {
        UserData userData = ApplicationManager.Instance.UserData;
        int price = ApplicationManager.Instance.SelectItemData.Price;

        if (userData.Coin >= price)
        {
            Skip();

            userData.SubtractCoin(price);

            NextTransitionMap = TransitionMap.Status.GotoSkipStage;
        }
        else
        {
            NextTransitionMap = TransitionMap.Status.CoinShortage;
        }

        CloseWindow();
    }

    protected override void NoButtonAnimationFinished()
    {
        NextTransitionMap = TransitionMap.Status.GotoSkipStage;

        CloseWindow();
    }

    /// <summary>
    /// Marks the stage skipped and releases what its first clear would: the area's story after
    /// stages 10 and 20, else the next stage.
    /// </summary>
    private void Skip()
    {
        int areaID = StageManager.Instance.AreaID;
        int stageID = StageManager.Instance.StageID;
        UserData userData = ApplicationManager.Instance.UserData;

        userData.GetUserStageData(areaID, stageID).IsSkip = true;

        if (stageID % 10 == 0)
        {
            userData.StoryDataList["Scenario_" + string.Format("{0:000}", areaID * 2 + stageID / 20)].IsRelased = true;
        }
        else
        {
            userData.GetUserStageData(areaID, stageID + 1).IsPlayable = true;
        }
    }

    /// <summary>
    /// Opens on StageSkip (also when coin shortage returns here); back in GotoSkipStage it steps
    /// on to StageSelect, which gives the map its input back.
    /// </summary>
    private void StateChanged(object sender, System.EventArgs e)
    {
        TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;

        if (transitionMap.State == TransitionMap.Status.StageSkip)
        {
            SetContent();

            OpenWindow();
        }
        else if (transitionMap.IsCheckStateToState(TransitionMap.Status.StageSkip, TransitionMap.Status.GotoSkipStage))
        {
            transitionMap.StepTo(TransitionMap.Status.StageSelect);
        }
    }
}
