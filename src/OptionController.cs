using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// オプションメニュー：BGM・SEのON/OFFとヘルプ
/// </summary>
public class OptionController : MonoBehaviour
{
	/// <summary>オプションのレイキャスト</summary>
	[SerializeField] GraphicRaycaster graphicRaycaster;

	/// <summary>メニュー</summary>
	[SerializeField] GameObject menu;

	/// <summary>オプションボタン（メニューの開閉）</summary>
	[SerializeField] CustomButton optionButton;

	/// <summary>BGMボタン</summary>
	[SerializeField] CustomButton bgmButton;

	/// <summary>SEボタン</summary>
	[SerializeField] CustomButton seButton;

	/// <summary>HELPボタン</summary>
	[SerializeField] CustomButton helpButton;

	/// <summary>BGMのON/OFF表示</summary>
	[SerializeField] SwitchSpriteController bgmSprite;

	/// <summary>SEのON/OFF表示</summary>
	[SerializeField] SwitchSpriteController seSprite;

	/// <summary>ヘルプコントローラ</summary>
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
