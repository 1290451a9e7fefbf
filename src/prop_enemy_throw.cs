/*
 * Flying enemy that starts acting when it comes on screen, or destroys itself right away if
 * actions are disabled at that moment. One coroutine keeps it selfDistancePlayer units above the
 * player's y. Another plays the throw animation after 5 seconds. onActionComplete marks it as
 * having acted and launches the attached bomb. After that it waits half a second and climbs until
 * it is off screen, then is destroyed. Contact does nothing; a player relife also counts as having
 * acted.
 */
using UnityEngine;
using System.Collections;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_enemy_throw : MonoBehaviour, IPlayerTrigger
	{
        public Prop_enemy_throw_bomb prop_enemy_throw_bomb;
        private static int selfDistancePlayer = 480;
        private static float movespeed = 312f;
        private bool isAction = false;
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
     
        private void OnBecameVisible()
        {
            if (!GameCtl.instance.isCanAction) {
                Destroy(gameObject);
                return;
            }
            StartCoroutine(onMove());
            StartCoroutine(onAction());
        }
        private IEnumerator onMove()
        {
            GameCtl.instance.playerTriggerSound.onPlaySound("Prop_enemy_throw");
            Vector3 velocity = Vector3.zero;
            // Leaving the screen also ends the follow phase, so the fly-away starts even without a
            // throw.
            while (!isAction&&getIsScreen())
            {
                if (GameCtl.instance.isCanAction)
                {
                    // Only y follows the player, eased by SmoothDamp with a 1 second smooth time;
                    // x stays where it is.
                    transform.position = Vector3.SmoothDamp(transform.position, new Vector3(transform.position.x, GameCtl.instance.player.transform.position.y + selfDistancePlayer), ref velocity, 1f);
                }
                yield return null;
            }
            StartCoroutine(onFlyaway());
        }
        private IEnumerator onFlyaway()
        {
            yield return new WaitForSeconds(0.5f);
            GameCtl.instance.playerTriggerSound.onPlaySound("Prop_enemy_throw");
            // A target a million units up with a 100 second smooth time makes a gradual climb. The
            // loop stops as soon as the enemy leaves the camera rectangle.
            Vector3 v3end = new Vector3(transform.position.x, transform.position.y + 1000000);
            Vector3 velocity = Vector3.zero;
            while (getIsScreen())
            {
               transform.position = Vector3.SmoothDamp(transform.position, v3end, ref velocity, 100f);
               yield return null;
            }
            
            Destroy(gameObject);
        }
        private bool getIsScreen()
        {
            // Projects the position to screen pixels and tests it against the main camera's pixel
            // rect. Rect.Contains with a Vector3 checks only x and y.
            return Camera.main.pixelRect.Contains(Camera.main.WorldToScreenPoint(transform.position));
        }
        private IEnumerator onAction() {
            yield return new WaitForSeconds(5f);
            // Skips the throw if a relife or an earlier completed throw already set isAction.
            if (!isAction)
            {
                GetComponent<Animator>().Play("throw");
            }
        }
        public void onActionComplete() {
            isAction = true;
            prop_enemy_throw_bomb.onshoot();
        }
        public void onPlayerTrigger()
        {
          
        }

        public void onPlayerRelife()
        {
            isAction = true;
        }
		
	}
}
