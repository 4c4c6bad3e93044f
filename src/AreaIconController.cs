/*
 * Plays an area icon's animations and turns its effect objects on or off. Select plays the click
 * animation and then a loop, UnSelect cancels it back to the appear loop, and Release shows the
 * release effect and plays the appear sequence. The stored coroutine handle keeps repeated Select
 * calls from restarting a running click.
 */
using System.Collections;
using UnityEngine;

public class AreaIconController : MonoBehaviour {
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private GameObject currentEffect;
    [SerializeField]
    private GameObject releaseEffect;
    [SerializeField]
    private GameObject areaImage;

    /// <summary>
    /// Non-null only while the click coroutine runs; the coroutine or UnSelect clears it.
    /// </summary>
    private Coroutine waitForClickAnimation;

    public void Select() {
        if (waitForClickAnimation == null) {
            waitForClickAnimation = StartCoroutine(WaitForClickAnimation());
        }
    }

    public void UnSelect() {
        if (waitForClickAnimation != null) {
            StopCoroutine(waitForClickAnimation);
            waitForClickAnimation = null;
        }
        animator.Play("Icon_Appear_Loop");
    }

    public void Release() {
        releaseEffect.SetActive(true);
        StartCoroutine(WaitForAppearAnimation());
    }

    public void Relased() {
        animator.Play("Icon_Appear_Loop");
    }

    private IEnumerator WaitForClickAnimation() {
        animator.Play("Icon_Click");
        // Waits one frame after Play before handing layer 0 to WaitForAnimation.
        yield return null;
        yield return new WaitForAnimation(animator, 0);
        animator.Play("Icon_Loop");
        // Clearing the handle lets a later Select start the click again.
        waitForClickAnimation = null;
    }

    private IEnumerator WaitForAppearAnimation() {
        animator.Play("Appear");
        yield return null;
        yield return new WaitForAnimation(animator, 0);
        animator.Play("Icon_Appear_Loop");
    }

    public void PlayCurrentEffect() {
        currentEffect.SetActive(true);
    }

    public void Cleared() {
        areaImage.SetActive(false);
    }
}
