/*
 * Shows an mm:ss clock that either counts up from a begin time or counts down to an end time, both
 * in the milliseconds returned by Helps.GetUnifiedTime. Update recomputes the whole seconds every
 * frame but rewrites the text only when the value changes. In countdown mode, each full minute and
 * each of the last 30 seconds plays a tick sound and pulses the text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LeftTime : MonoBehaviour
{
    [SerializeField]
    private Text text;
    private long endTime;
    private long beginTime;
    private int timeMode;  // 0: 正计时, 1: 倒计时

    private int lastS = 0;
    // Use this for initialization
    void Start()
    {
        text.text = "";
    }

    // Update is called once per frame
    void Update()
    {
        Refresh();
    }

    public void SetEndTime(long endTime)
    {
        gameObject.SetActive(true);
        this.endTime = endTime;
        timeMode = 1;
    }

    public void SetBeginTime(long beginTime)
    {
        gameObject.SetActive(true);
        this.beginTime = beginTime;
        timeMode = 0;
    }

    private void Refresh()
    {
        int second;
        if (timeMode == 0)
        {
            second = (int)((Helps.GetUnifiedTime() - beginTime) / 1000);
        }
        else
        {
            second = (int)((this.endTime - Helps.GetUnifiedTime()) / 1000);
        }

        // Negative values are clamped to 0, so a finished countdown stays at zero.
        second = second > 0 ? second : 0;
        // lastS starts at 0, so a clock whose first value is zero never writes text and stays
        // blank from Start.
        if (lastS != second)
        {
            lastS = second;
            SetSecond(second);
        }
    }

    private void SetSecond(int second)
    {
        int s = second % 60;
        int m = second / 60;

        // For example, 125 seconds gives m 2 and s 5, shown as "02:05"; minutes are not wrapped at
        // 60.
        text.text = m.ToString("D2") + ":" + s.ToString("D2");
        if (timeMode == 1)
        {
            // The clock beats at 02:00 and 01:00 and at each second from 00:30 down to 00:01, but
            // not at 00:00 and not once the game is over.
            if (s == 0 && m != 0 && ConfigManager.gameStatus != GameStatus.GameOver)
            {
                TimeBeating();
            }
            else if (m == 0 && s <= 30 && s != 0 && ConfigManager.gameStatus != GameStatus.GameOver)
            {
                TimeBeating();
            }
        }

    }

    private void TimeBeating()
    {
        text.transform.localScale = new Vector3(1.2f, 1.2f, 0);
        App.Audio.CommonAudioMgr.Instance.PlayTime();
        iTween.ScaleTo(text.gameObject, new Vector3(1, 1, 0), .5f);
        
    }
}
