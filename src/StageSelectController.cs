using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stage select: the selected area's 20 stages, and a story after every 10 stages
/// </summary>
public class StageSelectController : MonoBehaviour
{
    /// <summary>Stage select raycaster</summary>
    [SerializeField]
    private GraphicRaycaster graphicRaycaster;

    /// <summary>Area select raycaster</summary>
    [SerializeField]
    private GraphicRaycaster areaSelectGraphicRaycaster;

    /// <summary>Header raycaster</summary>
    [SerializeField]
    private GraphicRaycaster headerGraphicRaycaster;

    /// <summary>Option raycaster</summary>
    [SerializeField]
    private GraphicRaycaster optionGraphicRaycaster;

    /// <summary>Window</summary>
    [SerializeField]
    private GameObject window;

    /// <summary>Window animator</summary>
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// Items: stages 1-10, story, stages 11-20, story, in that order (each item's Root/Base is its button)
    /// </summary>
    [SerializeField]
    private List<Transform> contentList = new List<Transform>();

    /// <summary>Close button</summary>
    [SerializeField]
    private CustomButton closeButton;

    public List<Transform> ContentList { get { return contentList; } }

    /// <summary>
    /// Sequence of the open animation (null when it ends)
    /// </summary>
    public Coroutine enterSequence { get; private set; }

    private void Start()
    {
        closeButton.onClick.AddListener(OnClickCloseButton);

        for (int i = 0; i < contentList.Count; i++)
        {
            int index = i;
            contentList[i].FindChild("Root/Base").GetComponent<CustomButton>().onClick.AddListener(() => OnClickItem(index));
            Transform skip = contentList[i].FindChild("Root/Skip");
            if (skip != null)
            {
                skip.GetComponent<CustomButton>().onClick.AddListener(() => OnClickSkip(index));
            }
        }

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
    /// Opens on the area of StageManager.AreaID
    /// </summary>
    public void Open()
    {
        SetContent();

        graphicRaycaster.enabled = false;
        window.SetActive(true);
        enterSequence = StartCoroutine(EnterSequence());
    }

    private IEnumerator EnterSequence()
    {
        animator.Play("In");
        yield return null;
        yield return new WaitForAnimation(animator, 0);

        graphicRaycaster.enabled = true;
        headerGraphicRaycaster.enabled = true;
        optionGraphicRaycaster.enabled = true;
        enterSequence = null;
    }

    /// <summary>
    /// Item i is a story when it follows ten stages (i = 10, 21); the others are stages 1-20.
    /// </summary>
    private void SetContent()
    {
        int areaID = StageManager.Instance.AreaID;
        UserData userData = ApplicationManager.Instance.UserData;

        for (int i = 0; i < contentList.Count; i++)
        {
            Transform item = contentList[i];
            CustomButton button = item.FindChild("Root/Base").GetComponent<CustomButton>();
            Text title = item.FindChild("Root/Base/Text").GetComponent<Text>();

            if (IsStory(i))
            {
                StoryData storyData = userData.StoryDataList[GetScenarioID(areaID, i)];
                item.gameObject.SetActive(storyData.IsRelased);
                title.text = storyData.Title;
            }
            else
            {
                StageData stageData = userData.GetUserStageData(areaID, GetStageID(i));
                button.interactable = stageData.IsPlayable;
                title.text = stageData.Title;

                // Show the rank of a cleared stage
                NumberSpriteController rank = item.FindChild("Root/Base/Rank").GetComponent<NumberSpriteController>();
                rank.gameObject.SetActive(stageData.IsClear);
                rank.NowValue = stageData.ClearRank;

                // A playable stage that is neither cleared nor skipped can be skipped
                item.FindChild("Root/Skip").gameObject.SetActive(stageData.IsPlayable && !stageData.IsClear && !stageData.IsSkip);
            }
        }
    }

    private static bool IsStory(int index)
    {
        return index % 11 == 10;
    }

    private static int GetStageID(int index)
    {
        return index - index / 11 + 1;
    }

    /// <summary>
    /// Area N's stories are Scenario_(2N) after stage 10 and Scenario_(2N+1) after stage 20.
    /// </summary>
    private static string GetScenarioID(int areaID, int index)
    {
        return "Scenario_" + string.Format("{0:000}", areaID * 2 + index / 11);
    }

    private void OnClickItem(int index)
    {
        TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;
        UserData userData = ApplicationManager.Instance.UserData;

        if (IsStory(index))
        {
            ApplicationManager.Instance.CurrentMainStoryData = userData.StoryDataList[GetScenarioID(StageManager.Instance.AreaID, index)];
            userData.SaveReadStoryData();
            transitionMap.StepTo(TransitionMap.Status.ReadStory);
        }
        else if (userData.GetUserStageData(StageManager.Instance.AreaID, GetStageID(index)).IsPlayable)
        {
            // A locked stage opens nothing, whoever presses its button.
            StageManager.Instance.StageID = GetStageID(index);

            // With no lives left, go to life empty (closing it returns to stage select)
            if (userData.PlayerLife <= 0)
            {
                transitionMap.RootState = TransitionMap.Status.StageSelect;
                transitionMap.StepTo(TransitionMap.Status.LifeEmpty);
            }
            else
            {
                transitionMap.StepTo(TransitionMap.Status.OpenConfirmPlay);
            }
        }
    }

    private void OnClickSkip(int index)
    {
        StageManager.Instance.StageID = GetStageID(index);

        TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.GotoSkipStage);
    }

    private void OnClickCloseButton()
    {
        graphicRaycaster.enabled = false;

        StartCoroutine(ExitSequence());
    }

    private IEnumerator ExitSequence()
    {
        animator.Play("Out");
        yield return null;
        yield return new WaitForAnimation(animator, 0);

        window.SetActive(false);
        TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.AreaSelect);

        areaSelectGraphicRaycaster.enabled = true;
        headerGraphicRaycaster.enabled = true;
        optionGraphicRaycaster.enabled = true;
    }

    /// <summary>
    /// Refreshes the content on every return to stage select (to show skips and releases)
    /// </summary>
    private void StateChanged(object sender, System.EventArgs e)
    {
        if (TransitionManager.Instance.TransitionMap.State == TransitionMap.Status.StageSelect && window.activeSelf)
        {
            SetContent();
        }
    }
}
