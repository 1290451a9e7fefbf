/*
 * Drives the resume popup. Playing forward starts the pop_resume animation from its first frame.
 * Playing backwards clears playResume and starts that animation from its end. When the backward
 * play completes, playResume is set again and timeScale goes back to 1. Two public methods show a
 * number with the countdown sound, or clear it with the close sound.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVARIO;
namespace TORVARIO
{
    public class Pop_resume : Pop_base
    {
        public Text textNumber;
        public AudioSource ui_pauseCountdown;
        public AudioSource UI_popwindowsClose;
        protected override void onPlay()
        {
            base.onPlay();
            Animator_UI.Play("pop_resume",0,0);

        }
        protected override void onPlay_backwards()
        {
            Animator_UI.SetBool("playResume", false);
        
            base.onPlay_backwards();
            // Normalized time 1 starts the state at its last frame, so the backward play begins
            // from the finished popup.
            Animator_UI.Play("pop_resume",0,1);
        }
        protected override void onComplete_backwards()
        {

            Animator_UI.SetBool("playResume", true);
            base.onComplete_backwards();
            Time.timeScale = 1;//恢复
        }
        public void Animator_count(string num)
        {
            ui_pauseCountdown.Play();
            textNumber.text = num;
        }
        public void Animator_End()
        {
            textNumber.text = string.Empty;
            UI_popwindowsClose.Play();
        }
    }
}
