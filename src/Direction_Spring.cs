namespace TORVARIO
{
	/// <summary>
	/// The corner a spring faces: left/right and top/bottom.
	/// </summary>
	public enum Direction_Spring
	{
		LT,
		RT,
		LB,
		RB
	}
}
