/*
 * Colored hazard: any trigger contact kills the player and sends them back to the previous
 * position. From Start until OnDestroy it listens for CanActionCHANGE. When actions stop, it plays
 * freez and takes the level's main color. When actions return, it restarts prop_explosion from
 * frame zero. onExplosion and onExplosionComplete switch the material between the enemy color and
 * the level color.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_Explosion : MainColor, IPlayerTrigger {
		/**
		 * 材质
		 */
		private Material material;
		/**
		 * 初始化标记
		 */
		private bool isInit = false;
		private bool isSound = false;
		/**
		 * 初始化方法
		 */
		protected override void Start()
		{
			// Renderer.material gives this object its own material instance, so recoloring it
			// leaves other renderers that share the material unchanged.
			material = GetComponent<Renderer>().material;
            EventManager.StartListening(LevelEvent.CanActionCHANGE, onColorChange);
            // Runs the visibility hook by hand when already on screen at Start, so isInit is set
            // without waiting for a visibility change.
            if (GetComponent<Renderer>().isVisible)
			{
                OnBecameVisible();
			}
			
		}
        private void OnDestroy()
        {
            EventManager.StopListening(LevelEvent.CanActionCHANGE, onColorChange);
        }
        /**
		 * 可视化到游戏界面
		 * 设置初始化标记
		 */
        protected override void OnBecameVisible()
        {
            base.OnBecameVisible();
            //第一次
            if (isInit) return;
            isInit = true;
        }
        protected override void setColor()
        {
            // Only recolors while frozen; otherwise the material keeps whatever color it last got.
            if (GameCtl.instance.getIsFreeze()) material.SetColor("_Color", GameCtl.instance.getLevel_maincolor(transform.root.name));
        }
        private void onColorChange()
        {
            if (!GameCtl.instance.isCanAction)
            {
                GetComponent<Animator>().Play("freez");//底色
                material.SetColor("_Color", GameCtl.instance.getLevel_maincolor(transform.root.name));
            }
            else
            {
                GetComponent<Animator>().Play("prop_explosion", 0, 0);
            }
        }
		/**
		 * 触发效果
		 * 人物死亡
		 */
		void OnTriggerEnter2D(Collider2D other)
		{
			onPlayerTrigger();
		}
		public void onPlayerTrigger()
		{
			GameCtl.instance.playerCtl.onKill(PlayerRelifeType.backPrevPos);
		}
        public void onPlayerRelife()
        {

        }
		public void onExplosion()
		{
            // The explosion sound plays only once the prop has been visible, but the color change
            // happens either way.
            if (isInit)
            {
                GameCtl.instance.playerTriggerSound.onPlaySound("prop_Explosion");
            }
            material.SetColor("_Color", GameCtl.instance.maincolor_enemy);
		}
        public void onExplosionComplete()
        {
            material.SetColor("_Color", GameCtl.instance.getLevel_maincolor(transform.root.name));
        }
	}
}
