/*
 * Collects a feedback text and submits it to the server, from a panel that turns off the
 * background's finger gestures while it is open.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;

public class SupportAction : MonoBehaviour {

    public InputField inputText;

    public string support = string.Empty;

    public void CloseButtonAction()
    {
        Utils.DisappearBlackMaskPanel(this.transform.parent);
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        this.transform.gameObject.SetActive(false);
    }

    void OnEnable() {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
        // The field is emptied on each opening, while support is written only by
        // SupportFieldEndChange.
        inputText.text = string.Empty;
    }

    void OnDisable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
    }

    public void SubmitButtonAction()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // An empty support text is rejected before any request is made, and the loading overlay is
        // closed on either reply.
        if (support.Equals(string.Empty))
        {
            Utils.ShowDialogCommon(Localization.Instance.FeedBackNotNull, GameObject.Find("MainCanvas"));
            return;
        }
        Utils.ShowLoading();
        
        StartCoroutine(NetWorkUtils.SubmitFeedback(support, new NetWorkUtils.NetworkCompletion(delegate (string response) {
            JsonData data = JsonMapper.ToObject(response);
            Utils.CloseLoading();
            // On success the panel hides its parent's mask and closes itself. On failure it stays
            // open so the text can be sent again.
            if ((int)data["code"] == 200)
            {
                

                Utils.ShowDialogCommon(Localization.Instance.SubmitSuccess, GameObject.Find("MainCanvas"));

                Utils.DisappearBlackMaskPanel(this.transform.parent);
                this.transform.gameObject.SetActive(false);
            }
            else
            {
                Utils.ShowDialogCommon(Localization.Instance.SubmitFail, GameObject.Find("MainCanvas"));
            }

        })));
    }

    

    public void SupportFieldEndChange(string supportString)
    {
        this.support = supportString;
    }

}
