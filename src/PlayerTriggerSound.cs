/*
 * Plays game sounds by name. Prop and level sounds map a name to an array of AudioSources and play
 * them in a back-and-forth order, using one cursor shared by all names that resets whenever the
 * name changes. Player sounds map a name to a single AudioSource, and a looping one is stopped
 * when the next player sound starts. Start fills both dictionaries, so the play methods need it to
 * have run first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TORVARIO
{
    public class PlayerTriggerSound : MonoBehaviour
    {
        public AudioSource[] audioSource_levelToNext_pre;
        public AudioSource[] audioSource_levelToNext_next;
        public AudioSource[] audioSource_ScorePoints;
        public AudioSource[] audioSource_Coins;
        public AudioSource[] audioSource_Dasheds;
        public AudioSource[] audioSource_ScreenLightEffect_End;
        public AudioSource[] audioSource_prop_portal;
        public AudioSource[] audioSource_prop_snake;
        public AudioSource[] audioSource_prop_snakeArrow;
        public AudioSource[] audioSource_prop_longsnake;
        public AudioSource[] audioSource_prop_spinedelay;
        public AudioSource[] audioSource_prop_Explosion;
        public AudioSource[] audioSource_Prop_enemy_throw;
        public AudioSource[] audioSource_Prop_roller;

        public AudioSource[] audioSource_prop_Magnet;
        public AudioSource[] audioSource_prop_BigCoin;
        public AudioSource[] audioSource_prop_freeze;
        public AudioSource[] audioSource_prop_scorebooster;

        /// <summary>
        /// Keys are case-sensitive and mixed in style (Prop_coin beside prop_portal), so callers
        /// must pass the exact spelling; an unknown key makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<string, AudioSource[]> dict_Audios;

        public AudioSource UI_buttonClick;
        public AudioSource UI_popwindowsClose;
        public AudioSource ui_doorShut;
        /// <summary>
        /// These hold the name of the last array played and the index of the next source to play in
        /// it, shared across all names.
        /// </summary>
        string lastname;
        int lastPos;


        Dictionary<string, AudioSource> dict_player;
        public AudioSource player_die;
        public AudioSource player_move;
        public AudioSource player_move_v;
        public AudioSource player_movestop;
        public AudioSource player_relife;
        public AudioSource player_shield;

        AudioSource lastAudioSource;

        /// <summary>
        /// Direction the cursor moves through the array; true means toward higher indexes.
        /// </summary>
        bool isPlayAsc=true;
        // Use this for initialization
        void Start()
        {
            dict_Audios = new Dictionary<string, AudioSource[]>();
            dict_Audios["levelToNext_pre"] = audioSource_levelToNext_pre;
            dict_Audios["levelToNext_next"] = audioSource_levelToNext_next;
            dict_Audios["Prop_ScorePoint"] = audioSource_ScorePoints;
            dict_Audios["Prop_coin"] = audioSource_Coins;
            dict_Audios["prop_dashed"] = audioSource_Dasheds;
            dict_Audios["ScreenLightEffect_End"] = audioSource_ScreenLightEffect_End;
            dict_Audios["prop_portal"] = audioSource_prop_portal;
            dict_Audios["prop_snake"] = audioSource_prop_snake;
            dict_Audios["prop_snakeArrow"] = audioSource_prop_snakeArrow;
            dict_Audios["prop_longsnake"] = audioSource_prop_longsnake;

            dict_Audios["Prop_roller"] = audioSource_Prop_roller;


            dict_Audios["prop_Magnet"] = audioSource_prop_Magnet;
            dict_Audios["prop_BigCoin"] = audioSource_prop_BigCoin;
            dict_Audios["prop_freeze"] = audioSource_prop_freeze;
            dict_Audios["prop_scorebooster"] = audioSource_prop_scorebooster;


            dict_Audios["prop_spinedelay"] = audioSource_prop_spinedelay;
            dict_Audios["prop_Explosion"] = audioSource_prop_Explosion;
            dict_Audios["Prop_enemy_throw"] = audioSource_Prop_enemy_throw;

            initPlayerAudio();
        }


        public void onPlaySound(string transformName)
        {
            if (lastname != transformName)
            {
                lastPos = 0;
                lastname = transformName;
                isPlayAsc = true;
            }

            // The current index plays first and the cursor moves afterwards; an empty array throws
            // here.
            dict_Audios[transformName][lastPos].Play();

            // With a single source, the cursor stays at 0. With three, it plays 0, 1, 2, 1, 0, 1,
            // 2, because the direction flips to ascending at index 0 and to descending at the last
            // index.
            if (dict_Audios[transformName].Length > 1)
            {
                if (lastPos - 1 < 0)
                {
                    isPlayAsc = true;
                }
                else if (lastPos + 1 == dict_Audios[transformName].Length)
                {
                    isPlayAsc = false;
                }

                if (isPlayAsc)
                {
                    lastPos++;
                }
                else
                {
                    lastPos--;
                }
            }
        }

        /// <summary>
        /// Leaves lastname and isPlayAsc unchanged. The next call for the same name plays index 0,
        /// and then, because 0 - 1 is below 0, counts upward again.
        /// </summary>
        public void resetPos()
        {
            lastPos = 0;
        }




        void initPlayerAudio()
        {
            dict_player = new Dictionary<string, AudioSource>();
            dict_player["player_die"] = player_die;
            dict_player["player_move"] = player_move;
            dict_player["player_move_v"] = player_move_v;
            dict_player["player_movestop"] = player_movestop;
            dict_player["player_relife"] = player_relife;
            dict_player["player_shield"] = player_shield;
        }

        //播放单音频
        public void onPlaySound_player(string transformName)
        {
            // A non-looping previous sound is left to finish, so short player sounds can overlap;
            // only a looping one is cut off.
            if (lastAudioSource != null && lastAudioSource.loop)
            {
                lastAudioSource.Stop();
                lastAudioSource = null;
            }

            lastAudioSource = dict_player[transformName];

            lastAudioSource.Play();
        }

        /// <summary>
        /// Plays the shield sound without touching lastAudioSource, so a looping player sound keeps
        /// playing.
        /// </summary>
        public void onPlaySound_player_shield()
        {
            player_shield.Play();
        }
    }
}
