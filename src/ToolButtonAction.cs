/*
 * Button handlers for the index screen. Most of them play the window sound, may add a black mask
 * behind the panel, and then activate a panel that already exists under MainCanvas through
 * NewAppearPanel. The summon button switches to the Shop scene through the common scene loader.
 * The attack and back buttons set NewIndexManager's static indexPanelTranformStatus and ask the
 * NewIndexManager on the same GameObject to move the background. A guidance step is advanced on
 * the first attack. AppearPanelWithName is the one path that creates a panel from a prefab instead
 * of reusing one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using LitJson;
using UnityEngine.Events;
using App.UIComponents.CommonUI;

public class ToolButtonAction : MonoBehaviour {
	private GameObject scenesLoading; //场景进入阶段特效面板

    /// <summary>
    /// Cleared on the first summon tap and not set again in this class, so only one scene load is
    /// started per component instance.
    /// </summary>
    private bool isClick = true;

    public void SummonButtonAction()
    {
        if (isClick)
        {
            isClick = false;
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            // These static flags are set before the scene change so the next screens can read
            // which mode and index state to use.
            ShopPanel.attackStatus = 0;
            NewIndexManager.indexPanelTranformStatus = 1;
            App.UIComponents.CommonUI.CommonUIMgr.Instance.SceneLoading("Shop");
        }
    }

    /// <summary>
    /// 抽奖
    /// </summary>
    public void ChouiJiang()
    {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        NewAppearPanel("ChouJiang", true);
    }
    /// <summary>
    /// 邮件
    /// </summary>
    public void MailButtonAction() {
        Utils.AppearBlackMaskPanel(transform.parent);
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
       NewAppearPanel("EmailPanel", true);
    }
    /// <summary>
    /// 客服
    /// </summary>
    public void SupportButtonAction() {
        Utils.AppearBlackMaskPanel(transform.parent);
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        NewAppearPanel("SupportPanel", true);
    }
    /// <summary>
    /// 背包
    /// </summary>
    public void BackpackButtonAction() {
        Utils.AppearBlackMaskPanel(transform.parent);
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        NewAppearPanel("Backpack", true);
    }
    /// <summary>
    /// 排行榜
    /// </summary>
    public void RankListButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        NewAppearPanel("RankPanel", true);
    }
    /// <summary>
    /// 商店
    /// </summary>
    public void ShopButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        Utils.AppearBlackMaskPanel(transform.parent);
        NewAppearPanel("GoodsPanel", true);
    }
    /// <summary>
    /// 关于游戏
    /// </summary>
    public void AboutButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        AppearPanelWithName("AboutPanel", false);
    }
    /// <summary>
    /// 个性设置
    /// </summary>
    public void SystemConfigButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        Utils.AppearBlackMaskPanel(transform.parent);

        NewAppearPanel("SystemConfigPanel", true);
    }
    /// <summary>
    /// 签到面板
    /// </summary>
    public void SignInButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        NewAppearPanel("SignInPanel", true);
    }
    /// <summary>
    /// 公告
    /// </summary>
    public void NoticeButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        Utils.AppearBlackMaskPanel(transform.parent);
        NewAppearPanel("NoticePanel", true);
    }
    /// <summary>
    /// 切换线路
    /// </summary>
    public void changeService() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        // The config panel is hidden first, because line choice is opened from inside it.
        GameObject.Find("MainCanvas").transform.FindChild("SystemConfigPanel").gameObject.SetActive(false);
        NewAppearPanel("ChooseService", true);
    }
    /// <summary>
    /// 攻击按钮
    /// </summary>
    public void AttackButtonAction() {
        // If a background tween is still running, a tap does not start a new move. It sets state 1
        // and redraws the index panel in place at once.
        if (NewIndexManager.isiTweenPlaying) {
            NewIndexManager.indexPanelTranformStatus = 1;
            this.transform.GetComponent<NewIndexManager>().ShowIndexPanelWithoutLoading();
            return;
        }

        NewIndexManager.indexPanelTranformStatus = 2;
        this.transform.GetComponent<NewIndexManager>().MoveBackgroundImage(true);

        // Step 10 of the guidance is advanced to 11 only on the first attack tap reached at that
        // step. This shows the online guidance and the pointer finger.
        if (PlayerPrefsMgr.GuidanceStep == 10)
        {
            PlayerPrefsMgr.GuidanceStep = 11;
            GameObject.Find("IndexPanel").GetComponent<Guidance>().IndexOnlineShow();
            GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().ShowLuanDouFinger();
        }
    }
    /// <summary>
    /// 返回按钮
    /// </summary>
    public void BackButtonAction() {
        if (NewIndexManager.isiTweenPlaying) {
            NewIndexManager.indexPanelTranformStatus = 2;
            this.transform.GetComponent<NewIndexManager>().ShowIndexPanelWithoutLoading();
            return;
        }
        NewIndexManager.indexPanelTranformStatus = 1;
        this.transform.GetComponent<NewIndexManager>().MoveBackgroundImage(false);
    }
    /// <summary>
    /// 邀请好友
    /// </summary>
    public void InviteButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        UMShareManager.Instance.OpenSharePanelWithContent("MOBA模式贪吃虫，快来一起开黑", "真人对战贪吃虫，虫在塔在，下波团战等你一起来");
    }

  



  public void AppearPanelWithName(string panelName,bool isAnimat) {
        // Loads the prefab by name from Perfabs/UIPerfabs and parents it next to this object.
        GameObject appear = Instantiate((Resources.Load("Perfabs/UIPerfabs/" + panelName) as GameObject));
        appear.transform.parent = this.transform.parent;
        appear.transform.localPosition = Vector3.zero;
        if (isAnimat)
        {
            // Places the panel above the view to slide in from. When Screen.width is 1334, y = 750
            // + 750*1334/1334/2 = 1125.
            appear.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 750f + 750f * Screen.width / 1334f / 2f);
        } else
        {
            appear.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 0f, 0f);
        }
        appear.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f);
    }

    /// <summary>
    /// Finds the named child of MainCanvas, activates it, and moves it to the last sibling so it
    /// draws on top of the other panels. isAnimat is not read here.
    /// </summary>
    public void NewAppearPanel(string panelName, bool isAnimat)
    {
        GameObject.Find("MainCanvas").transform.FindChild(panelName).gameObject.SetActive(true);
        GameObject.Find("MainCanvas").transform.FindChild(panelName).SetAsLastSibling();
    }

    /// <summary>
    /// Activation is held back until the end of the current frame and then allowed, so the scene
    /// switches no earlier than the next frame.
    /// </summary>
    IEnumerator StartLoading(string scene) {
        AsyncOperation op = SceneManager.LoadSceneAsync(scene);
        op.allowSceneActivation = false;
        yield return new WaitForEndOfFrame();
        op.allowSceneActivation = true;
    }


    void OpenPanelCompletion() {
    }
}
