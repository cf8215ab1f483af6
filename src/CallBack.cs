/*
 * A push-to-talk voice button for online games. A click mutes game audio, stops any voice
 * playback, and starts recording through IMManager, and the mask then counts down for three
 * seconds before audio is restored. Two instances refer to each other through callbackOther, and a
 * click does nothing while the other one is recording. When offline the button hides itself, and
 * the one named "CallBack2" also hides outside Moba, team Normal and TA modes.
 */
using UnityEngine;
using UnityEngine.UI;
using YunvaIM;

public class CallBack : MonoBehaviour
{
    [SerializeField]
    private CallBack callbackOther;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Button callBack;
    [SerializeField]
    private Image mask;
    [SerializeField]
    private Image light;
    [SerializeField]
    private Image bottom;
    private float time;
    public bool isRecording = false;
    IMManager immanager;
    // Use this for initialization
    void Start ()
    {
        if (!ConfigManager.isOnline)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (ConfigManager.gameMode == GameMode.Moba)
            {
                
            }
            else if ((ConfigManager.gameMode == GameMode.Normal && ConfigManager.gameTeamId != 0) || ConfigManager.gameMode == GameMode.TA)
            {
                
            }
            else
            {
                if (gameObject.name == "CallBack2")
                {
                    gameObject.SetActive(false);
                    return;
                }
            }
            isRecording = false;
            light.gameObject.SetActive(false);
            callBack.onClick.AddListener(clickTalk);
        }
    }

    void clickTalk()
    {
        App.Audio.AudioMgr.Instance.ChangeVolume(0);
        immanager = GameObject.Find("Canvas").GetComponent<IMManager>();
        // Any playing voice message is stopped first, so that playback and recording do not
        // overlap.
        if (immanager.isGroupPlaying || immanager.isPlaying)
        {
            YunVaImSDK.instance.RecordStopPlayRequest();
        }
        if(!callbackOther.isRecording)
        {
            // A fresh click on the button named "CallBack" passes false; the other button, or a
            // "CallBack" click while it is already recording, passes true.
            if(!isRecording && gameObject.name.Equals("CallBack"))
            {
                // IntPtr.Size is 4 only in a 32-bit process, so in a 64-bit process the recording
                // call is skipped while the countdown UI still runs.
                if (System.IntPtr.Size == 4)
                {
                    immanager.StartAudio(false);
                }
            }
            else
            {
                if (System.IntPtr.Size == 4)
                {
                    immanager.StartAudio(true);
                }
            }
            
            mask.color = new Color(1, 0.77f, 0.14f);
            icon.color = new Color(1, 0.77f, 0.14f);
            light.gameObject.SetActive(true);
            time = Time.time;
            isRecording = true;
            // StopRecord resets the same state that Update resets when the fill reaches zero, so
            // whichever comes first ends the countdown.
            Invoke("StopRecord", 3);
        }
    }

    public void StopRecord()
    {
        mask.fillAmount = 1;
        mask.color = new Color(1, 1, 1);
        icon.color = new Color(1, 1, 1);
        light.gameObject.SetActive(false);
        isRecording = false;
        App.Audio.AudioMgr.Instance.ChangeVolume(1);
    }

    // Update is called once per frame
    void Update()
    {
        if (isRecording)
        {
            // The fill runs from 1 down to 0 over three seconds: 1.2 s after the click it is (3 −
            // 1.2) / 3 = 0.6.
            mask.fillAmount = (3 - Time.time + time) / 3;
            if (mask.fillAmount <= 0)
            {
                mask.fillAmount = 1;
                mask.color = new Color(1, 1, 1);
                icon.color = new Color(1, 1, 1);
                light.gameObject.SetActive(false);
                isRecording = false;
                App.Audio.AudioMgr.Instance.ChangeVolume(1);
            }
        }
    }

    void OnDestroy()
    {
        // immanager is only set once a click has happened, so the channel logout only runs after
        // the button was used.
        if (System.IntPtr.Size == 4 && immanager != null)
        {
            immanager.LogOutChannel();
        }
    }
}
