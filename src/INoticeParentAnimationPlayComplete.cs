namespace TORVARIO
{
	/// <summary>
	/// Told by a child when the child's animation has played to its end.
	/// </summary>
	public interface INoticeParentAnimationPlayComplete
	{
		void onPlayComplete();
	}
}
