using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// サブストーリー一覧：キャラ選択で選んだキャラクターのサブストーリー（解放済みを選べる）
/// </summary>
public class SubStoryController : CommonPopupController
{
	/// <summary>レイキャスト</summary>
	[SerializeField] GraphicRaycaster graphicRaycaster;

	/// <summary>CLOSEボタン</summary>
	[SerializeField] CustomButton closeButton;

	/// <summary>サブストーリーのボタン（子にタイトルのText）</summary>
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
	/// サブストーリー一覧を開く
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
	/// 閉じるとキャラ選択に戻る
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

		// ステージセレクトから来た時は戻った時にステージセレクトも開く
		TransitionManager.Instance.IsStageSelectToSubStory = transitionMap.RootState == TransitionMap.Status.StageSelect;

		transitionMap.StepTo(TransitionMap.Status.GotoSubStory);
	}

	/// <summary>
	/// キャラ選択のサブストーリーボタンで開く（AreaMapが先に開いた時はそのまま）
	/// </summary>
	void StateChanged(object sender, System.EventArgs e)
	{
		if (TransitionManager.Instance.TransitionMap.State == TransitionMap.Status.SubStory && Phase == Phases.Closed)
		{
			Open();
		}
	}
}
