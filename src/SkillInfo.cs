/*
 * An info panel with title and content text. It hides itself once Helps.GetUnifiedTime passes the
 * time given to SetHideTime; a hide time of 0 turns this off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillInfo : MonoBehaviour {

    [SerializeField]
    private Text titleTxt;
    [SerializeField]
    private Text contentTxt;

    private long hideTime;

    void Update() {

        if (hideTime != 0 && hideTime < Helps.GetUnifiedTime())
        {
            gameObject.SetActive(false);
        }
    }

    public void SetTitle(string title) {

        titleTxt.text = title;
    }

    public void SetContent(string content) {

        contentTxt.text = content;
    }

    public void SetHideTime(long hideTime) {

        this.hideTime = hideTime;
    }
}
