// Stand-in for the coin store: the store's billing service and its screen are not in this project. It opens when the
// state steps to Store, says that nothing can be bought here, buys nothing, adds no coins and sets no purchase flag;
// its close button steps back to where the player came from, as the popups' own No does.
using System;

public class StoreStandIn : SSPopupController
{
	/// <summary>The map state the coin shortage popup was opened from.</summary>
	private TransitionMap.Status shortageFrom;

	private new void Start()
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
				NextTransitionMap = map.PrevState == TransitionMap.Status.CoinShortage ? shortageFrom : map.PrevState;
				OpenWindow();
			}
		}
		else if (TransitionManager.Instance.TransitionMainGame.State == TransitionMainGame.Status.Store)
		{
			// In a stage the store is reached from the life trade only (its "+" or its coin shortage).
			NextTransitionMainGame = TransitionMainGame.Status.LifeTrade;
			OpenWindow();
		}
	}

	/// <summary>The close button: the step back set on opening follows the exit animation.</summary>
	protected override void NoButtonAnimationFinished()
	{
		CloseWindow();
	}
}
