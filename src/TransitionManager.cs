using UnityEngine;

/// <summary>
/// Carries what one scene tells the next (what was released, where the player came from) and
/// holds the state machines of the area map and the main game.
/// </summary>
public class TransitionManager : SingletonMonoBehaviour<TransitionManager>
{
	public TransitionMap TransitionMap { get; private set; }

	public TransitionMainGame TransitionMainGame { get; private set; }

	public bool IsClearRank5 { get; set; }

	public bool IsMaxLifeUp { get; set; }

	public bool IsNewAreaReleased { get; set; }

	public bool IsNewStageReleased { get; set; }

	public bool IsReleaseCharaStory { get; set; }

	public bool IsShowReview { get; set; }

	public bool IsStageSelectToSubStory { get; set; }

	public bool IsTransitionFromAreaMap { get; set; }

	public bool IsTransitionFromSubStory { get; set; }

	public bool IsUnlockCharacter { get; set; }

	/// <summary>
	/// Index of the area whose clear released the next one.
	/// </summary>
	public int ReleaseAreaID { get; set; }

	/// <summary>
	/// Scroll position of the stage select list when the map was left.
	/// </summary>
	public float StageSelectContentPosition { get; set; }

	protected override void Awake()
	{
		base.Awake();

		TransitionMap = new TransitionMap();
		TransitionMainGame = new TransitionMainGame();
	}
}
