/*
 * Paired portal that works once play has begun. On contact it plays its sound and waits until the
 * player stops moving. It then calls onportaling on the Prop_portal of the object tagged Tag_tgt,
 * which animates, sends the player to it and blocks itself until the player leaves its tile. That
 * block keeps the arrival portal from sending the player straight back. The source portal animates
 * too and re-arms at once.
 */
using UnityEngine;
using System.Collections;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_portal : MonoBehaviour, IPlayerTrigger {
        public string Tag_tgt;
        private bool isportaling = false;
        public void onportaling() {
            isportaling = true;
            transform.GetComponent<Animator>().Play("portaling");
            GameCtl.instance.playerCtl.onportal(transform);
            StartCoroutine(onCheckPlayerAway());
        }
        /// <summary>
        /// 触发完毕可以重新触发
        /// </summary>
        /// <returns></returns>
        private IEnumerator onCheckPlayerAway() {
            // Box of one tile, centred on the tile whose corner is the transform position. The
            // zero-distance cast is only an overlap test against the player layer.
            int layer =  1 << LayerMask.NameToLayer("player");
            Vector2 size_self = new Vector2(Options.TileSize, Options.TileSize);
            Vector2 org = new Vector2(transform.position.x + Options.TileSize/2, transform.position.y +Options.TileSize/2);
            // Checked every frame; isportaling clears only once no player collider overlaps the
            // box.
            while (Physics2D.BoxCast(org, size_self, 0, Vector3.zero, 0, layer).collider != null) {
                yield return null;
            }
            isportaling = false;
        }
        void OnTriggerEnter2D(Collider2D other)
        {
            onPlayerTrigger();
        }

        public void onPlayerTrigger()
        {
            if (!GameCtl.instance.isBeginPlay) return;
            if (isportaling) return;
            GameCtl.instance.playerTriggerSound.onPlaySound("prop_portal");
            StartCoroutine(onportal());
            
        }
        public void onPlayerRelife()
        {

        }
        private IEnumerator onportal() {
            while (GameCtl.instance.playerCtl.isMoving)
            {
                yield return null;
            }
            GameObject tem = GameObject.FindWithTag(Tag_tgt);
            tem.transform.GetComponent<Prop_portal>().onportaling();
            transform.GetComponent<Animator>().Play("portaling");
            isportaling = false;
        }
	}
}
