/*
 * Turns the wall-walking animator state names into the integer hashes that Animator methods take,
 * so callers can pass a field instead of hashing a string each time. Each field is filled when an
 * instance is made. Animator.StringToHash gives the same number for the same text, so every
 * instance holds equal values.
 */
using UnityEngine;

/// <summary>
/// Hashes of the wall-walking character animator states, named as the members.
/// </summary>
public class AnimationHashForSnap
{
	/// <summary>
	/// Each string must match the animator state name exactly, case included; a state renamed in
	/// the animator yields a hash that matches no state.
	/// </summary>
	public readonly int CeilToWallDown_Left = Animator.StringToHash("CeilToWallDown_Left");
	public readonly int CeilToWallDown_Right = Animator.StringToHash("CeilToWallDown_Right");
	public readonly int CeilToWallUp_Left = Animator.StringToHash("CeilToWallUp_Left");
	public readonly int CeilToWallUp_Right = Animator.StringToHash("CeilToWallUp_Right");
	public readonly int FloorToWallDown_Left = Animator.StringToHash("FloorToWallDown_Left");
	public readonly int FloorToWallDown_Right = Animator.StringToHash("FloorToWallDown_Right");
	public readonly int FloorToWallUp_Left = Animator.StringToHash("FloorToWallUp_Left");
	public readonly int FloorToWallUp_Right = Animator.StringToHash("FloorToWallUp_Right");
	/// <summary>
	/// Walk and transition states come in _Left and _Right pairs, so a new state needs both sides
	/// added here.
	/// </summary>
	public readonly int WalkCeil_Left = Animator.StringToHash("WalkCeil_Left");
	public readonly int WalkCeil_Right = Animator.StringToHash("WalkCeil_Right");
	public readonly int WalkWallDown_Left = Animator.StringToHash("WalkWallDown_Left");
	public readonly int WalkWallDown_Right = Animator.StringToHash("WalkWallDown_Right");
	public readonly int WalkWallUp_Left = Animator.StringToHash("WalkWallUp_Left");
	public readonly int WalkWallUp_Right = Animator.StringToHash("WalkWallUp_Right");
	public readonly int WallToCeilDown_Left = Animator.StringToHash("WallToCeilDown_Left");
	public readonly int WallToCeilDown_Right = Animator.StringToHash("WallToCeilDown_Right");
	public readonly int WallToCeilUp_Left = Animator.StringToHash("WallToCeilUp_Left");
	public readonly int WallToCeilUp_Right = Animator.StringToHash("WallToCeilUp_Right");
	public readonly int WallToFloorDown_Left = Animator.StringToHash("WallToFloorDown_Left");
	public readonly int WallToFloorDown_Right = Animator.StringToHash("WallToFloorDown_Right");
	public readonly int WallToFloorUp_Left = Animator.StringToHash("WallToFloorUp_Left");
	public readonly int WallToFloorUp_Right = Animator.StringToHash("WallToFloorUp_Right");
}
