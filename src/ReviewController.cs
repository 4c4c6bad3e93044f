using UnityEngine;

/// <summary>
/// Review request: YES opens the store. Either answer closes it and goes to stage select
/// </summary>
public class ReviewController : SSPopupController
{
    /// <summary>Store URL</summary>
    [SerializeField]
    private string storeURL;

    /// <summary>
    /// Shown once: the saved flag stops UserData.SaveClearStageData asking again.
    /// </summary>
    public void Open()
    {
        ApplicationManager.Instance.UserData.IsShowReview = true;
        DataManager.SaveData();

        OpenWindow();
    }

    protected override void YesButtonAnimationFinished()
    {
        Application.OpenURL(storeURL);

        NextTransitionMap = TransitionMap.Status.StageSelect;

        CloseWindow();
    }

    protected override void NoButtonAnimationFinished()
    {
        NextTransitionMap = TransitionMap.Status.StageSelect;

        CloseWindow();
    }
}
