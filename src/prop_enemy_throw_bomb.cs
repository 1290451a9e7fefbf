/*
 * Bomb held by the thrower until onshoot is called. It then activates, detaches from its parent so
 * it stops following the thrower, and falls toward a point 10000 units below. It is destroyed once
 * it leaves the camera's pixel rect. Contact while actions are disabled destroys it with a tinted
 * effect. Otherwise contact kills the player and sends them back to the previous position. A
 * player relife also destroys it.
 */
using UnityEngine;
using System.Collections;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_enemy_throw_bomb : MonoBehaviour, IPlayerTrigger
	{
       public GameObject Prop_enemy_throw_bomb_destoryEffect;
        public void onshoot() {
            // Activation must come before StartCoroutine, which cannot start a coroutine on an
            // inactive object.
            gameObject.SetActive(true);
            transform.parent = null;
            StartCoroutine(onShoot());
        }
        private IEnumerator onShoot()
        {
            Vector3 v3end = new Vector3(transform.position.x, transform.position.y - 10000);
            Vector3 velocity = Vector3.zero;
            while (Camera.main.pixelRect.Contains(Camera.main.WorldToScreenPoint(transform.position)))
            {
                // A 4 second smooth time starts the fall slowly and lets it speed up toward the
                // far target.
                transform.position = Vector3.SmoothDamp(transform.position, v3end, ref velocity, 4f);
                yield return null;
            }
            Destroy(gameObject);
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

            if (!GameCtl.instance.isCanAction)
            {
                destory();
            }
            else {
                GameCtl.instance.playerCtl.onKill(PlayerRelifeType.backPrevPos);
            }
        }
        public void onPlayerRelife()
        {
            destory();
        }
        private void destory()
        {

            GameObject tem = Instantiate(Prop_enemy_throw_bomb_destoryEffect, transform.position, Quaternion.identity) as GameObject;
            // The effect prefab needs a child at index 0 that carries a ParticleSystem, tinted
            // here in the enemy color.
            tem.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = GameCtl.instance.maincolor_enemy;
            Destroy(gameObject);
        }
	}
}
