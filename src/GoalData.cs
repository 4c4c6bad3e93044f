using UnityEngine;

/// <summary>
/// ゴールデータ
/// </summary>
public class GoalData : MonoBehaviour {
	/// <summary>アニメーション</summary>
	[SerializeField]
	private Animator animator;
	
	/// <summary>壁判定</summary>
	[SerializeField]
	private BoundCollision boundCollision;

	/// <summary>
	/// アニメーション取得・設定
	/// </summary>
	public Animator Animator {
		get { return animator; }
		// Serialized references are normally set in the inspector; the setters allow replacing
		// them at runtime.
		set { animator = value; }
	}

	/// <summary>
	/// 壁判定を取得・設定
	/// </summary>
	public BoundCollision BoundCollision {
		get { return boundCollision; }
		set { boundCollision = value; }
	}
}
