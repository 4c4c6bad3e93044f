using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the popups: the window child is hidden at start, shown with its "Enter" animation and
/// hidden again after its "Exit" animation. The component's own object stays active, so the
/// subclasses can run coroutines after the window has closed.
/// </summary>
public class CommonPopupController : MonoBehaviour
{
	public enum Phases
	{
		/// <summary>The window is hidden.</summary>
		Closed,
		/// <summary>The window is tucked in: the same phase as Closed.</summary>
		Inner = Closed,
		/// <summary>The enter animation is playing.</summary>
		Enter,
		/// <summary>The window is open and waits for input.</summary>
		Idle,
		/// <summary>The exit animation is playing.</summary>
		Exit,
	}

	/// <summary>
	/// The part of the popup that is shown and hidden.
	/// </summary>
	[SerializeField] private GameObject window;
	/// <summary>
	/// Plays the window's "Enter" and "Exit" states; without one the window opens and closes at once.
	/// </summary>
	[SerializeField] private Animator animator;

	protected Phases Phase { get; private set; }

	protected event EventHandler OnEnterAnimationFinished;
	protected event EventHandler OnExitAnimationFinished;

	protected void Start()
	{
		window.SetActive(false);
		Phase = Phases.Closed;
	}

	protected virtual void OpenWindow()
	{
		window.SetActive(true);
		Phase = Phases.Enter;
		StartCoroutine(PlayWindowAnimation("Enter", EnterAnimationFinished));
	}

	protected void CloseWindow()
	{
		Phase = Phases.Exit;
		StartCoroutine(PlayWindowAnimation("Exit", () =>
		{
			window.SetActive(false);
			Phase = Phases.Closed;
			ExitAnimationFinished();
		}));
	}

	private IEnumerator PlayWindowAnimation(string state, Action finished)
	{
		if (animator != null)
		{
			animator.Play(state);
			// A frame passes so the animator has entered the state before the wait reads it.
			yield return null;
			yield return new WaitForAnimation(animator, 0);
		}
		else
		{
			yield return null;
		}
		finished();
	}

	protected virtual void EnterAnimationFinished()
	{
		Phase = Phases.Idle;

		if (OnEnterAnimationFinished != null)
		{
			OnEnterAnimationFinished(this, EventArgs.Empty);
		}
	}

	protected virtual void ExitAnimationFinished()
	{
		if (OnExitAnimationFinished != null)
		{
			OnExitAnimationFinished(this, EventArgs.Empty);
		}
	}

	protected bool InAreaMapScene()
	{
		return SceneManager.GetActiveScene().name == "AreaMap";
	}
}
