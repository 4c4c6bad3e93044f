using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Option menu: BGM and SE on/off, and help
/// </summary>
public class OptionController : MonoBehaviour
{
	/// <summary>Option raycaster</summary>
	[SerializeField] GraphicRaycaster graphicRaycaster;

	/// <summary>Menu</summary>
	[SerializeField] GameObject menu;

	/// <summary>Option button (opens and closes the menu)</summary>
	[SerializeField] CustomButton optionButton;

	/// <summary>BGM button</summary>
	[SerializeField] CustomButton bgmButton;

	/// <summary>SE button</summary>
	[SerializeField] CustomButton seButton;

	/// <summary>HELP button</summary>
	[SerializeField] CustomButton helpButton;

	/// <summary>BGM on/off display</summary>
	[SerializeField] SwitchSpriteController bgmSprite;

	/// <summary>SE on/off display</summary>
	[SerializeField] SwitchSpriteController seSprite;

	/// <summary>Help controller</summary>
	[SerializeField] HelpController helpController;

	void Start()
	{
		optionButton.onClick.AddListener(OnClickOptionButton);
		bgmButton.onClick.AddListener(OnClickBGMButton);
		seButton.onClick.AddListener(OnClickSEButton);
		helpButton.onClick.AddListener(OnClickHelpButton);

		UpdateSwitch();
	}

	/// <summary>
	/// HelpController turns this raycaster back on when it closes: the map then returns to its root state.
	/// </summary>
	void Update()
	{
		TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;

		if (transitionMap.State == TransitionMap.Status.Help && graphicRaycaster.enabled)
		{
			transitionMap.StepTo(transitionMap.RootState);
		}
	}

	void OnClickOptionButton()
	{
		TransitionMap transitionMap = TransitionManager.Instance.TransitionMap;

		if (menu.activeSelf)
		{
			menu.SetActive(false);
			// A screen opened while the menu was open (stage select) is where the map now is.
			if (transitionMap.State == TransitionMap.Status.Option)
			{
				transitionMap.StepTo(transitionMap.RootState);
			}
		}
		else
		{
			transitionMap.RootState = transitionMap.State;
			menu.SetActive(true);
			transitionMap.StepTo(TransitionMap.Status.Option);
		}
	}

	void OnClickBGMButton()
	{
		UserData userData = ApplicationManager.Instance.UserData;
		userData.MuteBGM(!userData.IsMuteBGM);

		UpdateSwitch();
	}

	void OnClickSEButton()
	{
		UserData userData = ApplicationManager.Instance.UserData;
		userData.MuteSE(!userData.IsMuteSE);

		UpdateSwitch();
	}

	void OnClickHelpButton()
	{
		menu.SetActive(false);
		graphicRaycaster.enabled = false;

		TransitionManager.Instance.TransitionMap.StepTo(TransitionMap.Status.Help);
		helpController.Open();
	}

	/// <summary>
	/// 0 is on, 1 is muted
	/// </summary>
	void UpdateSwitch()
	{
		bgmSprite.Set(ApplicationManager.Instance.UserData.IsMuteBGM ? 1 : 0);
		seSprite.Set(ApplicationManager.Instance.UserData.IsMuteSE ? 1 : 0);
	}
}
