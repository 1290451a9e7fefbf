/*
 * Passes a play-complete notice up to the parent's INoticeParentAnimationPlayComplete, which must
 * exist. A parent carrying this same component forwards it further up.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
    //通知父类当前动作播放完成
    public class NoticeParentAnimationPlayComplete : MonoBehaviour, INoticeParentAnimationPlayComplete
    {
        public void onPlayComplete()
        {
            transform.parent.GetComponent<INoticeParentAnimationPlayComplete>().onPlayComplete();
        }
    }
}
