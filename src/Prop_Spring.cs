/*
 * Spring pad that works only after play has begun. It sets the player's isSpring flag, waits for
 * any current move to end, then plays onspring and launches the player in direction_Spring.
 */
using UnityEngine;
using System.Collections;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_Spring : MonoBehaviour, IPlayerTrigger {
		public Direction_Spring direction_Spring;
        private PlayerCtl play;
		/**
		 * 触发器触发事件
		 */
		void OnTriggerEnter2D(Collider2D other)
		{
			onPlayerTrigger();
		}
        public void onPlayerTrigger()
        {
            if (!GameCtl.instance.isBeginPlay) return;
            play = GameCtl.instance.playerCtl;
            StartCoroutine(onSpring());
        }
        public void onPlayerRelife()
        {

        }
        private IEnumerator onSpring()
        {
            Debug.Log("onSpring");
            play.isSpring = true;
            // Polls once per frame until the player controller reports no move in progress.
            while (play.isMoving)
            {
                yield return null;
            }
            GetComponent<Animator>().Play("onspring");
            play.onSpring(direction_Spring);
            Debug.Log("onSpred");
        }
	}
}
