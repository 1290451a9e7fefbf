using UnityEngine;

namespace TORVARIO
{
	/// <summary>
	/// A pickup: a coin, a score point, or the magnet or score booster prop. Its name is its kind
	/// and the name of its sound.
	/// </summary>
	public class Prop_pickup : MonoBehaviour, IPlayerTrigger
	{
		void OnTriggerEnter2D(Collider2D other)
		{
			onPlayerTrigger();
		}

		public void onPlayerTrigger()
		{
			GameCtl gameCtl = GameCtl.instance;
			switch (name)
			{
				case "Prop_coin":
					gameCtl.dataCtl.Add_Coin();
					break;
				case "Prop_ScorePoint":
					gameCtl.dataCtl.Add_ScorePoint_tem(1);
					break;
				case "prop_Magnet":
					gameCtl.onMagnet();
					break;
				case "prop_scorebooster":
					gameCtl.onScorebooster();
					break;
			}
			gameCtl.playerTriggerSound.onPlaySound(name);
			// Hidden at once, so a second collider touching it this frame takes nothing.
			gameObject.SetActive(false);
			Destroy(gameObject);
		}

		public void onPlayerRelife()
		{
		}
	}
}
