/*
 * Plays fixed UI clips set in the inspector through a referenced AudioMgr. Each method passes one
 * clip to the camera-anchored PlaySound overload, so no sound plays when
 * PlayerPrefsMgr.IsPlayGameAudio is off.
 */
using SimpleFrame.Utils;
using UnityEngine;

namespace App.Audio
{
    class CommonAudioMgr:MonoBehaviour
    {

        [SerializeField]
        private AudioClip button_sound;
        [SerializeField]
        private AudioClip window_sound;
        [SerializeField]
        private AudioClip ready_sound;     //"倒计时"声音
        [SerializeField]
        private AudioClip time_sound;     //"准备"声音
        [SerializeField]
        private AudioClip buy_sound;
        [SerializeField]
        private AudioClip award_sound;     //通用奖励声音
        /// <summary>
        /// Set in the inspector rather than read from AudioMgr.Instance, so it must be assigned for
        /// these methods to reach any audio.
        /// </summary>
        [SerializeField]
        private AudioMgr audioMgr;


        /// <summary>
        /// Set in Awake and cleared in OnDestroy; scripts such as button handlers reach these
        /// sounds through it.
        /// </summary>
        public static  CommonAudioMgr Instance;


        void Awake()
        {
            Helps.Print("--------------CommonAudioMgr Awake");
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// 播放面板按钮声音
        /// </summary>
        public void PlayButton()
        {
            // Logs the first missing reference, checking audioMgr before button_sound, so at most
            // one message is printed per call.
            if (audioMgr==null)
            {
                Helps.Print("--------------audilMgr is null");
            }
            else if (button_sound==null)
            {
                Helps.Print("--------------button_sound is null");
            }
            audioMgr.PlaySound(button_sound);
        }

        /// <summary>
        /// 播放弹出面板声音
        /// </summary>
        public void PlayWindow()
        {
            audioMgr.PlaySound(window_sound);
        }

        /// <summary>
        /// 播放倒计时的声音
        /// </summary>
        public void PlayReady()
        {
            audioMgr.PlaySound(ready_sound);
        }


        /// <summary>
        /// 购买的声音
        /// </summary>
        public void PlayBuy()
        {
            audioMgr.PlaySound(buy_sound);
        }

        /// <summary>
        /// 播放"准备"的声音
        /// </summary>
        public void PlayTime()
        {
            audioMgr.PlaySound(time_sound);
        }

        /// <summary>
        /// 播放获得奖励的声音
        /// </summary>
        public void PlayReward()
        {
            audioMgr.PlaySound(award_sound);
        }
    }
}
