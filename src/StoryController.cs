using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Story scene: shows the title and subtitle of the story being read (the main story, or the sub
/// story chosen on the map); a tap ends it and returns to the area map.
/// </summary>
public class StoryController : MonoBehaviour
{
	[SerializeField] private ScreenFader screenFader;
	[SerializeField] private CustomButton screenButton;
	[SerializeField] private Text title;
	[SerializeField] private Text subTitle;

	private bool isSubStory;

	private void Start()
	{
		ApplicationManager applicationManager = SingletonMonoBehaviour<ApplicationManager>.Instance;

		// The map sets this flag when it leaves for a sub story.
		isSubStory = SingletonMonoBehaviour<TransitionManager>.Instance.IsTransitionFromSubStory;

		if (isSubStory)
		{
			title.text = applicationManager.CurrentSubStoryData.Title;
			subTitle.text = string.Empty;
		}
		else
		{
			title.text = applicationManager.CurrentMainStoryData.Title;
			subTitle.text = applicationManager.CurrentMainStoryData.SubTitle;
		}

		screenButton.onClick.AddListener(OnClickScreenButton);
	}

	private void OnDestroy()
	{
		screenButton.onClick.RemoveAllListeners();
	}

	private void OnClickScreenButton()
	{
		// Taps during the fade-in are ignored.
		if (screenFader.Time > 0f)
		{
			return;
		}

		screenButton.interactable = false;

		UserData userData = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData;
		if (isSubStory)
		{
			SingletonMonoBehaviour<ApplicationManager>.Instance.CurrentSubStoryData.IsRead = true;
			DataManager.SaveData();
		}
		else
		{
			userData.SaveReadEndStoryData();
		}

		screenFader.StartFade(ScreenFader.Type.FadeOut, Color.black, 0.5f);
		StartCoroutine(WaitFadeOut());
	}

	private IEnumerator WaitFadeOut()
	{
		yield return new WaitUntil(() => screenFader.Time <= 0f);
		SceneManager.LoadScene("AreaMap");
	}
}
