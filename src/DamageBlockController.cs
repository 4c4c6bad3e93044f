using UnityEngine;

/// <summary>
/// ダメージブロック
/// </summary>
public class DamageBlockController : MonoBehaviour {
	/// <summary>
	/// 攻撃アニメーション再生
	/// </summary>
	public void PlayAnimation() {
		Animator animator = GetComponent<Animator>();
		if (animator != null) {
			animator.Play("Damage");
		}
	}
}
