/*
 * Shows a voice-message banner with the speaker's name for about three seconds and lowers game
 * audio while it is shown. NeedPlayVoice opens the box, sets the volume to 0.2 and restarts the
 * timer. Update lights three indicator images one at a time, every 0.2 s. Once the timer reaches 3
 * s, Update hides everything and sets the volume back to 1.0. At Start the object disables itself
 * when not online.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class VoicePlayMessage : MonoBehaviour 
{
    [SerializeField]
    GameObject voiceImage1;
    [SerializeField]
    GameObject voiceImage2;
    [SerializeField]
    GameObject voiceImage3;
    [SerializeField]
    GameObject Box;
    [SerializeField]
    Text Personname;
    bool isPlay;
    float lastTime;
    float timer = 0;
    int num;
    void Start()
    {
        if (!ConfigManager.isOnline)
        {
            gameObject.SetActive(false);
        }

        Personname.text = string.Empty;
        Box.SetActive(false);
        SetImageFlase();
    }

    public void NeedPlayVoice(string name)
    {
        Box.SetActive(true);
        Personname.text = name;
        SetImageFlase();
        isPlay = true;
        // Resetting the timer means a second message within 3 s extends the display rather than
        // stacking.
        timer = 0;
        App.Audio.AudioMgr.Instance.ChangeVolume(0.2f);
    }

    void Update()
    {
        // This is checked before the timer advances, so the box closes on the first frame after 3
        // s have built up.
        if (isPlay && timer >= 3)
        {
            isPlay = false;
            SetImageFlase();
            Personname.text = string.Empty;
            App.Audio.AudioMgr.Instance.ChangeVolume(1.0f);
            Box.SetActive(false);
        }
        timer += Time.deltaTime;
        if (isPlay)
        {
            // lastTime is only set inside this branch, so after a long pause the first step
            // happens on the first frame.
            if (Time.time - lastTime > 0.2f)
            { 
                // num cycles 0→1→2→3, and each 0.2 s step shows one more image. At 3 all images
                // are hidden and num returns to 0, so the pattern repeats: one, two, three, none.
                if (num == 0)
                { 
                    voiceImage1.SetActive(true);
                    num += 1;
                }
                else if (num == 1)
                {
                    voiceImage2.SetActive(true);
                    num += 1;

                }
                else if (num == 2)
                {
                    voiceImage3.SetActive(true);
                    num += 1;
                }
                else if (num == 3)
                {
                    SetImageFlase();
                }
                lastTime = Time.time;
            }
        }
    }

    void SetImageFlase()
    {
        // Resetting num here means every caller restarts the cycle from the first image.
        num = 0;
        voiceImage1.SetActive(false);
        voiceImage2.SetActive(false);
        voiceImage3.SetActive(false);
    }
}
