/*
 * Shows countdown and time-up text, and is active only in Timing mode. Countdown shows the
 * remaining seconds once a second, then runs the callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class TimingModeInfo : MonoBehaviour {

    [SerializeField]
    private Text info;

    private int leftSecond;

    [SerializeField]
    private int CountdownSecond = 5;

    void Awake() {
        info.text = string.Empty;
    }

	void Start () {

        if (ConfigManager.gameMode == GameMode.Timing)
        {
            gameObject.SetActive(true);
        }
        else {
            gameObject.SetActive(false);
        }
	}

    public IEnumerator Countdown(Action callback) {

        leftSecond = CountdownSecond;
        // A CountdownSecond of zero or less skips the text and goes straight to the callback
        // check.
        while (leftSecond > 0)
        {
            info.text = "挑战将在" + leftSecond + "秒后继续";
            yield return new WaitForSeconds(1);
            leftSecond--;
        }

        // The callback is skipped if this panel was deactivated during the countdown.
        if (gameObject.activeInHierarchy)
        {
            callback();
        }
    }

    public void TimeOut() {
        info.text = "时间到";
    }
}
