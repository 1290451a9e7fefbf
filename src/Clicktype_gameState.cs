namespace TORVARIO
{
	/// <summary>
	/// The game-state buttons of the pause and revive panels.
	/// </summary>
	public enum Clicktype_gameState
	{
		relife,
		replay,
		gohome,
		pause,
		resume
	}
}
