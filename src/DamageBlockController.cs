using UnityEngine;

/// <summary>
/// Damage block
/// </summary>
public class DamageBlockController : MonoBehaviour {
	/// <summary>
	/// Plays the attack animation
	/// </summary>
	public void PlayAnimation() {
		Animator animator = GetComponent<Animator>();
		if (animator != null) {
			animator.Play("Damage");
		}
	}
}
