/*
 * Handles a crystal purchase button. Before it opens the pay dialog, it checks that the user is
 * registered and, depending on ConfigManager.realnameCheckLevel, verified by real name. If a check
 * fails, it offers a dialog that leads to registration or to the RealName panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;

public class BuyCrystalButton : MonoBehaviour
{
    public string productIdentifier;
    public InAppPurchase product;
    public static int position;

    /// <summary>
    /// Native functions bound to "__Internal", which resolves them from code linked into the player
    /// itself.
    /// </summary>
    [DllImport("__Internal")]
    static extern bool CanPurchase();
    [DllImport("__Internal")]
    static extern bool CreatePaymentWithProductIdentifier(string identifier);
    
    /// <summary>
    /// 购买钻石按钮点击事件
    /// </summary>
    public void BuyButtonAction()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();

        if (ConfigManager.user.is_guest == 1)
        {
            // Confirming clears all saved preferences, sets the index panel status to 1 and loads
            // the Loading scene so the guest can register.
            Utils.CancleDialog("根据文化部《规范网游运营监管工作通知》，只有实名注册用户可以购买钻石。现在去注册么？", GameObject.Find("MainCanvas"), "取消", "确认", null, delegate
            {
                PlayerPrefs.DeleteAll();
                NewIndexManager.indexPanelTranformStatus = 1;
                SceneManager.LoadScene("Loading");
            });
            return;
        }
        // Level "1" blocks the purchase when both the real name and the national ID are empty.
        // Level "2" blocks it unless realname_checked is 1. Any other level skips the check.
        if (ConfigManager.realnameCheckLevel.Equals("1"))
        {
            if (ConfigManager.user.realname.Equals(string.Empty) && ConfigManager.user.national_id.Equals(string.Empty))
            {
                Utils.CancleDialog("只有实名认证用户可以购买钻石。现在去认证么？", GameObject.Find("MainCanvas"), "取消", "确认", null, delegate
                {
                    GameObject.Find("MainCanvas").transform.Find("RealName").gameObject.SetActive(true);

                    GameObject.Find("MainCanvas").transform.Find("RealName").SetAsLastSibling();
                });
                return;
            }
        }
        else if (ConfigManager.realnameCheckLevel.Equals("2"))
        {
            if (!ConfigManager.user.realname_checked.Equals(1))
            {
                Utils.CancleDialog("只有实名认证用户可以购买钻石。现在去认证么？", GameObject.Find("MainCanvas"), "取消", "确认", null, delegate
                {
                    GameObject.Find("MainCanvas").transform.Find("RealName").gameObject.SetActive(true);

                    GameObject.Find("MainCanvas").transform.Find("RealName").SetAsLastSibling();
                });
                return;
            }
        }
        // The parent's name must parse as an integer. It is stored in the static position and
        // passed to the pay dialog along with the price and the lowercased product identifier.
        position = int.Parse(transform.parent.name);
        string identifier = product.ios_identifier.ToLower();
        GameObject.Find("MainCanvas").GetComponent<Utils>().ShowPayDialog(transform.parent.parent.parent.parent.parent.gameObject, product.price + string.Empty,
            identifier, position);
    }
    /// <summary>
    /// 关闭提示
    /// </summary>
    public void CloseIphoneAlert()
    {
        // Hides the Alert child of the same fifth ancestor that is passed to the pay dialog.
        transform.parent.parent.parent.parent.parent.FindChild("Alert").gameObject.SetActive(false);
    }
}
