/*
 * Handles string-argument callbacks for config reload, payment results and quitting. update shows
 * a loading overlay and starts LoadConfigsAsyn. That coroutine fetches the remote configs, applies
 * them to ConfigManager along with a fixed colour palette, and closes the overlay. WeChatPay and
 * AliPay record a paid purchase and then pass to ShowPayResult, which reloads the user. ExitGame
 * asks for confirmation before quitting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UpdateConfig : MonoBehaviour {

    private static Action _finishAction;

    public void update(string res)
    {
        Utils.ShowLoading();
        StartCoroutine("LoadConfigsAsyn");
    }
        
    public IEnumerator LoadConfigsAsyn()
    {

        WWW www = HTTP.Get(NetUrl.get_config, null, null);

        // The coroutine waits for the request to finish. On an error it closes the overlay and
        // stops, so ConfigManager keeps its earlier values.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Utils.CloseLoading();
            yield break;
        }
  

        HttpAllConfigs httpConfigs = JSON.Parse<HttpAllConfigs>(www.text);
        AllConfigs allConfigs = httpConfigs.configs;
        ConfigManager.SetByAllConfigs(allConfigs);
        // Twelve fully saturated hues are spaced 1/12 apart and offset by half a step. For
        // example, 0.5/12 ≈ 0.0417, 1.5/12 = 0.125, up to 11.5/12 ≈ 0.9583.
        ConfigManager.BaseColor = new Color[]{ 
            Color.HSVToRGB(0.041666668f,1,1),
            Color.HSVToRGB(0.125f,1,1),
            Color.HSVToRGB(0.20833333f,1,1),
            Color.HSVToRGB(0.29166666f,1,1),
            Color.HSVToRGB(0.375f,1,1),
            Color.HSVToRGB(0.45833334f,1,1),
            Color.HSVToRGB(0.5416667f,1,1),
            Color.HSVToRGB(0.625f,1,1),
            Color.HSVToRGB(0.7083333f,1,1),
            Color.HSVToRGB(0.7916667f,1,1),
            Color.HSVToRGB(0.875f,1,1),
            Color.HSVToRGB(0.9583333f,1,1)};
        Utils.CloseLoading();

    }

    /// <summary>
    /// 微信付款验证
    /// </summary>
    /// <param name="type">Type.</param>
    public void WeChatPay(string type)
    {
        // Price and first attachment number come from the package at BuyCrystalButton.position
        // (1-based), which needs at least one attachment; only a payment made ("yes") is recorded.
        if (type == "yes") Umeng.GA.Pay(ConfigManager.inAppPurchases[BuyCrystalButton.position - 1].price, Umeng.GA.PaySource.Source10, 
            ConfigManager.inAppPurchases[BuyCrystalButton.position - 1].attachments[0].number);

        ShowPayResult(type);
    }

    /// <summary>
    /// 支付宝付款验证
    /// </summary>
    /// <param name="type">Type.</param>
    public void AliPay(string type)
    {
        // This matches WeChatPay and differs only in the pay source passed to analytics.
        if (type == "yes") Umeng.GA.Pay(ConfigManager.inAppPurchases[BuyCrystalButton.position - 1].price, Umeng.GA.PaySource.支付宝, 
            ConfigManager.inAppPurchases[BuyCrystalButton.position - 1].attachments[0].number);

        ShowPayResult(type);
    }

    /// <summary>
    /// 显示充值结果
    /// </summary>
    /// <param name="type">Type.</param>
    private void ShowPayResult(string type)
    {
        // Only "yes" refreshes the user. The user is fetched by uid and pushed to the
        // NewIndexManager on IndexPanel, while any other result changes nothing.
        if(type.Equals("yes"))
        {
            ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
            GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
        }
    }

    /// <summary>
    /// Exits the game.
    /// </summary>
    /// <param name="str">String.</param>
    public void ExitGame(string str)
    {
        // The confirm button plays the click sound and then quits. Cancel has no action because
        // null is passed.
        Utils.CancleDialog("确定要退出游戏吗？", GameObject.Find("MainCanvas"), "取消", "确定", null, () =>
        {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            Application.Quit();
        });
    }

}
