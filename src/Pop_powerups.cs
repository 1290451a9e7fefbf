/*
 * Power-ups shop pop-up. The shield button buys item "2001", and the upgrade buttons upgrade the
 * item named by the entry's Pop_powerup_upgrade. Success plays the entry's image and particle
 * animations with a sound. Failure plays the fail sound and opens the resources pop-up when the
 * failure is a coin shortage, which it always is for the shield.
 */
using UnityEngine;
using TORVARIO;
namespace TORVARIO
{
    public class Pop_powerups : Pop_base
    {

        public AudioSource AudioSource_pop_powerups;
        public AudioSource AudioSource_pop_powerups_fail;
        public UICtl UIctl;

        protected override void onPlay()
        {
            base.onPlay();

            // Freezes the opening animation at its last frame.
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

        public void onClick_Buy_shield(Transform item)
        {

            if (GameCtl.instance.dataCtl.onBuy("2001"))
            {
                onBuyCompleteEffcet(item);
            }
            else
            {
                // A failed shield purchase is always treated as a coin shortage.
                noPayComplete(true);
            }

        }
        //购买后
        void onBuyCompleteEffcet(Transform item)
        {
            // Expects children named "Image" and "partice" under the entry, each with an Animator.
            item.FindChild("Image").GetComponent<Animator>().Play("powerupComplete", 0, 0);
            item.FindChild("partice").GetComponent<Animator>().Play("star", 0, 0);
            AudioSource_pop_powerups.Play();
        }

        public void onClick_Upgrage(Transform item)
        {
            string iditem = item.GetComponent<Pop_powerup_upgrade>().iditem;

            bool isNoCoin;
            // isNoCoin separates a coin shortage, which opens the resources pop-up, from other
            // refusals, which only play the fail sound.
            if (GameCtl.instance.dataCtl.onUpgrade(iditem, out isNoCoin))
            {
                onBuyCompleteEffcet(item);
            }
            else
            {
                noPayComplete(isNoCoin);
            }
        }
    }
}
