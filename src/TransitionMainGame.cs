using System;

/// <summary>
/// State machine of the popups inside a stage (game over, life trade and what they lead to).
/// </summary>
public class TransitionMainGame
{
	public enum Status
	{
		Normal,
		GameOver,
		LifeTrade,
		ConfirmLifeTrade,
		CoinShortage,
		RewardLifeGet,
		Store,
	}

	public Status State { get; private set; }

	public Status PrevState { get; private set; }

	public event EventHandler StateChanged;

	/// <summary>
	/// isNotify false moves the state without telling the listeners.
	/// </summary>
	public void StepTo(Status status, bool isNotify = true)
	{
		PrevState = State;
		State = status;

		if (isNotify && StateChanged != null)
		{
			StateChanged(this, EventArgs.Empty);
		}
	}
}
