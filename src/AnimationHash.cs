/*
 * Precomputes the Animator state hashes for the character animations, so callers can pass an int
 * instead of hashing a state name each time. Directional actions come in seventeen _Left and
 * _Right pairs, and GameClear stands alone without a direction. The fields are readonly instance
 * members, filled in when an instance is constructed.
 */
using UnityEngine;

/// <summary>
/// Hashes of the character animator states, named as the members.
/// </summary>
public class AnimationHash
{
	/// <summary>
	/// Animator.StringToHash gives the same int for the same string, so each value only works if
	/// the animator controller has a state with exactly this name. Renaming a state there without
	/// changing the string here leaves a hash that matches no state.
	/// </summary>
	public readonly int ActiveSkill_Left = Animator.StringToHash("ActiveSkill_Left");
	public readonly int ActiveSkill_Right = Animator.StringToHash("ActiveSkill_Right");
	public readonly int Climb_Left = Animator.StringToHash("Climb_Left");
	public readonly int Climb_Right = Animator.StringToHash("Climb_Right");
	public readonly int Crush1_Left = Animator.StringToHash("Crush1_Left");
	public readonly int Crush1_Right = Animator.StringToHash("Crush1_Right");
	public readonly int Crush2_Left = Animator.StringToHash("Crush2_Left");
	public readonly int Crush2_Right = Animator.StringToHash("Crush2_Right");
	public readonly int Crush3_Left = Animator.StringToHash("Crush3_Left");
	public readonly int Crush3_Right = Animator.StringToHash("Crush3_Right");
	public readonly int CrushSide2_Left = Animator.StringToHash("CrushSide2_Left");
	public readonly int CrushSide2_Right = Animator.StringToHash("CrushSide2_Right");
	public readonly int CrushSide3_Left = Animator.StringToHash("CrushSide3_Left");
	public readonly int CrushSide3_Right = Animator.StringToHash("CrushSide3_Right");
	public readonly int Dead_Left = Animator.StringToHash("Dead_Left");
	public readonly int Dead_Right = Animator.StringToHash("Dead_Right");
	public readonly int Descent1_Left = Animator.StringToHash("Descent1_Left");
	public readonly int Descent1_Right = Animator.StringToHash("Descent1_Right");
	public readonly int Descent2_Left = Animator.StringToHash("Descent2_Left");
	public readonly int Descent2_Right = Animator.StringToHash("Descent2_Right");
	public readonly int Fall_Left = Animator.StringToHash("Fall_Left");
	public readonly int Fall_Right = Animator.StringToHash("Fall_Right");
	public readonly int GameStart_Left = Animator.StringToHash("GameStart_Left");
	public readonly int GameStart_Right = Animator.StringToHash("GameStart_Right");
	public readonly int Idle_Left = Animator.StringToHash("Idle_Left");
	public readonly int Idle_Right = Animator.StringToHash("Idle_Right");
	public readonly int Pushed_Left = Animator.StringToHash("Pushed_Left");
	public readonly int Pushed_Right = Animator.StringToHash("Pushed_Right");
	public readonly int Run_Left = Animator.StringToHash("Run_Left");
	public readonly int Run_Right = Animator.StringToHash("Run_Right");
	public readonly int Walk_Left = Animator.StringToHash("Walk_Left");
	public readonly int Walk_Right = Animator.StringToHash("Walk_Right");
	public readonly int Warp_Left = Animator.StringToHash("Warp_Left");
	public readonly int Warp_Right = Animator.StringToHash("Warp_Right");
	/// <summary>
	/// GameClear is the one hash with no _Left or _Right counterpart.
	/// </summary>
	public readonly int GameClear = Animator.StringToHash("GameClear");
}
