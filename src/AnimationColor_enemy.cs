/*
 * Does the same visible-only, per-frame tint as AnimationColor, but with GameCtl's enemy animation
 * colour.
 */
using UnityEngine;

namespace TORVARIO
{
    public class AnimationColor_enemy : AnimationColor
    {
        protected override void setColor()
        {
            material.SetColor("_Color", GameCtl.instance.animationColor_enemy);
        }
    }
}
