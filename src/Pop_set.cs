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
			// The hide always restarts the "pop_share" state...
			Animator_UI.Play("pop_set",0,1.0f);
	    }
	}
}
