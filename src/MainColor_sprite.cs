/*
 * Colours the sprite once at Start with the current level colour; later changes to that colour are
 * not applied.
 */
using UnityEngine;

namespace TORVARIO
{
    //设置当前颜色为精灵颜色
    public class MainColor_sprite : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            GetComponent<SpriteRenderer>().color = GameCtl.instance.getCurrentLevel_maincolor();
        }

        //调用Animation事件销毁自身
        public void ondestory()
        {
            Destroy(gameObject);
        }
    }
}
