namespace TORVARIO
{
	/// <summary>
	/// A move direction. The values are angles in degrees: Org (down), Right, Top and Left lie 90 apart
	/// and opposites 180 apart, since the player turns by the difference of two values. Bottom is Org.
	/// </summary>
	public enum Direction_move
	{
		Org = 0,
		Bottom = 0,
		Right = 90,
		Top = 180,
		Left = 270,
		NONE = 1000,
		ANY = 1001
	}
}
