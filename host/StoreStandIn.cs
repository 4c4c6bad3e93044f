// Stand-in for the coin store: the store's billing service and its screen are not in this project. It opens when the
// state steps to Store, says that nothing can be bought here, buys nothing, adds no coins and sets no purchase flag;
// its close button steps back to where the player came from.
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoreStandIn : CommonPopupController
{
	[SerializeField] private CustomButton closeButton;
	[SerializeField] private GraphicRaycaster graphicRaycaster;

	/// <summary>The map state the coin shortage popup was opened from.</summary>
	private TransitionMap.Status shortageFrom;
	/// <summary>Where the close button steps back to on the map.</summary>
	private TransitionMap.Status back;

	private new void Start()
	{
		base.Start();
		closeButton.onClick.AddListener(OnClickCloseButton);
		OnEnterAnimationFinished += (sender, e) => graphicRaycaster.enabled = true;
		OnExitAnimationFinished += ExitFinished;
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

	private void StateChanged(object sender, EventArgs e)
	{
		if (InAreaMapScene())
		{
			TransitionMap map = TransitionManager.Instance.TransitionMap;
			if (map.State == TransitionMap.Status.CoinShortage)
			{
				shortageFrom = map.PrevState;
			}
			if (map.State == TransitionMap.Status.Store)
			{
				// From the life trade's "+", or from a coin shortage: back to the screen that opened it.
				back = map.PrevState == TransitionMap.Status.CoinShortage ? shortageFrom : map.PrevState;
				OpenWindow();
			}
		}
		else if (TransitionManager.Instance.TransitionMainGame.State == TransitionMainGame.Status.Store)
		{
			// In a stage the store is reached from the life trade only (its "+" or its coin shortage).
			OpenWindow();
		}
	}

	private void OnClickCloseButton()
	{
		graphicRaycaster.enabled = false;
		CloseWindow();
	}

	private void ExitFinished(object sender, EventArgs e)
	{
		if (InAreaMapScene())
		{
			TransitionManager.Instance.TransitionMap.StepTo(back);
		}
		else
		{
			TransitionManager.Instance.TransitionMainGame.StepTo(TransitionMainGame.Status.LifeTrade);
		}
	}
}
