/*
 * Drives the settings panel: four toggles for game sound, music, recording and arrow, and buttons
 * for closing, real-name verification, logout, sharing and an about panel. Each toggle flips a
 * PlayerPrefsMgr value and animates a sliding knob image and ON/OFF labels with iTween. Start
 * calls OpenPanelCompletion to put the knobs of settings already off into place without animation,
 * and later toggles animate from there. SetSystemConfigButtonStatus disables the pressed button
 * and stores it in btn, and ChangeStatus re-enables it once the 0.2 second tween ends.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SystemConfigAction:MonoBehaviour
{
	/// <summary>
	/// Holds the text built by authcallback: "success" or "fail=" followed by the message's
	/// key:value pairs.
	/// </summary>
	private static string str=null;

    /// <summary>
    /// The button whose toggle tween is running; ChangeStatus re-enables this one.
    /// </summary>
    private Button btn;

	/// <summary>
	/// Status code 200 takes the success branch and any other code the fail branch; both append
	/// every pair after three spaces, so a pair a:b gives "success   a:b".
	/// </summary>
	Social.AuthDelegate authcallback = new Social.AuthDelegate((platform, stCode, message) =>
	{
		if (stCode==200) {
			str = "success";
			foreach (KeyValuePair<string, string> kv in message)
			{
				string key = kv.Key;
				string value = kv.Value;
				str += "   " + key + ":" + value;
			}
		}else{
			str="fail=";
			foreach (KeyValuePair<string, string> kv in message)
			{
				string key = kv.Key;
				string value = kv.Value;
				str += "   " + key + ":" + value;
			}
		}
	});

	static Social.AuthDelegate lk;

	static Action ll;
	static Action lm;
	static Action ln;
	static Action lo;

	void Start() {
        // Sets the starting look of the toggles from saved preferences.
        OpenPanelCompletion();
	}

	public void TurnGameSoundOn()
	{
        App.Audio.CommonAudioMgr.Instance.PlayButton();
		// Audio flags are booleans where true means on; the button shows the new state first, then
		// the flag is stored.
		if (PlayerPrefsMgr.IsPlayGameAudio)
		{
			SetSystemConfigButtonStatus(this.transform.Find("Setting").Find("Sound").gameObject, false,"system_sound_red");
            PlayerPrefsMgr.IsPlayGameAudio = false;
		}
		else {
			SetSystemConfigButtonStatus(this.transform.Find("Setting").Find("Sound").gameObject, true,"system_sound_green");
            PlayerPrefsMgr.IsPlayGameAudio = true;
		}
	}

	public void TurnGameMusicOn()
	{
        App.Audio.CommonAudioMgr.Instance.PlayButton();
		if (PlayerPrefsMgr.IsPlayBackAudio)
		{
			SetSystemConfigButtonStatus(this.transform.Find("Setting").Find("Music").gameObject, false,"system_music_red");
            PlayerPrefsMgr.IsPlayBackAudio = false;
		}
		else 
		{
			SetSystemConfigButtonStatus(this.transform.Find("Setting").Find("Music").gameObject, true,"system_music_green");
            PlayerPrefsMgr.IsPlayBackAudio = true;
		}
	}

	public void TurnGameRecordOn()
	{
        App.Audio.CommonAudioMgr.Instance.PlayButton();
		// Here 0 means on: 0 switches to 1 with the red image, and 1 switches back to 0 with the
		// green one.
		if (PlayerPrefsMgr.IsPlayGameRecord==0)
		{
            SetSystemConfigButtonStatus(this.transform.Find("Setting").Find("Record").gameObject, false, "system_record_red");
            PlayerPrefsMgr.IsPlayGameRecord = 1;
		}
		else 
		{
            SetSystemConfigButtonStatus(this.transform.Find("Setting").Find("Record").gameObject, true, "system_record_green");
            PlayerPrefsMgr.IsPlayGameRecord = 0;
		}
	}

    public void TurnGameArrowOn()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // Same 0-is-on encoding as the record flag, with the arrow_close and arrow_open images.
        if (PlayerPrefsMgr.IsPlayGameArrow == 0)
        {
            SetSystemConfigButtonStatus(this.transform.Find("Setting").Find("Arrow").gameObject, false, "arrow_close");
            PlayerPrefsMgr.IsPlayGameArrow = 1;
        }
        else
        {
            SetSystemConfigButtonStatus(this.transform.Find("Setting").Find("Arrow").gameObject, true, "arrow_open");
            PlayerPrefsMgr.IsPlayGameArrow = 0;
        }
    }

	public void LogoutButtonAction()
	{
        App.Audio.CommonAudioMgr.Instance.PlayButton();
		print ("LogoutButtonAction");
	}

	public void LoginWithWeChatAction()
	{
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        print ("LoginWithWeChatAction");
	}

	public void LoginWithMobileAction()
	{
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        print ("LoginWithMobileAction");
	}

	public void CloseButtonAction()
	{
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        transform.parent.gameObject.SetActive(false);
        // The mask is removed under this object's grandparent rather than under MainCanvas.
        Utils.DisappearBlackMaskPanel(this.transform.parent.parent);
        transform.parent.gameObject.SetActive(false);
	}


   
    public void RealNameAC()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // The panel and the MainCanvas mask are dismissed before any branch, so a
        // realnameCheckLevel other than "1" or "2" only closes the panel.
        transform.parent.gameObject.SetActive(false);
        Utils.DisappearBlackMaskPanel(GameObject.Find("MainCanvas").transform);
        // Guests are sent to log out first; the dialog callback clears all saved preferences and
        // reloads the Loading scene.
        if (ConfigManager.user.is_guest == 1)
        {
            Utils.ShowLogoutDialog("实名认证前，请先退出游客模式进行注册", GameObject.Find("MainCanvas"), delegate {
                PlayerPrefsMgr.DeleteAll();
                SceneManager.LoadScene("Loading");
            });
        }
        else if (ConfigManager.realnameCheckLevel.Equals("1"))
        {
            // Level "1" counts the user as not submitted only when both real name and national id
            // are empty; otherwise a dialog is shown and its callback opens the RealName panel.
            if (ConfigManager.user.realname.Equals(string.Empty) && ConfigManager.user.national_id.Equals(string.Empty))
            {
                Utils.DisappearBlackMaskPanel(this.transform.parent.parent);
                GameObject.Find("SystemConfigPanel").SetActive(false);
                GameObject.Find("MainCanvas").transform.Find("RealName").gameObject.SetActive(true);
            }
            else
            {
                Utils.ChangeRealName("您已提交实名认证", GameObject.Find("MainCanvas"), delegate
                {
                    Utils.DisappearBlackMaskPanel(GameObject.Find("MainCanvas").transform);
                    GameObject.Find("MainCanvas").transform.Find("SystemConfigPanel").gameObject.SetActive(false);
                    GameObject.Find("MainCanvas").transform.Find("RealName").gameObject.SetActive(true);
                });
            }
        }
        else if (ConfigManager.realnameCheckLevel.Equals("2"))
        {
            // Level "2" goes by realname_checked instead: any value but 1 opens the RealName panel
            // directly.
            if (!ConfigManager.user.realname_checked.Equals(1))
            {
                Utils.DisappearBlackMaskPanel(this.transform.parent.parent);
                GameObject.Find("SystemConfigPanel").SetActive(false);
                GameObject.Find("MainCanvas").transform.Find("RealName").gameObject.SetActive(true);
            }
            else
            {
                Utils.ChangeRealName("您已提交实名认证", GameObject.Find("MainCanvas"), delegate
                {
                    Utils.DisappearBlackMaskPanel(GameObject.Find("MainCanvas").transform);
                    GameObject.Find("MainCanvas").transform.Find("SystemConfigPanel").gameObject.SetActive(false);
                    GameObject.Find("MainCanvas").transform.Find("RealName").gameObject.SetActive(true);
                });
            }
        }
    }

    public void LogOut() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // The callback after null clears saved preferences, sets
        // NewIndexManager.indexPanelTranformStatus to 1 and reloads the loading scene.
        Utils.CancleDialog("确定要退出该账号吗？", GameObject.Find("MainCanvas"), "取消", "确定", null, delegate
        {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            PlayerPrefsMgr.DeleteAll();
            NewIndexManager.indexPanelTranformStatus = 1;
            SceneManager.LoadScene("loading");
        });
    }
    
    public void InviteButtonAction()
    {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        // With no share image under persistentDataPath/QRCode, the DrawTest component on
        // MainCanvas is enabled with shareType 1; otherwise the share panel opens at once with
        // fixed title and text.
        if (!System.IO.File.Exists(Application.persistentDataPath + "/QRCode/indexShare.png"))
        {
            GameObject.Find("MainCanvas").GetComponent<DrawTest>().enabled = true;
            GameObject.Find("MainCanvas").GetComponent<DrawTest>().shareType = 1;
        }
        else
        {
            UMShareManager.Instance.OpenSharePanelWithContent("MOBA模式贪吃虫，快来一起开黑", "真人对战贪吃虫，虫在塔在，下波团战等你一起来");
        }
    }

	public void AboutButtonAction()
	{
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // Opens the about panel in place, without the slide-in.
        AppearPanelWithName("AboutPanel", false);
	}

	public void AppearPanelWithName(string panelName,bool isAnimat)
	{
        // Loads the prefab by name from Resources under Perfabs/UIPerfabs and parents it beside
        // this object.
        GameObject panel = Instantiate<GameObject>(Resources.Load("Perfabs/UIPerfabs/" + panelName) as GameObject);
        panel.transform.parent = transform.parent;
        panel.transform.localPosition = Vector3.zero;
        if (isAnimat) {
            // The start height grows with screen width: at width 1334 it is 750 + 750*1334/1334/2
            // = 1125.
            panel.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 750F + 750F * Screen.width / 1334F / 2F);
        }
        else {
            panel.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
        }
        panel.transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1);
        if (isAnimat) {
            Hashtable table = new Hashtable();
            table.Add("easeType", iTween.EaseType.easeInOutExpo);
            table.Add("time", 0.6F);
            table.Add("loopType", "none");
            table.Add("y", 0);
            // When the 0.6 second move to y 0 ends, iTween calls OpenPanelCompletion on this
            // gameObject.
            table.Add("oncomplete", "OpenPanelCompletion");
            table.Add("oncompletetarget", gameObject);
            iTween.MoveTo(panel, table);
        }
	}

	void OpenPanelCompletion()
	{
        // For each setting that is off, applies the off look at once: red or closed sprite, knob
        // moved 78.31 units right in anchored position, ON label at full scale and OFF label
        // collapsed to zero width. Settings that are on keep the authored layout, so the prefab is
        // laid out in the on state.
        if (!PlayerPrefsMgr.IsPlayGameAudio)
        {
            transform.Find("Setting").FindChild("Sound").FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/SystemConfig/system_sound_red");
            var a = transform.Find("Setting").FindChild("Sound").FindChild("Image").GetComponent<RectTransform>().anchoredPosition;
            a.x += 78.31F;
            transform.Find("Setting").FindChild("Sound").FindChild("Image").GetComponent<RectTransform>().anchoredPosition = a;
            transform.Find("Setting").FindChild("Sound").FindChild("ON").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            transform.Find("Setting").FindChild("Sound").FindChild("OFF").GetComponent<RectTransform>().localScale = new Vector3(0, 1, 1);
        }
        if (!PlayerPrefsMgr.IsPlayBackAudio)
        {
            transform.Find("Setting").FindChild("Music").FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/SystemConfig/system_music_red");
            var b = transform.Find("Setting").FindChild("Music").FindChild("Image").GetComponent<RectTransform>().anchoredPosition;
            b.x += 78.31F;
            transform.Find("Setting").FindChild("Music").FindChild("Image").GetComponent<RectTransform>().anchoredPosition = b;
            transform.Find("Setting").FindChild("Music").FindChild("ON").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            transform.Find("Setting").FindChild("Music").FindChild("OFF").GetComponent<RectTransform>().localScale = new Vector3(0, 1, 1);
        }
        if (PlayerPrefsMgr.IsPlayGameRecord == 1)
        {
            transform.Find("Setting").FindChild("Record").FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/SystemConfig/system_record_red");
            var c = transform.Find("Setting").FindChild("Record").FindChild("Image").GetComponent<RectTransform>().anchoredPosition;
            c.x += 78.31F;
            transform.Find("Setting").FindChild("Record").FindChild("Image").GetComponent<RectTransform>().anchoredPosition = c;
            transform.Find("Setting").FindChild("Record").FindChild("ON").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            transform.Find("Setting").FindChild("Record").FindChild("OFF").GetComponent<RectTransform>().localScale = new Vector3(0, 1, 1);
        }
        if (PlayerPrefsMgr.IsPlayGameArrow == 1)
        {
            transform.Find("Setting").FindChild("Arrow").FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/SystemConfig/arrow_close");
            var d = transform.Find("Setting").FindChild("Arrow").FindChild("Image").GetComponent<RectTransform>().anchoredPosition;
            d.x += 78.31F;
            transform.Find("Setting").FindChild("Arrow").FindChild("Image").GetComponent<RectTransform>().anchoredPosition = d;
            transform.Find("Setting").FindChild("Arrow").FindChild("ON").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            transform.Find("Setting").FindChild("Arrow").FindChild("OFF").GetComponent<RectTransform>().localScale = new Vector3(0, 1, 1);
        }
	}

    private void SetSystemConfigButtonStatus(GameObject button, bool isOn, string imageName)
    {
        // The button stays disabled for the 0.2 second tween, so presses during the animation are
        // ignored.
        btn = button.GetComponent<Button>();
        btn.GetComponent<Button>().enabled = false;
        var img = button.transform.FindChild("Image");
        var on = button.transform.FindChild("ON");
        var off = button.transform.FindChild("OFF");
        // The sprite changes at once; only the knob position and label scales are tweened.
        img.GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/SystemConfig/" + imageName);
        if (isOn)
        {
            Hashtable table = new Hashtable();
            table.Add("easeType", iTween.EaseType.linear);
            table.Add("time", 0.2f);
            table.Add("loopType", "none");
            // The knob moves left to turn on and right to turn off; because this is world
            // position, 78.31 is scaled by Screen.width/1334, so a 2668-wide screen moves it
            // 156.62.
            table.Add("position", new Vector3(img.transform.position.x - 78.31f * Screen.width / 1334, img.transform.position.y));
            iTween.MoveTo(img.gameObject, table);
            Hashtable tableOff = new Hashtable();
            tableOff.Add("easeType", iTween.EaseType.linear);
            tableOff.Add("time", 0.2f);
            tableOff.Add("loopType", "none");
            tableOff.Add("scale", new Vector3(1, 1, 1));
            iTween.ScaleTo(off.gameObject, tableOff);
            // Hashtable.Add throws for an existing key, so scale is removed before the opposite
            // value for the other label is added.
            tableOff.Remove("scale");
            tableOff.Add("scale", new Vector3(0, 1, 1));
            iTween.ScaleTo(on.gameObject, tableOff);

        }
        else
        {
            Hashtable table = new Hashtable();
            table.Add("easeType", iTween.EaseType.linear);
            table.Add("time", 0.2f);
            table.Add("loopType", "none");
            table.Add("position", new Vector3(img.transform.position.x + 78.31f * Screen.width / 1334, img.transform.position.y));
            iTween.MoveTo(img.gameObject, table);
            Hashtable tableOff = new Hashtable();
            tableOff.Add("easeType", iTween.EaseType.linear);
            tableOff.Add("time", 0.2f);
            tableOff.Add("loopType", "none");
            tableOff.Add("scale", new Vector3(0, 1, 1));
            iTween.ScaleTo(off.gameObject, tableOff);
            tableOff.Remove("scale");
            tableOff.Add("scale", new Vector3(1, 1, 1));
            iTween.ScaleTo(on.gameObject, tableOff);
        }
        // Delay equals the tween time, so the button returns when the animation ends.
        Invoke("ChangeStatus", 0.2F);
    }

    public void ChangeStatus() {
        btn.GetComponent<Button>().enabled = true;
    }
}
