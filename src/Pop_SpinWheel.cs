/*
 * Runs the spin-wheel pop-up on top of Pop_base. On enable and after each spin, onUpdate shows
 * either the remaining free spins or the next free spin time. onClick_spin spends a free spin or
 * coins through dataCtl and starts spinWheel_clacker, which calls back with the wheel result. The
 * callback draws a prize by weighted random, stores it, saves and shows it. Spinning again plays
 * the pop-up backwards with isSpanAgain set, so onComplete_backwards refreshes and replays it
 * instead of closing.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

namespace TORVARIO
{
    public class Pop_SpinWheel : Pop_base
    {

        public Animator AnimatorUpdateEffect;
        public SpinWheel_clacker spinWheel_clacker;
        public Text text_tip;
        public GameObject lineBack;
        public Transform buttonSpan;

        public Text win_infoWin;
        public Transform win_content;

        public AudioSource audio_spanWheelWin;
        /// <summary>
        /// Set only by onClick_spinagain and cleared by hide and spin; read when the backward
        /// animation ends to choose between replaying and closing.
        /// </summary>
        private bool isSpanAgain = false;


        public Wheel_out testWheel_out;
        public override void onClick_hide()
        {
            // Cleared so that a hide after a spin-again request closes the window instead of
            // reopening it.
            isSpanAgain = false;
            base.onClick_hide();

        }
        protected override void onPlay()
        {
            base.onPlay();
            Animator_UI.Play("pop_SpinWheel", 0, 0f);

        }
        protected override void onPlay_backwards()
        {
            base.onPlay_backwards();
            // Restarts the current state at its end so the negative speed set by the base plays it
            // back to the start.
            Animator_UI.Play(Animator_UI.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 1f);



        }

        protected override void onComplete_backwards()
        {


            if (isSpanAgain == true)
            {
                // onUpdate runs before onPlay so the reopened pop-up shows fresh tip text;
                // base.onComplete_backwards is skipped, so the window stays open.
                onUpdate();
                onPlay();

            }
            else
            {

                base.onComplete_backwards();
            }
        }

        void onUpdate()
        {
            int spinWheel_FreeCount = GameCtl.instance.dataCtl.spinWheel_FreeCount();

            //每日首次激活
            if (spinWheel_FreeCount > 0)
            {
                string str = Service.instance.uilanguage["pop_spanwheel_tip_free"].ToString();
                // The localized text uses "#" as the count placeholder, so a count of 2 replaces
                // "#" with "2".
                str = str.Replace("#", spinWheel_FreeCount.ToString());
                text_tip.text = str;
                // Child 1 of the spin button is hidden while free spins remain and shown
                // otherwise.
                buttonSpan.GetChild(1).gameObject.SetActive(false);

            }
            else
            {

                //如果没有激活,获取时间
                System.DateTime time = GameCtl.instance.dataCtl.spinWheel_nextFreeSpinTime();

                string str = Service.instance.uilanguage["pop_spanwheel_tip_nextFreeSpinTime"].ToString();
                //h:m
                str = str.Replace("#", time.Hour.ToString());
                str = str.Replace("$", time.Minute.ToString());
                text_tip.text = str;
                buttonSpan.GetChild(1).gameObject.SetActive(true);
            }

        }

        void OnEnable()
        {
            onUpdate();
        }

        public void onClick_spin()
        {
            isSpanAgain = false;

            // The coin call runs only when spinWheel_freeUse returns false. When both return
            // false, the resources pop-up opens with lineBack active and no spin starts.
            if (GameCtl.instance.dataCtl.spinWheel_freeUse() == false && GameCtl.instance.dataCtl.spinWheel_CoinUse() == false)
            {
                //免费次数与金币不足
                EventManager.StartListening(LevelEvent.Pop_resources_Close, onPop_resources_Close);
                // Stays active until the resources pop-up raises Pop_resources_Close; that handler
                // hides it and unsubscribes.
                lineBack.SetActive(true);

                GameCtl.instance.UiCtl.onClick_Show_pop_resource_NoAnimatorAndBack();

                return;
            }

            spinWheel_clacker.onSpinStart(callbackSpinWheelComplete);
            Animator_UI.Play("pop_SpinWheel_start", 0, 0f);

            // Refreshes the tip at once so it reflects the spin just used.
            onUpdate();
        }

        void onPop_resources_Close()
        {
            //当前点击查看了资源隐藏界面，事件返回
            EventManager.StopListening(LevelEvent.Pop_resources_Close, onPop_resources_Close);
            lineBack.SetActive(false);
        }
        public void onClick_spinagain()
        {

            AnimatorUpdateEffect.Play("idle");
            isSpanAgain = true;
            // Plays the pop-up backwards; because isSpanAgain is set, the end of that run
            // refreshes and replays instead of closing.
            onShowPop(true);
        }
        /// <summary>
        /// Skipped while isbackwards is set, so the win effect and sound accompany only the forward
        /// animation.
        /// </summary>
        protected void Animator_onPlayAnimatorUpdateEffect()
        {
            //后播放时请退出
            if (isbackwards == true)
            {
                return;
            }
            AnimatorUpdateEffect.Play("star_full", 0, 0f);
            audio_spanWheelWin.Play();
        }

        void callbackSpinWheelComplete(Wheel_out wheel_out)
        {

            Animator_UI.Play("pop_SpinWheel_end", 0, 0f);

            // The prize is drawn by getWheelOut from wheel_out.outs.
            WheelOut_struct newOut = getWheelOut(wheel_out.outs);

            //存储
            ItemDataCtl.instance.addUserItemDataNum(newOut.iditem, newOut.number);
            JToken item = Service.instance.item[newOut.iditem];

            //如果是角色,同时设定为激活
            if (int.Parse(item["iditemtype"].ToString()) == 2)
            {
                GameCtl.instance.dataCtl.setIditem_currentCharacter(newOut.iditem);
            }

            //保存
            Service.instance.saveuseritemdata();

            //清理显示
            foreach (Transform t in win_content)
            {
                // Removes the previous prize image before the new one is instantiated under
                // win_content.
                Destroy(t.gameObject);
            }




            //引用赋值

            GameObject go = GameObject.Instantiate(newOut.winImage);
            go.transform.SetParent(win_content);
            go.transform.localPosition = new Vector3(0, 233f);
            go.transform.localScale = new Vector3(1, 1, 1);
            // The count prefix appears only when isViewNumber is true, for example "3 " followed
            // by the localized name; otherwise only the name is shown.
            win_infoWin.text = (newOut.isViewNumber == true ? newOut.number + " " : string.Empty) + Service.instance.uilanguage["prop_name_" + newOut.iditem].ToString();


        }

        /// <summary>
        /// 抽取一个道 ,如果为角色某个时，需要随机到次物品未拥有时的物品
        /// </summary>
        /// <returns>The wheel out.</returns>
        /// <param name="outs">Outs.</param>
        WheelOut_struct getWheelOut(WheelOut_struct[] outs)
        {
            // Weighted pick: rates are summed in order, and the first entry whose running total
            // exceeds rand wins. Example: with rates 0.5, 0.3 and 0.2 and rand 0.65, the totals
            // are 0.5 and then 0.8, so the second entry wins. If rand is not below the final
            // total, the loop ends and outs[0] is returned.
            float rand = Random.Range(0, 1f);

            Debug.Log(rand);
            double val = 0;
            WheelOut_struct item = outs[0];
            for (int i = 0; i < outs.Length; i++)
            {
                val += outs[i].rate;
                if (rand < val)
                {
                    item = outs[i];

                    JToken itemOut = Service.instance.item[item.iditem];

                    //如果是角色,同时设定为激活
                    if (int.Parse(itemOut["iditemtype"].ToString()) == 2)
                    {
                        ItemData itemdata = ItemDataCtl.instance.getItemDataFormIditem(item.iditem);

                        int unlock_lvl = itemdata.item["unlock_lvl"] != null ? int.Parse(itemdata.item["unlock_lvl"].ToString()) : 0;
                        // A character that is already owned, or not unlockable at its unlock_lvl,
                        // is rejected and the whole draw repeats with a new random number; a
                        // missing unlock_lvl counts as 0.
                        if (itemdata.current_num_user > 0 || !GameCtl.instance.dataCtl.getIsUnlock_Than(unlock_lvl))
                        {
                            return getWheelOut(outs);
                        }

                    }
                    return item;
                }

            }
            return item;
        }
    }
}
