namespace TORVARIO
{
	/// <summary>
	/// The colour channels a light flicker acts on.
	/// </summary>
	public enum enColorchannels
	{
		all
	}
}
