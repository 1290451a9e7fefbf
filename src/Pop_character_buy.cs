/*
 * Drives the button of one character entry. Start reads the unlock level from
 * Service.instance.item, using 0 when absent, then shows the state and listens to the item-data
 * event for "28". The state refreshes again on every enable and whenever that event fires.
 * onUpdateState picks one of six looks: just bought, locked by level, owned and current, owned but
 * not current, waiting for a wheel prize, or for sale.
 */
using UnityEngine;
using TORVARIO;
using UnityEngine.UI;
namespace TORVARIO
{
    public class Pop_character_buy : MonoBehaviour
    {
        //Character 标识
        public string iditem;

        public Button button;

        public AudioSource audio;

        //关联转盘奖励解锁
        public bool isSpanWheelUnlock = false;

        /// <summary>
        /// Set in Start from item data and read by Pop_playerUpdate to find characters that unlock
        /// at the current level.
        /// </summary>
        [HideInInspector]
        public int idlevel_unlock;

        //购买，解锁不一样
        public GameObject button_buyValue;
        public Text button_buyText;

        public Animator animator_img;

        void Start()
        {
            //unlock_lvl
            if (Service.instance.item[iditem]["unlock_lvl"] != null)
            {
                idlevel_unlock = int.Parse(Service.instance.item[iditem]["unlock_lvl"].ToString());            
            }else{
                idlevel_unlock = 0;
            }


            onUpdateState(false);

            // Removed in OnDestroy under the same key, so no handler remains on a destroyed entry.
            EventManager.StartListening(EventManager.getItemdataEventStr("28"), onSelect);
        }


        void OnDestroy()
        {
            EventManager.StopListening(EventManager.getItemdataEventStr("28"), onSelect);
        }

        void OnEnable()
        {
            // On the first enable this runs before Start, so it uses whatever idlevel_unlock holds
            // before Start reads the item data.
            onUpdateState(false);
        }

        //当选择激活后，另外的物品激活改变
        void onSelect()
        {
            onUpdateState(false);
        }

        public void onUpdateState(bool isBuy = false)
        {
            if (isBuy)
            {
                // Skips the ownership checks and shows the selected text directly, since the
                // caller has just made this character current.
                animator_img.Play("getItemSucceed");
                button.interactable = false;
                button_buyValue.SetActive(false);
                button_buyText.text = Service.instance.uilanguage["pop_character_selected"].ToString();
            }
            else
            {
                //是否达到解锁条件
                if (GameCtl.instance.dataCtl.getIsUnlock_Than(idlevel_unlock) || isSpanWheelUnlock == true)
                {

                    //是否已经购买
                    if (GameCtl.instance.dataCtl.getIsBuy(iditem))
                    {
                        button_buyValue.SetActive(false);
                        //判断是否激活
                        if (GameCtl.instance.dataCtl.getIditem_currentCharacter() == iditem)
                        {
                            animator_img.Play("Idle");
                            button.interactable = false;
                            button_buyText.text = Service.instance.uilanguage["pop_character_selected"].ToString();
                            // The sound plays on every refresh in which this character is current,
                            // including each enable and each "28" event.
                            audioplay();
                        }
                        else
                        {

                            button.interactable = true;
                            animator_img.Play("default");
                            button_buyText.text = Service.instance.uilanguage["pop_character_select"].ToString();
                        }
                    }
                    else if (isSpanWheelUnlock == true)
                    {
                        button.interactable = false;
                        animator_img.Play("lock");
                        button_buyValue.SetActive(false);
                        button_buyText.text = Service.instance.uilanguage["pop_character_wheel"].ToString();
                        Debug.Log(button_buyText.text);

                    }
                    else
                    {
                        animator_img.Play("default");
                        button.interactable = true;
                        button_buyValue.SetActive(true);
                        button_buyText.text = Service.instance.uilanguage["pop_shop_buy"].ToString();

                    }

                }
                else
                {

                    button.interactable = false;

                    button_buyValue.SetActive(false);
                    string str = Service.instance.uilanguage["pop_character_unlockLVL"].ToString();
                    // Turns literal backslash-n sequences from the localized text into real line
                    // breaks; "#" then becomes the unlock level, for example 5.
                    str = str.Replace("\\n", "\n");
                    str = str.Replace("#", idlevel_unlock.ToString());
                    button_buyText.text = str;
                    animator_img.Play("lock");
                }
            }
        }

        void audioplay()
        {
            // Unity's bool conversion skips playback when no AudioSource is assigned or it has
            // been destroyed.
            if (audio)
            {
                audio.Play();
            }
        }

    }
}
