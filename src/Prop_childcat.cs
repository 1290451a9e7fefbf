/*
 * Enemy prop whose Animator is paused while actions are disabled and resumed when they return,
 * through CanActionCHANGE. Touching it while frozen destroys it with a particle effect in the
 * enemy color. Otherwise it kills the player with the childLevel relife type. A player relife
 * always destroys it.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_childcat : MonoBehaviour, IPlayerTrigger
	{
        public GameObject Prop_bird_destoryEffect;
        private void Start()
        {
            EventManager.StartListening(LevelEvent.CanActionCHANGE, onColorChange);
        }
        private void OnDestroy()
        {
            EventManager.StopListening(LevelEvent.CanActionCHANGE, onColorChange);
        }
        private void onColorChange()
        {
            if (!GameCtl.instance.isCanAction)
            {
                GetComponent<Animator>().speed = 0;
            }
            else
            {
                GetComponent<Animator>().speed = 1;
            }
        }
        /// <summary>
        /// 触发器触发事件
        /// </summary>
        void OnTriggerEnter2D(Collider2D other)
        {
            onPlayerTrigger();
        }
        public void onPlayerTrigger()
        {
            if (GameCtl.instance.getIsFreeze())
            {
                destory();
            }
            else
            {
                GameCtl.instance.playerCtl.onKill(PlayerRelifeType.childLevel);
            }
        }
        public void onPlayerRelife()
        {
            destory();
        }
        private void destory()
        {
            GameObject tem = Instantiate(Prop_bird_destoryEffect, transform.position, Quaternion.identity) as GameObject;
            // The effect prefab needs a child at index 0 that carries a ParticleSystem.
            tem.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = GameCtl.instance.maincolor_enemy;
            // Unsubscribes at once, because Destroy only takes effect at the end of the frame and
            // the handler could still fire until then.
            EventManager.StopListening(LevelEvent.CanActionCHANGE, onColorChange);
            Destroy(gameObject);
        }
	}
}
