namespace TORVARIO
{
	/// <summary>
	/// A prop that reacts when the player touches it, and resets when the player revives.
	/// </summary>
	public interface IPlayerTrigger
	{
		void onPlayerTrigger();
		void onPlayerRelife();
	}
}
