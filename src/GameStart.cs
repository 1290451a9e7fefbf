/*
 * Runs the title screen through a two-way "warbefore" animation. Start reads the NTP time
 * singleton and starts each UI_Set. When the intro ends, animator_complete subscribes to EasyTouch
 * touches. The first touch unsubscribes, plays both sounds and runs "warbefore" forward. When the
 * clip ends, animator_ToPlay shows the game UI, tells GameCtl to continue and hides this object.
 * onWarbeforeToGamestart plays the same clip in reverse, and its end re-arms the touch handler.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using TORVARIO;

namespace TORVARIO
{
    public class GameStart : MonoBehaviour
    {
        public GameObject ui;
        public GameCtl gameCtl;
        public AudioSource buttonClick;
        public AudioSource gameStartIn;

        public UI_Set[] UI_Sets;
        // Use this for initialization
        void Start()
        {

            //NTP time
            NTPDateTime ntpdateTime = NTPDateTime.instance;

            foreach (UI_Set ui_set in UI_Sets)
            {
                ui_set.Start();
            }
        }

        public void animator_complete()
        {
            EasyTouch.On_TouchStart += onClick_ToPlay;
        }

        public void animator_ToPlay()
        {
            // Only the forward run (speed 1, set in onClick_ToPlay) moves on to play; the reverse
            // run at speed -1 is handled by animatorComplete_WarbeforeToGamestart instead.
            if (GetComponent<Animator>().GetFloat("speed") == 1)
            {
                ui.SetActive(true);
                gameCtl.onGameStartToWarbefore();
                gameObject.SetActive(false);
            }

        }

        void onClick_ToPlay(Gesture gesture)
        {
            //动画播放停止,事件清空
            EasyTouch.On_TouchStart -= onClick_ToPlay;
            buttonClick.Play();
            gameStartIn.Play();
            // Speed is set before Play so the clip runs forward; normalized time 0 starts it from
            // its first frame.
            GetComponent<Animator>().SetFloat("speed", 1);
            GetComponent<Animator>().Play("warbefore", 0, 0);
        }

        //1，主页面显示动画前半段时间
        public void onWarbeforeToGamestart()
        {
            gameObject.SetActive(true);
            GetComponent<Animator>().SetFloat("speed", -1);
            // Starting at normalized time 1 with speed -1 plays the clip backwards from its last
            // frame to its first.
            GetComponent<Animator>().Play("warbefore", 0, 1);
        }
        public void animatorComplete_WarbeforeToGamestart()
        {
            if (GetComponent<Animator>().GetFloat("speed") == -1)
            {
                animator_complete();
            }

        }
    }
}
