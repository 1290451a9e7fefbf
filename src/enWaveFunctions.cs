namespace TORVARIO
{
	/// <summary>
	/// The wave shapes a light flicker can follow.
	/// </summary>
	public enum enWaveFunctions
	{
		sin,
		triangle,
		square,
		sawtooth,
		inverted_saw,
		noise
	}
}
