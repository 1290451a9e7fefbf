/*
 * Wall colored with the level main color while frozen, otherwise with maincolor.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_autowall : MainColor{
        private Color _maincolor;
        /// <summary>
        /// Color's default value is Color.clear, so until something assigns a color, the getter
        /// falls back to the level main color.
        /// </summary>
        public Color maincolor { get { return _maincolor == Color.clear ? GameCtl.instance.getLevel_maincolor(transform.root.name) : _maincolor; } set { _maincolor = value; } }
        protected override void setColor()
        {
            if (GameCtl.instance.getIsFreeze())
            {
                rend.material.SetColor("_Color", GameCtl.instance.getLevel_maincolor(transform.root.name));
            }
            else
            {
                rend.material.SetColor("_Color", maincolor);
            }
        }
    }
}
