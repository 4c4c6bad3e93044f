using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with a message and yes/no buttons. A pressed button plays its "Push" animation (when it
/// has an Animator) before the subclass hears of it; the map or main game state set as the next
/// one is stepped to once the window has closed.
/// </summary>
public class SSPopupController : CommonPopupController
{
	/// <summary>
	/// The message.
	/// </summary>
	[SerializeField] private Text content;
	/// <summary>
	/// Yes (or OK) button; may be left empty.
	/// </summary>
	[SerializeField] private CustomButton yesButton;
	/// <summary>
	/// No button; may be left empty.
	/// </summary>
	[SerializeField] private CustomButton noButton;

	private TransitionMap.Status? nextTransitionMap;
	private TransitionMainGame.Status? nextTransitionMainGame;

	protected Text Content
	{
		get { return content; }
	}

	protected TransitionMap.Status NextTransitionMap
	{
		set { nextTransitionMap = value; }
	}

	protected TransitionMainGame.Status NextTransitionMainGame
	{
		set { nextTransitionMainGame = value; }
	}

	protected new void Start()
	{
		base.Start();

		if (yesButton != null)
		{
			yesButton.onClick.AddListener(OnClickYesButton);
		}
		if (noButton != null)
		{
			noButton.onClick.AddListener(OnClickNoButton);
		}
	}

	protected virtual void OnClickYesButton()
	{
		StartCoroutine(PlayButtonAnimation(yesButton, YesButtonAnimationFinished));
	}

	protected virtual void OnClickNoButton()
	{
		StartCoroutine(PlayButtonAnimation(noButton, NoButtonAnimationFinished));
	}

	private IEnumerator PlayButtonAnimation(CustomButton button, System.Action finished)
	{
		Animator buttonAnimator = button.GetComponent<Animator>();
		if (buttonAnimator != null)
		{
			buttonAnimator.Play("Push");
			yield return null;
			yield return new WaitForAnimation(buttonAnimator, 0);
		}
		else
		{
			yield return null;
		}
		finished();
	}

	protected virtual void YesButtonAnimationFinished()
	{
	}

	protected virtual void NoButtonAnimationFinished()
	{
	}

	protected override void ExitAnimationFinished()
	{
		base.ExitAnimationFinished();

		if (nextTransitionMap.HasValue)
		{
			TransitionMap.Status next = nextTransitionMap.Value;
			nextTransitionMap = null;
			TransitionManager.Instance.TransitionMap.StepTo(next);
		}

		if (nextTransitionMainGame.HasValue)
		{
			TransitionMainGame.Status next = nextTransitionMainGame.Value;
			nextTransitionMainGame = null;
			TransitionManager.Instance.TransitionMainGame.StepTo(next);
		}
	}
}
