using System;

/// <summary>
/// State machine of the area map screens and popups. Each step remembers where it came from and
/// tells the listeners.
/// </summary>
public class TransitionMap
{
	public enum Status
	{
		AreaSelect,
		StageSelect,
		CharacterSelect,
		CharacterUnlock,
		CharaStoryRelease,
		ClearAreaBySubMode,
		ClearRank,
		CoinShortage,
		ConfirmLifeTrade,
		ConfirmRelease,
		FirstClearRank5,
		GotoSkipStage,
		GotoSubStory,
		Help,
		ItemGet,
		LifeEmpty,
		LifeTrade,
		OpenConfirmPlay,
		Option,
		Play,
		ReadStory,
		Release,
		Review,
		RewardLifeGet,
		StageSkip,
		Store,
		SubStory,
	}

	public Status State { get; private set; }

	public Status PrevState { get; private set; }

	/// <summary>
	/// The screen (area or stage select) that popups return to when they close.
	/// </summary>
	public Status RootState { get; set; }

	public event EventHandler StateChanged;

	public void StepTo(Status status)
	{
		PrevState = State;
		State = status;

		if (StateChanged != null)
		{
			StateChanged(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// True when the last step went from the first state to the second.
	/// </summary>
	public bool IsCheckStateToState(Status from, Status to)
	{
		return PrevState == from && State == to;
	}
}
