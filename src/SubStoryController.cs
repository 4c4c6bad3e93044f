using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sub story list: the sub stories of the character chosen in character select (released ones can be chosen)
/// </summary>
public class SubStoryController : CommonPopupController
{
	/// <summary>Raycaster</summary>
	[SerializeField] GraphicRaycaster graphicRaycaster;

	/// <summary>CLOSE button</summary>
	[SerializeField] CustomButton closeButton;

	/// <summary>Sub story buttons (the title Text is a child)</summary>
	[SerializeField] List<CustomButton> subStoryButtons = new List<CustomButton>();

	new void Start()
	{
		base.Start();

		graphicRaycaster.enabled = false;

		closeButton.onClick.AddListener(OnClickCloseButton);

		for (int i = 0; i < subStoryButtons.Count; i++)
		{
			int index = i;
			subStoryButtons[i].onClick.AddListener(() => OnClickSubStoryButton(index));
		}

		TransitionManager.Instance.TransitionMap.StateChanged += StateChanged;
	}

	void OnDestroy()
	{
		if (TransitionManager.Instance != null)
		{
			TransitionManager.Instance.TransitionMap.StateChanged -= StateChanged;
		}
	}

	/// <summary>
	/// Opens the sub story list
	/// </summary>
	public void Open()
	{
		UserData userData = ApplicationManager.Instance.UserData;

		for (int i = 0; i < subStoryButtons.Count; i++)
		{
			SubStoryData subStoryData = userData.SubStoryDataList[SubStoryData.GetScenarioID(i)];

			subStoryButtons[i].interactable = subStoryData.IsRelased;
			subStoryButtons[i].GetComponentInChildren<Text>(true).text = subStoryData.Title;
		}

		graphicRaycaster.enabled = false;

		base.OpenWindow();
	}

	protected override void EnterAnimationFinished()
	{
		base.EnterAnimationFinished();

		graphicRaycaster.enabled = true;
	}

	/// <summary>
	/// Closing returns to character select
	/// </summary>
	protected override void ExitAnimationFinished()
	{
		base.ExitAnimationFinished();

		TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.CharacterSelect);
	}

	void OnClickCloseButton()
	{
		graphicRaycaster.enabled = false;

		CloseWindow();
	}

	/// <summary>
	/// Reads the chosen sub story in the Story scene; AreaMap fades out on SubStory -> GotoSubStory.
	/// </summary>
	void OnClickSubStoryButton(int index)
	{
		TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;

		graphicRaycaster.enabled = false;

		ApplicationManager.Instance.CurrentSubStoryData = ApplicationManager.Instance.UserData.SubStoryDataList[SubStoryData.GetScenarioID(index)];

		// When it came from stage select, stage select opens too on the way back
		TransitionManager.Instance.IsStageSelectToSubStory = transitionMap.RootState == TransitionMap.Status.StageSelect;

		transitionMap.StepTo(TransitionMap.Status.GotoSubStory);
	}

	/// <summary>
	/// Opens from character select's sub story button (left as is when AreaMap opened it first)
	/// </summary>
	void StateChanged(object sender, System.EventArgs e)
	{
		if (TransitionManager.Instance.TransitionMap.State == TransitionMap.Status.SubStory && Phase == Phases.Closed)
		{
			Open();
		}
	}
}
