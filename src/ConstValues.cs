/// <summary>
/// Values shared by the in-game code.
/// </summary>
public class ConstValues
{
	public static class GameConst
	{
		/// <summary>
		/// Side of one grid cell in units.
		/// </summary>
		public const float GridSize = 72f;

		public enum MoveDir
		{
			None,
			Up,
			Down,
			Left,
			Right,
		}
	}
}
