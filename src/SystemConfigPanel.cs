/*
 * Shows the settings window's selected region and switches between its two tabs. On enable it
 * writes the saved region and its ping, colored with the same thresholds as the server list, or a
 * fixed label with the ping hidden when no region is saved, and it removes the background gesture.
 * On disable the gesture is given back only when the guidance step is above 0. SettingClick and
 * MoreClick swap the tab sprites and which sub-panel is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SystemConfigPanel : MonoBehaviour
{
    private int status = 1;
    public Sprite normalBg;
    public Sprite clickBg;
    public GameObject settingBtn;
    public GameObject moreBtn;
    public GameObject gameSettingPanel;
    public GameObject morePanel;
    public Text serviceText;
    public Text servicePing;
    private Color green = new Color(148.0F / 255.0F, 221.0F / 255.0F, 47.0F / 255.0F, 1.0F);
    private Color yellow = new Color(254.0F / 255.0F, 194.0F / 255.0F, 48.0F / 255.0F, 1.0F);
    private Color red = new Color(234.0F / 255.0F, 67.0F / 255.0F, 54.0F / 255.0F, 1.0F);

	// Use this for initialization
	void Start () {
		
	}

    private void OnDisable()
    {
        if (PlayerPrefsMgr.GuidanceStep > 0)
        {
            GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
        }
    }

    private void OnEnable() {
        if (PlayerPrefsMgr.Region.Equals(string.Empty))
        {
            serviceText.text = "自动匹配";
            servicePing.gameObject.SetActive(false);
        }
        else {
            serviceText.text = PlayerPrefsMgr.Region;
            servicePing.gameObject.SetActive(true);
            int sp = 0;
            // The last entry matching the saved region wins; with no match sp stays 0 and shows as
            // 0ms in red, and no 999 cap is applied here.
            for (int i = 0; i < ConfigManager.serverGameRegion.Length;i++ )
            {
                if (ConfigManager.serverGameRegion[i].region.Equals(PlayerPrefsMgr.Region))
                {
                    sp = ConfigManager.serverGameRegion[i].ping;
                }
            }
            servicePing.text = sp + "ms";
            if (sp > 0 && sp <= 100)
                servicePing.GetComponent<Text>().color = green;
            else if (sp > 100 && sp <= 200)
                servicePing.GetComponent<Text>().color = yellow;
            else
                servicePing.GetComponent<Text>().color = red;
        }
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
    }

    public void SettingClick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        settingBtn.GetComponent<Image>().sprite = clickBg;
        moreBtn.GetComponent<Image>().sprite = normalBg;
        gameSettingPanel.SetActive(true);
        morePanel.SetActive(false);
        // Fades the More tab button, through Fade, to alpha 0 over 0.1 seconds.
        Fade();
    }

    public void MoreClick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        moreBtn.GetComponent<Image>().sprite = clickBg;
        settingBtn.GetComponent<Image>().sprite = normalBg;
        gameSettingPanel.SetActive(false);
        morePanel.SetActive(true);
    }

    public void Fade() {
         Hashtable table = new Hashtable();
                table.Add("alpha", 0);
                table.Add("time", 0.1F);
                iTween.FadeTo(moreBtn,table);
    }
}
