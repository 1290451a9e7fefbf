/*
 * Uses the current level colour as the particle start colour; it is set in Awake and refreshed by
 * the inherited visible-only loop.
 */
using UnityEngine;

namespace TORVARIO
{
    //设置当前颜色为粒子颜色
    public class MainColor_particleSystem : MainColor
    {
        ParticleSystem par;
        // Use this for initialization
        void Awake()
        {

            par = GetComponent<ParticleSystem>();
            setColor();
        }

        /// <summary>
        /// Left empty so that the base Start, which fetches a Renderer and calls setColor, does not
        /// run.
        /// </summary>
        protected override void Start()
        {
        }

        protected override void setColor()
        {
            par.startColor = GameCtl.instance.getCurrentLevel_maincolor();
        }
    }
}
