/*
 * Shows one power-up's upgrade progress: a fill bar for the current level and the cost of the next
 * upgrade. It refreshes on Start and whenever the equip-data event for its iditem fires, and it
 * unsubscribes on destroy.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
    public class Pop_powerup_upgrade : MonoBehaviour
    {

        public string iditem;
        public UnityEngine.UI.Image progressbar;

        public UnityEngine.UI.Text textvalue;

        void Start()
        {
            updateprogress();
            EventManager.StartListening(EventManager.getEquipdataEventStr(iditem), updateprogress);

        }

        void OnDestroy()
        {
            EventManager.StopListening(EventManager.getEquipdataEventStr(iditem), updateprogress);

        }

        void updateprogress()
        {
            int level = GameCtl.instance.dataCtl.getIditemLevel(iditem);
            // The bar grows by 0.1 per level, so level 10 fills it; Unity clamps fillAmount to the
            // range 0 to 1.
            progressbar.fillAmount = 0.1f * level;
            int level_coin = GameCtl.instance.dataCtl.getIditemLevel_coin(iditem);
            // A cost of 0 is treated as the maximum level and shown as "--".
            if (level_coin == 0)
            {
                //max 情况
                textvalue.text = "--";

            }
            else
            {
                textvalue.text = level_coin.ToString();
            }
        }

    }
}
