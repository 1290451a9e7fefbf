using UnityEngine;
namespace TORVARIO
{
	/// <summary>
	/// 管理设置面板
	/// </summary>
	public class Pop_set : Pop_base {

	    protected override void onPlay_backwards()
	    {
			base.onPlay_backwards ();
			// The hide always restarts the "pop_set" state at normalized time 1.
			Animator_UI.Play("pop_set",0,1.0f);
	    }
	}
}
