/*
 * Does the same visible-only, per-frame material tint as MainColor, but with GameCtl's enemy main
 * colour instead of the level colour.
 */
using UnityEngine;

namespace TORVARIO
{
    public class Maincolor_enemy : MainColor
    {
        protected override void setColor()
        {
            rend.material.SetColor("_Color", GameCtl.instance.maincolor_enemy);
            
        }

        
    }

}
