/*
 * Creates a new GameObject with an AudioSource for every request, sets it up as a 3D source and
 * keeps track of it so that later volume changes can reach it. Background music uses one looping
 * source under the main camera, and each new music request replaces it. Effects are listed in
 * soundAudioSources and handed to DestroySound through Helps.DelayRun, with the clip length as the
 * delay. Every path goes through Play. Each path first checks a PlayerPrefsMgr flag and returns
 * null when that kind of audio is turned off.
 */
using SimpleFrame.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Audio
{
    /// <summary>
    /// 音频管理器. 可以控制播放, 停止, 音量, 静音等
    /// </summary>
    public class AudioMgr : MonoBehaviour
    {
        /// <summary>
        /// Static handle set in Awake and cleared in OnDestroy, so it is null before the component
        /// wakes and after it is destroyed.
        /// </summary>
        public static AudioMgr Instance;

        /// <summary>
        /// The only music source; it is kept out of soundAudioSources, so sound volume changes and
        /// the delayed cleanup never touch it.
        /// </summary>
        private AudioSource backgroundMusicAudioSource;
        /// <summary>
        /// Effect sources waiting for cleanup; an entry can point to an object that was already
        /// destroyed together with its parent emitter.
        /// </summary>
        private List<AudioSource> soundAudioSources = new List<AudioSource>();
        private float musicVolume = 1f;
        private float soundVolume = 1f;

        void Awake()
        {
            Instance = this;   
        }

        void OnDestroy()
        {
            Instance = null;
        }

        public void ChangeVolume(float value)
        {
            // Sets Unity's global listener volume, which scales everything heard, on top of the
            // per-source musicVolume and soundVolume.
            AudioListener.volume = value;
        }



        void ChangeMusicVolume(float value)
        {
            musicVolume = value;
            if (backgroundMusicAudioSource != null)
            {
                backgroundMusicAudioSource.volume = musicVolume;
            }
        }

        void ChangeSoundVolume(float value)
        {
            soundVolume = value;
            // Count is read once and only sources already in the list change; newer sources get
            // soundVolume when PlaySound creates them.
            for (int i = 0, length = soundAudioSources.Count; i < length; i++)
            {
                AudioSource audioSource = soundAudioSources[i];
                audioSource.volume = soundVolume;
            }
        }


        /// <summary>
        /// 播放后台音乐
        /// </summary>
        public AudioSource PlayBackgroundMusic(AudioClip clip)
        {
            // The flag is checked before anything is destroyed, so with music off any existing
            // music source is left untouched.
            if (!PlayerPrefsMgr.IsPlayBackAudio)
                return null;

            // 先销毁已有的背景音乐
            if (backgroundMusicAudioSource != null)
            {
                // Destroying the GameObject also removes its source; Unity finishes the destroy at
                // the end of the frame, so the field can be replaced below without waiting.
                GameObject.Destroy(backgroundMusicAudioSource.gameObject);
            }

            Camera camera = Camera.main;
            GameObject go = new GameObject("Audio: " + clip.name);
            // Placed at and parented to the main camera so the fully 3D source stays with it;
            // Camera.main must exist and clip must be non-null for its name.
            go.transform.position = camera.transform.position;
            go.transform.parent = camera.transform;

            backgroundMusicAudioSource = Play(clip, go);
            backgroundMusicAudioSource.volume = musicVolume;
            backgroundMusicAudioSource.loop = true;
            return backgroundMusicAudioSource;
        }

        public bool IsBackgroundMusicPlaying()
        {
            // A stopped source still exists, so this returns false after StopBackgroundMusic even
            // though the field is not null.
            if (backgroundMusicAudioSource != null && backgroundMusicAudioSource.isPlaying)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 停止背景音乐播放
        /// </summary>
        public void StopBackgroundMusic()
        {
            if (backgroundMusicAudioSource != null)
            {
                // Only stops playback; the object stays until the next PlayBackgroundMusic
                // destroys it.
                backgroundMusicAudioSource.Stop();
            }
        }

        /// <summary>
        /// 播放技能音效, 3d音效
        /// </summary>
        public AudioSource PlaySkillSound(AudioClip clip, Vector3 point)
        {
            // The handler runs inside Play after Play's defaults, so Custom rolloff replaces
            // Linear and maxDistance becomes 500.
            return PlaySound(clip, point, (source) =>
            {
                source.spatialBlend = 1;
                source.rolloffMode = AudioRolloffMode.Custom;
                source.dopplerLevel = 0;
                source.maxDistance = 500;
                source.spread = 90;
            });
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="clip">音频片段</param>
        /// <param name="audioSourceHandle">音频源处理回调</param>
        public AudioSource PlaySound(AudioClip clip, Action<AudioSource> audioSourceHandle = null)
        {
            // Uses the main camera as the emitter, so the sound follows the camera while it plays.
            return PlaySound(clip, Camera.main.transform, audioSourceHandle);
        }

        /// <summary>
        /// 播放声音 在指定点
        /// </summary>
        /// <param name="clip">音频片段</param>
        /// <param name="emitter">发射源</param>
        /// <param name="audioSourceHandle">音频源处理回调</param>
        public AudioSource PlaySound(AudioClip clip, Transform emitter, Action<AudioSource> audioSourceHandle = null)
        {
            if (!PlayerPrefsMgr.IsPlayGameAudio)
                return null;

            GameObject go = new GameObject("Audio: " + clip.name);
            go.transform.position = emitter.position;
            // Parented so the sound moves with the emitter; if the emitter is destroyed first, the
            // sound goes with it, and DestroySound later finds it already gone.
            go.transform.parent = emitter;

            AudioSource audioSource = Play(clip, go, audioSourceHandle);
            // Set after the handler has run, so any volume the handler chose is replaced by
            // soundVolume.
            audioSource.volume = soundVolume;
            soundAudioSources.Add(audioSource);

            StartCoroutine(Helps.DelayRun(clip.length, () =>
            {
                DestroySound(audioSource);
            }));

            return audioSource;
        }

        /// <summary>
        /// 播放声音 在固定点
        /// </summary>
        /// <param name="clip">音频片段</param>
        /// <param name="point">播放坐标</param>
        /// <param name="audioSourceHandle">音频源处理回调</param>
        public AudioSource PlaySound(AudioClip clip, Vector3 point, Action<AudioSource> audioSourceHandle = null)
        {
            if (!PlayerPrefsMgr.IsPlayGameAudio)
                return null;

            GameObject go = new GameObject("Audio: " + clip.name);
            // Unlike the emitter overload, the object has no parent and stays at this world point.
            go.transform.position = point;

            AudioSource audioSource = Play(clip, go, audioSourceHandle);
            audioSource.volume = soundVolume;
            soundAudioSources.Add(audioSource);

            StartCoroutine(Helps.DelayRun(clip.length, () =>
            {
                DestroySound(audioSource);
            }));

            return audioSource;
        }

        /// <summary>
        /// 声音播放
        /// </summary>
        /// <param name="clip">音频片段</param>
        /// <param name="go"></param>
        /// <param name="audioSourceHandle">音频源处理回调</param>
        AudioSource Play(AudioClip clip, GameObject go, Action<AudioSource> audioSourceHandle = null)
        {
            // Defaults are fully 3D, no doppler, 90-degree spread and linear rolloff; the optional
            // handler can change them before playback starts.
            AudioSource audioSource = go.AddComponent<AudioSource>();
            audioSource.clip = clip;
            audioSource.spatialBlend = 1;
            audioSource.dopplerLevel = 0;
            audioSource.spread = 90;
            audioSource.rolloffMode = AudioRolloffMode.Linear;

            if (audioSourceHandle != null)
                audioSourceHandle(audioSource);

            audioSource.Play();
            return audioSource;
        }

        /// <summary>
        /// 销毁声音
        /// </summary>
        void DestroySound(AudioSource audioSource)
        {
            soundAudioSources.Remove(audioSource);
            // Unity's bool conversion is false for a destroyed object, which covers a source
            // destroyed together with its emitter; the list entry is already removed either way.
            if (audioSource)
            {
                GameObject.Destroy(audioSource.gameObject);
            }
        }

    }
}
