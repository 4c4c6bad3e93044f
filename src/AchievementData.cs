using UnityEngine;

/// <summary>
/// Per-type hit counters for enemies and the block break count; the total is always derived from
/// the five type counters.
/// </summary>
public class AchievementData
{
	/// <summary>
	/// 歩行型の敵にヒットさせた回数
	/// </summary>
	public int	WalkingEnemyStrikeCount		{ get; set; }
	
	/// <summary>
	/// 浮遊型の敵にヒットさせた回数
	/// </summary>
	public int	FloatingEnemyStrikeCount		{ get; set; }
	
	/// <summary>
	/// いらいら型の敵にヒットさせた回数
	/// </summary>
	public int	SnapEnemyStrikeCount		{ get; set; }
	
	/// <summary>
	/// 退屈対の敵にヒットさせた回数
	/// </summary>
	public int	BoringEnemyStrikeCount		{ get; set; }
	
	/// <summary>
	/// 破壊対の敵にヒットさせた回数
	/// </summary>
	public int	DestructionEnemyStrikeCount		{ get; set; }

	/// <summary>
	/// 合計した敵にヒットさせた回数
	/// </summary>
	public int	TotalEnemyStrikeCount {
		get {
			// The derived total always matches the parts, so only the individual counters need
			// setting.
			return WalkingEnemyStrikeCount + FloatingEnemyStrikeCount + SnapEnemyStrikeCount + BoringEnemyStrikeCount + DestructionEnemyStrikeCount;
		}
	}

	/// <summary>
	/// ブロックを壊した回数
	/// </summary>
	public int	BlockBreakCount		{ get; set; }
}
