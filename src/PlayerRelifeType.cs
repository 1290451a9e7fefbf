namespace TORVARIO
{
	/// <summary>
	/// Where a revived player comes back: at its previous position, or at the start of the child level.
	/// </summary>
	public enum PlayerRelifeType
	{
		backPrevPos,
		childLevel
	}
}
