/*
 * Character selection pop-up. onClick_Buy reads the item id from the clicked entry's
 * Pop_character_buy. A character already bought is simply made current and saved. Otherwise
 * dataCtl.onBuy is tried: on success the character becomes current, its entry shows the bought
 * state and data is saved. On failure the fail sound plays and the resources pop-up opens.
 */
using UnityEngine;
using TORVARIO;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

namespace TORVARIO
{
    public class Pop_character : Pop_base
    {

        public UICtl UIctl;
        public AudioSource AudioSource_pop_powerups;
        public AudioSource AudioSource_pop_powerups_fail;


        protected override void onPlay()
        {
            base.onPlay();

            // Freezes the opening animation on its last frame instead of playing it through.
            onPlayPos(1f);

        }
        protected override void onPlay_backwards()
        {
            base.onPlay_backwards();
            Animator_UI.Play("pop_powerups", 0, 1f);

        }

        void noPayComplete(bool isNoCoin)
        {
            //播放规则错误
            AudioSource_pop_powerups_fail.Play();

            if (isNoCoin == true)
            {
                //销毁面板并调起充值面板
                UIctl.onClick_Show_pop_resource_NoAnimatorWithBack();

            }

        }

        public void onClick_Buy(Transform item)
        {
            string iditem = item.GetComponent<Pop_character_buy>().iditem;

            if (GameCtl.instance.dataCtl.getIsBuy(iditem))
            {
                GameCtl.instance.dataCtl.setIditem_currentCharacter(iditem);

                Service.instance.saveuseritemdata();
            }
            else
            {
                if (!GameCtl.instance.dataCtl.onBuy(iditem))
                {
                    // Always passes true, so a failed purchase here always opens the resources
                    // pop-up.
                    noPayComplete(true);
                }
                else
                {
                    GameCtl.instance.dataCtl.setIditem_currentCharacter(iditem);
                    // onUpdateState(true) plays the success animation, disables the button and
                    // shows the selected text.
                    item.GetComponent<Pop_character_buy>().onUpdateState(true);
                    Service.instance.saveuseritemdata();


                }
            }

        }
    }
}
