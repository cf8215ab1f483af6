/*
 * Runs a numbered tutorial on the index and shop panels by dimming their controls and then opening
 * one control at a time. Start reads PlayerPrefsMgr.GuidanceStep and, based on the name of the
 * GameObject this component sits on, calls a mask helper or shows an alert. Each alert built by
 * AppearGuidanceAlert runs a callback that writes the next step. Some callbacks write it only
 * after NetWorkUtils.DoneGuadiance and then NetWorkUtils.DoTask both reply with code 200. During a
 * Standalone game, Update watches the score and at 300 pauses time and opens a reward popup. Every
 * helper finds children by fixed names, so the panel hierarchy must contain each named child.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using App.Audio;
using System.Collections.Generic;
using LitJson;
using App.UIComponents.CommonUI;

/// <summary>
/// Start acts only when this object is named "IndexPanel" or "ShopPanel". Update runs on any
/// instance, so every enabled Guidance checks the score during a Standalone game.
/// </summary>
public class Guidance : MonoBehaviour
{
    /// <summary>
    /// Parameterless callback that AppearGuidanceAlert runs after the chosen button has hidden and
    /// destroyed the alert. Callers use it to write the next GuidanceStep and open the next stage.
    /// </summary>
    public delegate void ButtonTapHandle();
    private static System.Action firstAction;
    private static System.Action secondAction;
    /// <summary>
    /// Read only by SummonEnableAll. Values 1 to 5 pick textRece1Color through textRece5Color for
    /// the WormInfoPanel "Race" text, and any other value leaves that text's color as it was.
    /// </summary>
    public int raceType;//虫族英雄的种族类型

    /// <summary>
    /// Image.color multiplies the sprite, so this gray (80/255, about 0.31 per channel) darkens
    /// each masked control. Color.white restores the sprite's own colors when a control is opened
    /// again.
    /// </summary>
    public Color maskColor = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1);//遮罩颜色

    /// <summary>
    /// Text color for masked white labels such as the nickname, the grade and the worm name.
    /// SummonEnableAll puts textWhiteColor back on the shop labels.
    /// </summary>
    public Color textWhiteMaskColor = new Color(117f / 255f, 111f / 255f, 105f / 255f, 1);//文字白遮罩颜色

    public Color textWhiteColor = Color.white;//文字白颜色

    /// <summary>
    /// Same RGB as textWhiteMaskColor. The mask helpers apply it to the candy and crystal counts
    /// and to the skill names.
    /// </summary>
    public Color textYellowMaskColor = new Color(117f / 255f, 111f / 255f, 105f / 255f, 1);//文字黄遮罩颜色

    /// <summary>
    /// White at alpha 180/255, about 0.71. SummonEnableAll uses it to restore the counts and skill
    /// names that a mask helper set to textYellowMaskColor.
    /// </summary>
    public Color textYellowColor = new Color(255f / 255f, 255f / 255f, 255f / 255f, 180f / 255f);

    public Color textRedMaskColor = new Color(102.0f / 255f, 0f, 0f, 1);//文字红遮罩颜色

    public Color textRedColor = new Color(255.0f / 255f, 0f, 0f, 1);//文字红颜色

    /// <summary>
    /// Applied as the Outline effectColor on the index panel's Nickname and Grade texts while they
    /// are masked.
    /// </summary>
    public Color textOutlineYellowMaskColor = new Color(99f / 255f, 68f / 255f, 8f / 255f, 1);//文本黄遮罩外边

    public Color textOutlineYellowColor = new Color(216f / 255f, 159f / 255f, 18f / 255f, 1);//文本黄外边颜色

    /// <summary>
    /// The five textRece pairs line up with raceType values 1 to 5. A Color built from three
    /// arguments has alpha 1. SummonEnableAll applies the unmasked color of the matching pair.
    /// </summary>
    public Color textRece1MaskColor = new Color(102.0f / 255f, 78.0f / 255f, 19f / 255f, 1);//黄遮罩字体颜色

    public Color textRece1Color = new Color(254f / 255f, 194f / 255f, 48f / 255f);//黄字体颜色

    public Color textRece2MaskColor = new Color(24f / 255f, 68f / 255f, 96f / 255f, 1);//蓝遮罩字体颜色

    public Color textRece2Color = new Color(60f / 255f, 171f / 255f, 239f / 255f);//篮字体颜色

    public Color textRece3MaskColor = new Color(100f / 255f, 24f / 255f, 24f / 255f, 1);//红遮罩字体颜色

    public Color textRece3Color = new Color(249f / 255f, 61f / 255f, 61f / 255f);//红字体颜色

    public Color textRece4MaskColor = new Color(67f / 255f, 33f / 255f, 94f / 255f, 1);//紫遮罩字体颜色

    public Color textRece4Color = new Color(168f / 255f, 83f / 255f, 234f / 255f);//紫字体颜色

    public Color textRece5MaskColor = new Color(66f / 255f, 90f / 255f, 31f / 255f, 1);//绿遮罩字体颜色

    public Color textRece5Color = new Color(165f / 255f, 226f / 255f, 77f / 255f);//绿字体颜色

    private float interval = 0.3f;//时间间隔

    /// <summary>
    /// Set to true before the reward coroutine starts, so the 300-point check in Update fires once
    /// per component instance even though the score stays at or above 300 on later frames.
    /// </summary>
    private bool isOver = false;

    /// <summary>
    /// Resumes the tutorial from the stored step. Example: with GuidanceStep 7, the IndexPanel
    /// opens only Standalone, while the ShopPanel stays fully masked through
    /// GuidanceFirstEnterStandaloneReady. A step above 10 on IndexPanel matches no branch and
    /// leaves the panel as the scene built it.
    /// </summary>
    void Start()
    {
        // Index panel steps: 0 starts the welcome, 1 repeats the supply claim, 2 to 4 open only
        // Summon, 5 to 7 open only Standalone, 8 and 9 open Summon again, and 10 opens only
        // Attack.
        if (this.name.Equals("IndexPanel"))
        {
            // The tests run in order, so step 3 fails the checks for 0 and 1 and lands in the
            // "below 5" branch. A negative step lands there as well.
            if (PlayerPrefsMgr.GuidanceStep == 0 )
            {
                GuidanceStart();
            }else if (PlayerPrefsMgr.GuidanceStep == 1 ){
                // GuidanceGetReplenishment does not mask anything itself, so the index is dimmed
                // and its listed buttons are locked before the claim alert appears.
                IndexPanelDisenableAll();
                GuidanceGetReplenishment();
            }else if (PlayerPrefsMgr.GuidanceStep < 5 ){
                IndexPanelEnableSummon();
            }else if (PlayerPrefsMgr.GuidanceStep == 5){
                // Step 5 reaches the same result as steps 6 and 7, through the
                // GuidanceReadyEnterStandalone wrapper.
                GuidanceReadyEnterStandalone();
            }else if (PlayerPrefsMgr.GuidanceStep > 5 && PlayerPrefsMgr.GuidanceStep < 8){
                IndexPanelEnableStandalone();
            }else if (PlayerPrefsMgr.GuidanceStep == 8){
                IndexPanelEnableSummon();
            }else if (PlayerPrefsMgr.GuidanceStep == 9)
            {
                IndexPanelEnableSummon();
            }else if (PlayerPrefsMgr.GuidanceStep == 10) {
                // Step 10 opens only Attack, after the shop tutorial has finished.
                IndexAttackShow();
            }
        }
        else if (this.name.Equals("ShopPanel"))
        {
            // Shop panel steps: 2 or 3 is the first visit, 4 is the alert after buying a worm, 6
            // and 7 lock everything, 9 and 10 leave only Upgrade open, and past 10 all is open.
            if (PlayerPrefsMgr.GuidanceStep == 2 || PlayerPrefsMgr.GuidanceStep == 3 )
            {
                // Opens only Upgrade on the shop, then adds a SummonPanel prefab under MainCanvas.
                GuidanceFirstEnterSummon();
            }else if (PlayerPrefsMgr.GuidanceStep == 4 ){
                // Masking comes before the alert. The alert's callback later reopens Return and
                // swaps the finger hints.
                SummonDisenableAll();
                GuidanceBuyWormCompletion();
            }else if (PlayerPrefsMgr.GuidanceStep >= 6 && PlayerPrefsMgr.GuidanceStep < 8){
                // Steps 6 and 7 keep every listed shop control masked and locked.
                GuidanceFirstEnterStandaloneReady();
            }else if (PlayerPrefsMgr.GuidanceStep == 9 || PlayerPrefsMgr.GuidanceStep == 10) {
                // Steps 9 and 10 open only Upgrade. Steps 5 and 8 match no shop branch and leave
                // the panel as the scene built it.
                SummonEnableUpgrade();
            }else if (PlayerPrefsMgr.GuidanceStep > 10) {
                // Any step above 10 opens the shop controls through SummonEnableAll.
                SummonEnableAll();
            }
        }
    }

    void Update() {
        // The && chain stops early, so GameObject.Find runs only while a Standalone game is in
        // GameBegin and the reward has not fired yet. The score label is looked up again for the
        // read below. Its text must be a plain integer, because int.Parse throws a FormatException
        // on any other text.
        if (ConfigManager.gameStatus == GameStatus.GameBegin && ConfigManager.gameMode == GameMode.Standalone && !isOver && GameObject.Find("ScoreValueText") != null ) {
            string status = GameObject.Find("ScoreValueText").GetComponent<Text>().text;
            // Example: a score text of "299" does nothing, while "300" or "412" sets isOver and
            // starts StandaloneGuidance.
            if (int.Parse(status) >= 300 ) {
                isOver = true;
                StartCoroutine(StandaloneGuidance());
            }
        }

        interval += Time.deltaTime;
    }


    //第一次进入游戏
    public void GuidanceStart()
    {
        // Start calls this for step 0. The explicit write also resets a higher step when this
        // method is called directly.
        PlayerPrefsMgr.GuidanceStep = 0;
        IndexPanelDisenableAll();
        // awardType 0 hides both reward rows, and doneButtonType 1 shows Next. The step moves to 1
        // before the claim alert opens, so Start at step 1 shows that claim again.
        AppearGuidanceAlert("这位就是新的驭虫师吗? 欢迎来到虫族的世界, 更大更快更强是这里的生存法则!", 0, null, null, 1, new ButtonTapHandle(() =>
        {
            PlayerPrefsMgr.GuidanceStep = 1;
            GuidanceGetReplenishment();
        }));
    }

    //领取稻米和糖果引导一
    public void GuidanceGetReplenishment()
    {
              // awardType 1 with "5" shows the Candy row as "× 5", and doneButtonType 0 shows Get.
              // Tapping Get first reports "firstLogin" through DoneGuadiance. Only a 200 reply
              // leads on to DoTask for the matching mission.
              AppearGuidanceAlert("这是虫族议会为新手驭虫师准备的补给, 用它去召唤自己的第一个虫族英雄吧!", 1, "5", null, 0, new ButtonTapHandle(() =>
        {
            StartCoroutine(NetWorkUtils.DoneGuadiance("firstLogin", new NetWorkUtils.NetworkCompletion((string response) =>
            {
                // The step advances only on code 200. Any other code shows the GetFail dialog
                // further down and leaves the step at 1.
                JsonData data = JsonMapper.ToObject(response);
                int code = (int)data["code"];
                if (code == 200)
                {
                    // The loading overlay stays up until a DoTask reply arrives; closing it is the
                    // first thing that reply does.
                    Utils.ShowLoading();
                    // Every mission whose param_name equals "signs_firstLogin" gets its own DoTask
                    // call, so a second match would run the success path a second time.
                    for (int i = 0; i < ConfigManager.missions.Length; i++)
                    {
                        if (ConfigManager.missions[i].param_name.Equals("signs_firstLogin"))
                        {
                            StartCoroutine(NetWorkUtils.DoTask(ConfigManager.missions[i].id, new NetWorkUtils.NetworkCompletion((string res) =>
                            {
                                Utils.CloseLoading();
                                JsonData dat = JsonMapper.ToObject(res);
                                if ((int)dat["code"] != 200)
                                {
                                    // Returning before any state change keeps the step at 1 and
                                    // leaves Summon masked.
                                    Utils.ShowDialogCommon(Localization.Instance.GetFail, GameObject.Find("MainCanvas"));
                                    return;
                                }
                                // The finger hint on the shop entry appears only after the player
                                // closes the success dialog.
                                Utils.ShowDialogCommon(Localization.Instance.GetSucess, GameObject.Find("MainCanvas"),
                                    () =>
                                    {
                                        GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().ShowShopFinger();
                                    });
                                // Step 2 is stored only after a successful task reply; a failed
                                // claim shows the failure and leaves the step at 1.
                                PlayerPrefsMgr.GuidanceStep = 2;
                                // Reopens Summon on the index, tinting it white and enabling its
                                // Button, which matches what Start does for step 2 through
                                // IndexPanelEnableSummon.
                                transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Summon").GetComponent<Image>().color = Color.white;
                                transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Summon").GetComponent<Button>().enabled = true;

                                // The user record is fetched again so ConfigManager.user reflects
                                // the server after the task. SetUserData then redraws the index
                                // panel's user data if that panel is still found.
                                ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;

                                if (GameObject.Find("IndexPanel") != null)
                                {
                                    GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
                                }
                            })));
                        }
                    }
                    
                }
                else {
                    // A failed report leaves the step at 1, and the alert has already been
                    // destroyed. Start at step 1 would show the claim again.
                    Utils.ShowDialogCommon(Localization.Instance.GetFail, GameObject.Find("MainCanvas"));
                }
            })));
        })
       );
    }

    //标准引导三
    public IEnumerator StandaloneGuidance()
    {
        // WaitForSeconds counts scaled time, so the one-second wait must finish before timeScale
        // is set to 0. In the reverse order the coroutine would never resume.
        yield return new WaitForSeconds(1);
        // Freezing scaled time pauses the game behind the popup. The success path below sets it
        // back to 1 before loading the next scene.
        Time.timeScale = 0;
        // The popup goes under the object named "Canvas" rather than this transform, at scale 1
        // with a centered anchor. Its Candy count is written as "5" with no "×" prefix.
        GameObject alert = Instantiate(Resources.Load("Perfabs/UIPerfabs/GuidanceStandalone"))as GameObject;
        alert.name = "GuidanceStandalone";
        //设置父类
        alert.transform.SetParent(GameObject.Find("Canvas").transform);
        //设置缩放级
        alert.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        //设置位置
        alert.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        alert.transform.FindChild("Content").GetComponent<Text>().text = "恭喜，你已经通过第一步试炼！ 这是给你的一份奖励, 用它去提升你的虫族英雄吧!";
        alert.transform.FindChild("Candy").Find("CandyNum").GetComponent<Text>().text = "5";
        // Confirm reports "firstFight", then runs DoTask for each mission named
        // "signs_firstFight". This is the same two-call chain as the index claim.
        alert.transform.Find("Confirm").GetComponent<Button>().onClick.AddListener(delegate()
        {
            StartCoroutine(NetWorkUtils.DoneGuadiance("firstFight", new NetWorkUtils.NetworkCompletion((string response) =>
            {
                JsonData data = JsonMapper.ToObject(response);
                int code = (int)data["code"];
                if (code == 200)
                {
                    for (int i = 0; i < ConfigManager.missions.Length; i++)
                    {
                        if (ConfigManager.missions[i].param_name.Equals("signs_firstFight"))
                        {
                            StartCoroutine(NetWorkUtils.DoTask(ConfigManager.missions[i].id, new NetWorkUtils.NetworkCompletion((string res) =>
                            {
                                // The click sound plays when the task reply arrives, not at the
                                // moment of the tap.
                                CommonAudioMgr.Instance.PlayButton();
                                JsonData dat = JsonMapper.ToObject(res);
                                int cod = (int)dat["code"];
                                if (cod == 200)
                                {
                                    // Time scale is restored before SceneLoading so the next scene
                                    // does not start paused. Step 9 makes the index open Summon
                                    // and the shop open Upgrade.
                                    Time.timeScale = 1;
                                    PlayerPrefsMgr.GuidanceStep = 9;
                                    ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
                                    CommonUIMgr.Instance.SceneLoading("ready");
                                }
                                else
                                {
                                    // A failed task still leads to the "ready" scene after the
                                    // dialog, but step 9 is not written.
                                    Utils.ShowDialogCommon(Localization.Instance.GetFail, this.transform.parent.gameObject, () =>
                                    {
                                        CommonAudioMgr.Instance.PlayButton();
                                        CommonUIMgr.Instance.SceneLoading("ready");
                                    });
                                }
                            })));
                        }
                    }

                }
                else
                {
                    // The dialog is parented to this object's parent. Closing it goes to "ready"
                    // without changing the step.
                    Utils.ShowDialogCommon(Localization.Instance.GetFail, this.transform.parent.gameObject,()=> {
                        CommonUIMgr.Instance.SceneLoading("ready");
                    });
                }
            })));
                
        });
    }

    //第一次进入商店引导二
    public void GuidanceFirstEnterSummon()
    {
        // SummonEnableUpgrade masks this shop and reopens Upgrade before the SummonPanel prefab is
        // added on top.
        SummonEnableUpgrade();
        GameObject SummonPanel = (GameObject)Instantiate(Resources.Load("Perfabs/UIPerfabs/SummonPanel"));
        // Setting transform.parent keeps the world position. Resetting localScale to one and
        // localPosition to zero then places the prefab at MainCanvas's origin at scale 1.
        SummonPanel.transform.parent = GameObject.Find("MainCanvas").transform;
        SummonPanel.transform.localScale = Vector3.one;
        SummonPanel.transform.localPosition = Vector3.zero;
    }

    //第一次购买虫族引导三
    public void GuidanceBuyWormCompletion()
    {
        // awardType 0 shows no reward, and doneButtonType 2 shows Done. The callback reopens
        // Return, masks Upgrade again, and swaps the ShopPanel hints from CloseTowFinger to
        // ShowScaleFinger, leaving Return as the lit control.
        AppearGuidanceAlert("您已经拥有了自己的虫族英雄, 快去训练馆试试身手吧!稍后再进行技能训练哦。目标，达到300分。", 0, null, null, 2, new ButtonTapHandle(() =>
            {
            transform.FindChild("Return").GetComponent<Image>().color = Color.white;
            transform.FindChild("Return").GetComponent<Button>().enabled = true;
            // GetComponent<Guidance>() reads maskColor from the first Guidance on this same
            // object.
            transform.FindChild("UpgradePanel").FindChild("Upgrade").GetComponent<Image>().color = GetComponent<Guidance>().maskColor;
            transform.FindChild("UpgradePanel").FindChild("Upgrade").GetComponent<Button>().enabled = false;
            //添加手指
            GameObject.Find("ShopPanel").GetComponent<ShopPanel>().CloseTowFinger();
            GameObject.Find("ShopPanel").GetComponent<ShopPanel>().ShowScaleFinger();
            }));
    }

    //去训练馆第二次引导四
    public void GuidanceReadyEnterStandalone()
    {
        // Step 5 on the index uses this; it simply delegates to IndexPanelEnableStandalone.
        IndexPanelEnableStandalone();
    }

    //第一次进入商店引导五
    public void GuidanceFirstEnterStandaloneReady()
    {
        // Steps 6 and 7 on the shop use this to keep every listed control masked.
        SummonDisenableAll();
    }

    //从训练馆返回去首页领取稻米引导六
    public void GuidanceReadyEnterSummonToFeed()
    {
        // Masks the index and then opens the reward claim for the training result.
        IndexPanelDisenableAll();
        GuidanceGetStandaloneReplenishment();
    }

    //领取稻米和糖果引导七
    public void GuidanceGetStandaloneReplenishment()
    {
        // Works like the first claim, but it reports "firstFight" and completes
        // "signs_firstFight". Dialogs here are parented to this object, and every exit ends in the
        // "Loading" scene.
        AppearGuidanceAlert("刚才在训练馆里的表现不错, 这是给你的一份奖励, 用它去提升你的虫族英雄吧!", 1, "5", null, 0, new ButtonTapHandle(() =>
        {
            StartCoroutine(NetWorkUtils.DoneGuadiance("firstFight", new NetWorkUtils.NetworkCompletion((string response) =>
            {
                JsonData data = JsonMapper.ToObject(response);
                int code = (int)data["code"];
                if (code == 200)
                {
                    for (int i = 0; i < ConfigManager.missions.Length; i++)
                    {
                        if (ConfigManager.missions[i].param_name.Equals("signs_firstFight"))
                        {
                            StartCoroutine(NetWorkUtils.DoTask(ConfigManager.missions[i].id, new NetWorkUtils.NetworkCompletion((string res) =>
                            {
                                CommonAudioMgr.Instance.PlayButton();
                                JsonData dat = JsonMapper.ToObject(res);
                                int cod = (int)dat["code"];
                                if (cod == 200)
                                {
                                    Utils.ShowDialogCommon(Localization.Instance.GetSucess, this.gameObject, ()=>
                                        {
                                            CommonAudioMgr.Instance.PlayButton();
                                            CommonUIMgr.Instance.SceneLoading("Loading");
                                        });
                                    // The step is written right after the success dialog appears,
                                    // before it is closed. GuidanceStep is therefore 9 even if the
                                    // player never taps the dialog.
                                    PlayerPrefsMgr.GuidanceStep = 9;
                                    ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
                                }
                                else
                                {
                                    // A failed task shows the failure dialog and loads "Loading"
                                    // without changing the step.
                                    Utils.ShowDialogCommon(Localization.Instance.GetFail, this.gameObject,()=>{
                                        CommonAudioMgr.Instance.PlayButton();
                                        CommonUIMgr.Instance.SceneLoading("Loading");
                                    });
                                }
                            })));
                        }
                    }
                }
                else
                {
                    // A failed report takes the same route to "Loading" and leaves the step
                    // unchanged.
                    Utils.ShowDialogCommon(Localization.Instance.GetFail, this.gameObject,()=>{
                        CommonUIMgr.Instance.SceneLoading("Loading");
                    });
                }
            })));
        }));
    }

    //第一次领取稻米完成引导八
    public void GuidanceFirstFeedCompletion()
    {
        // Masks the shop before the level alert, and doneButtonType 1 shows Next.
        SummonDisenableAll();
        // The "\n" sequences split the message across three lines of the Content text.
        AppearGuidanceAlert("虫族英雄等级越高,\n可以在进入对战时拥有更大的初始长度,\n立即复活时也能继承死亡前更多的HP", 0, null, null, 1, new ButtonTapHandle(() =>
            {
                // Step 10 is written and Upgrade is reopened before GuidanceEnd adds its alert.
                // ShopPanel.isGuidance is cleared last, after the new alert exists.
                PlayerPrefsMgr.GuidanceStep = 10;
                transform.FindChild("UpgradePanel").FindChild("Upgrade").GetComponent<Image>().color = Color.white;
                transform.FindChild("UpgradePanel").FindChild("Upgrade").GetComponent<Button>().enabled = true;
                // The old alert was only deactivated and queued for Destroy, which Unity carries
                // out at the end of the frame. By the time the new alert's Done is tapped, the old
                // one is gone, so the name lookup in the listener reaches the new alert.
                GuidanceEnd();
                transform.GetComponent<ShopPanel>().isGuidance = false;
            }));
    }

    //引导结束
    public void GuidanceEnd()
    {
        // Done opens every shop control through SummonEnableAll, then loads "ready".
        AppearGuidanceAlert("驭虫师, 接下来去乱斗场中试一试强大的技能吧，同时还能和其他真人玩家一较高下！", 0, null, null, 2, new ButtonTapHandle(() =>
            {
                SummonEnableAll();
                CommonUIMgr.Instance.SceneLoading("ready");
            }));
    }

    //弹出框引导提示
    public void AppearGuidanceAlert(string content, int awardType, string candyNum, string crystalNum, int doneButtonType, ButtonTapHandle callback)
    {
        // The alert is named "GuidanceAlert" and placed under this transform because each button
        // listener finds it again by that name in order to hide and destroy it.
        GameObject alert = Instantiate(Resources.Load("Perfabs/UIPerfabs/GuidanceAlert")) as GameObject;
        alert.name = "GuidanceAlert";
        //设置父类
        alert.transform.SetParent(this.transform);
        //设置缩放级
        alert.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        //设置位置
        alert.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        alert.transform.FindChild("Content").GetComponent<Text>().text = content;
        // awardType picks the reward rows: 0 hides both and anchors the content text to the lower
        // center, 1 shows Candy, 2 shows Crystal, and 3 shows both. A null count prints "× 0", and
        // candyNum "5" prints "× 5". Values outside 0 to 3 leave the prefab rows as they are.
        switch (awardType)
        {
            case 0:
                alert.transform.FindChild("Candy").gameObject.SetActive(false);
                alert.transform.FindChild("Crystal").gameObject.SetActive(false);
                alert.transform.Find("Content").GetComponent<Text>().alignment = TextAnchor.LowerCenter;
                break;
            case 1:
                alert.transform.FindChild("Candy").gameObject.SetActive(true);
                alert.transform.FindChild("Crystal").gameObject.SetActive(false);
                if (candyNum != null)
                {
                    alert.transform.FindChild("Candy").FindChild("CandyNum").GetComponent<Text>().text = "× " + candyNum;
                }else{
                    alert.transform.FindChild("Candy").FindChild("CandyNum").GetComponent<Text>().text = "× 0";
                }

                break;
            case 2:
                alert.transform.FindChild("Candy").gameObject.SetActive(false);
                alert.transform.FindChild("Crystal").gameObject.SetActive(true);
                if (crystalNum != null)
                {
                    alert.transform.FindChild("Crystal").FindChild("CrystalNum").GetComponent<Text>().text = "× " + crystalNum;
                }else{
                    alert.transform.FindChild("Crystal").FindChild("CrystalNum").GetComponent<Text>().text = "× 0";
                }
                break;
            case 3:
                alert.transform.FindChild("Candy").gameObject.SetActive(true);
                alert.transform.FindChild("Crystal").gameObject.SetActive(true);
                // With both rows visible, Candy moves to x -163 and Crystal to x 89, and each row
                // keeps its own y.
                alert.transform.FindChild("Candy").GetComponent<RectTransform>().anchoredPosition = new Vector2(-163, alert.transform.FindChild("Candy").GetComponent<RectTransform>().anchoredPosition.y);
                alert.transform.FindChild("Crystal").GetComponent<RectTransform>().anchoredPosition = new Vector2(89, alert.transform.FindChild("Crystal").GetComponent<RectTransform>().anchoredPosition.y);
                if (candyNum != null)
                {
                    alert.transform.FindChild("Candy").FindChild("CandyNum").GetComponent<Text>().text = "× " + candyNum;
                }else{
                    alert.transform.FindChild("Candy").FindChild("CandyNum").GetComponent<Text>().text = "× 0";
                }
                if (crystalNum != null)
                {
                    alert.transform.FindChild("Crystal").FindChild("CrystalNum").GetComponent<Text>().text = "× " + crystalNum;
                }else{
                    alert.transform.FindChild("Crystal").FindChild("CrystalNum").GetComponent<Text>().text = "× 0";
                }
                break;
        }
        // doneButtonType 0 shows Get, 1 shows Next and 2 shows Done, hiding the other two; only
        // the shown button gets a listener. Any other value adds no listener, so the callback
        // never runs.
        switch (doneButtonType)
        {
            case 0:
                alert.transform.FindChild("Get").gameObject.SetActive(true);
                alert.transform.FindChild("Next").gameObject.SetActive(false);
                alert.transform.FindChild("Done").gameObject.SetActive(false);
                alert.transform.FindChild("Get").GetComponent<Button>().onClick.AddListener(delegate()
                {
                    CommonAudioMgr.Instance.PlayButton();
                    // SetActive(false) hides the alert at once, because Destroy waits for the end
                    // of the frame and the callback may build the next alert in the same frame.
                    transform.FindChild("GuidanceAlert").gameObject.SetActive(false);
                    Destroy(transform.FindChild("GuidanceAlert").gameObject);
                    // The callback runs last, after the alert is removed. Callers must pass a
                    // non-null handler, since a null one throws here.
                    callback();
                });
                break;
            case 1:
                alert.transform.FindChild("Get").gameObject.SetActive(false);
                alert.transform.FindChild("Next").gameObject.SetActive(true);
                alert.transform.FindChild("Done").gameObject.SetActive(false);
                alert.transform.FindChild("Next").GetComponent<Button>().onClick.AddListener(delegate()
                {
                    CommonAudioMgr.Instance.PlayButton();
                    transform.FindChild("GuidanceAlert").gameObject.SetActive(false);
                    Destroy(transform.FindChild("GuidanceAlert").gameObject);
                    callback();
                });
                break;
            case 2:
                alert.transform.FindChild("Get").gameObject.SetActive(false);
                alert.transform.FindChild("Next").gameObject.SetActive(false);
                alert.transform.FindChild("Done").gameObject.SetActive(true);
                alert.transform.FindChild("Done").GetComponent<Button>().onClick.AddListener(delegate()
                {
                    CommonAudioMgr.Instance.PlayButton();
                    transform.FindChild("GuidanceAlert").gameObject.SetActive(false);
                    Destroy(transform.FindChild("GuidanceAlert").gameObject);
                    callback();
                });
                break;
        }
    }

    //主页面遮罩
    public void IndexPanelDisenableAll()
    {
        //分层遮罩
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("fogPoint").Find("fog1").GetComponent<Image>().color = maskColor;
        // Dims every listed index control: Images get maskColor, texts get the mask text and
        // outline colors, and the block further down turns off Button components. The tint alone
        // does not stop taps; turning off Button.enabled does.
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("fogPoint").Find("fog2").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("fogPoint").Find("fog3").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("fogPoint").Find("fog4").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("UIWorm").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("burrow").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("burrow").Find("worm").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("burrow").Find("worm").Find("eye").GetComponent<Image>().color = maskColor;

        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("Summon").Find("Image (4)").GetComponent<Image>().color = maskColor;
        // GetChild(0) expects the first child of each Summon image to carry an Image component.
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("Summon").Find("Image (4)").GetChild(0).GetComponent<Image>().color = maskColor;

        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("Summon").Find("Image (1)").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("Summon").Find("Image (1)").GetChild(0).GetComponent<Image>().color = maskColor;

        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("Summon").Find("Image (2)").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("Summon").Find("Image (2)").GetChild(0).GetComponent<Image>().color = maskColor;

        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("Summon").Find("Image (3)").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").Find("Summon").Find("Image (3)").GetChild(0).GetComponent<Image>().color = maskColor;

        transform.FindChild("BackgroundLayer").FindChild("Background_1").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Worm1").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Worm2").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Summon").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Standalone").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("backpage_btn").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Choujiang").GetComponent<Image>().color = maskColor;
        // Choujiang's Button is turned off here, next to its tint, rather than in the block below.
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Choujiang").GetComponent<Button>().enabled = false;

        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Shop").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Mail").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Mail").FindChild("Normal").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Mail").FindChild("New").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Rank").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Attack").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("About").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Back").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("xiashuidao").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("About").FindChild("task_tip").GetComponent<Image>().color = maskColor;

        transform.FindChild("BackgroundLayer").FindChild("Background_2").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_2").FindChild("Worm3").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_2").FindChild("Challenge").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_2").FindChild("Online").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_2").FindChild("Moba").GetComponent<Image>().color = maskColor;
        
        transform.FindChild("BackgroundLayer").FindChild("Background_3").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_3").FindChild("mountain").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_3").FindChild("cloud1").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_3").FindChild("cloud2").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_3").FindChild("cloud3").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_3").FindChild("cloud4").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_3").FindChild("cloud5").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_3").FindChild("cloud6").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_3").FindChild("cloud7").GetComponent<Image>().color = maskColor;

        transform.FindChild("BackgroundLayer").FindChild("Background_4").GetComponent<Image>().color = maskColor;
        transform.FindChild("BackgroundLayer").FindChild("Background_4").FindChild("Worm4").GetComponent<Image>().color = maskColor;

        transform.FindChild("User").GetComponent<Image>().color = maskColor;
        transform.FindChild("User").FindChild("Avatar").GetComponent<Image>().color = maskColor;
        transform.FindChild("User").FindChild("Avatar").Find("Image").GetComponent<Image>().color = maskColor;
        // Labels are darkened through their Text color and Outline effectColor rather than through
        // an Image tint.
        transform.FindChild("User").FindChild("Nickname").GetComponent<Text>().color = textWhiteMaskColor;
        transform.FindChild("User").FindChild("invite_tips").GetComponent<Image>().color = maskColor;


        transform.FindChild("User").FindChild("Nickname").GetComponent<Outline>().effectColor = textOutlineYellowMaskColor;
        transform.FindChild("User").FindChild("Grade").GetComponent<Text>().color = textWhiteMaskColor;
        transform.FindChild("User").FindChild("Grade").GetComponent<Outline>().effectColor = textOutlineYellowMaskColor;

        transform.FindChild("SystemConfig").GetComponent<Image>().color = maskColor;
        transform.FindChild("notice").GetComponent<Image>().color = maskColor;
        transform.FindChild("notice").Find("notice_tips").GetComponent<Image>().color = maskColor;
        transform.FindChild("signin").GetComponent<Image>().color = maskColor;
        transform.FindChild("feedback").GetComponent<Image>().color = maskColor;

        transform.FindChild("Candy").GetComponent<Image>().color = maskColor;
        transform.FindChild("Candy").FindChild("Image").GetComponent<Image>().color = maskColor;
        // The counts use textYellowMaskColor, which has the same RGB as textWhiteMaskColor.
        transform.FindChild("Candy").FindChild("CandyNum").GetComponent<Text>().color = textYellowMaskColor;
        transform.FindChild("Candy").FindChild("DayCandyLimit").GetComponent<Image>().color = maskColor;
        transform.FindChild("Candy").FindChild("DayCandyLimit").Find("Text").GetComponent<Text>().color = textWhiteMaskColor;

        transform.FindChild("Crystal").GetComponent<Image>().color = maskColor;
        transform.FindChild("Crystal").FindChild("Image").GetComponent<Image>().color = maskColor;
        transform.FindChild("Crystal").FindChild("CrystalNum").GetComponent<Text>().color = textYellowMaskColor;
      

        //遮罩禁用
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Summon").GetComponent<Button>().enabled = false;
        // Each Enable helper reopens a control by setting its Image color to white and its
        // Button.enabled to true. These flags are the part that actually blocks input.
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Standalone").GetComponent<Button>().enabled = false;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Shop").GetComponent<Button>().enabled = false;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Mail").GetComponent<Button>().enabled = false;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Rank").GetComponent<Button>().enabled = false;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Attack").GetComponent<Button>().enabled = false;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("About").GetComponent<Button>().enabled = false;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Back").GetComponent<Button>().enabled = false;
        transform.FindChild("User").GetComponent<Button>().enabled = false;
        transform.FindChild("Crystal").GetComponent<Button>().enabled = false;
        transform.FindChild("SystemConfig").GetComponent<Button>().enabled = false;
        transform.FindChild("notice").GetComponent<Button>().enabled = false;
        transform.FindChild("signin").GetComponent<Button>().enabled = false;
        transform.FindChild("feedback").GetComponent<Button>().enabled = false;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("backpage_btn").GetComponent<Button>().enabled = false;
    }

    //每日乱斗引导遮罩
    public void IndexPanelEnableStandalone()
    {
        // Every Enable helper masks everything first, so the result does not depend on what
        // earlier steps left open. The named control is lit again, and the other listed controls
        // stay dimmed.
        IndexPanelDisenableAll();
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Standalone").GetComponent<Image>().color = Color.white;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Standalone").GetComponent<Button>().enabled = true;
    }

    //虫族铺引导遮罩
    public void IndexPanelEnableSummon()
    {
        IndexPanelDisenableAll();
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Summon").GetComponent<Image>().color = Color.white;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Summon").GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// Step 10 on the index uses this to reopen Attack alone.
    /// </summary>
    public void IndexAttackShow() {
        IndexPanelDisenableAll();
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Attack").GetComponent<Image>().color = Color.white;
        transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Attack").GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// Same pattern as the other Enable helpers, applied to Online on Background_2.
    /// </summary>
    public void IndexOnlineShow() {
        IndexPanelDisenableAll();
        transform.FindChild("BackgroundLayer").FindChild("Background_2").FindChild("Online").GetComponent<Image>().color = Color.white;
        transform.FindChild("BackgroundLayer").FindChild("Background_2").FindChild("Online").GetComponent<Button>().enabled = true;
    }

    //虫族铺遮罩
    public void SummonDisenableAll()
    {
        //禁用遮罩
        transform.FindChild("Return").GetComponent<Image>().color = maskColor;
        
        // Shop counterpart of IndexPanelDisenableAll. It tints the currency rows, property bars,
        // skills, worm info, upgrade costs and the ChangeClothes children. It then turns off the
        // ChangeClothes, BuySuiPian, Return, Crystal and Upgrade buttons.
        transform.FindChild("Crystal").GetComponent<Image>().color = maskColor;
        transform.FindChild("Crystal").FindChild("Image").GetComponent<Image>().color = maskColor;
        transform.FindChild("Crystal").FindChild("CrystalNum").GetComponent<Text>().color = textYellowMaskColor;

        transform.FindChild("Candy").GetComponent<Image>().color = maskColor;
        transform.FindChild("Candy").FindChild("Image").GetComponent<Image>().color = maskColor;
        transform.FindChild("Candy").FindChild("CandyNum").GetComponent<Text>().color = textYellowMaskColor;

        transform.FindChild("PropertyPanel").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Speed").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Speed").FindChild("LoadProgress").FindChild("Progress_Left").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Speed").FindChild("LoadProgress").FindChild("Progress_Center").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Speed").FindChild("LoadProgress").FindChild("Progress_Right").GetComponent<Image>().color = maskColor;

        transform.FindChild("PropertyPanel").FindChild("Suction").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Suction").FindChild("LoadProgress").FindChild("Progress_Left").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Suction").FindChild("LoadProgress").FindChild("Progress_Center").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Suction").FindChild("LoadProgress").FindChild("Progress_Right").GetComponent<Image>().color = maskColor;


        transform.FindChild("PropertyPanel").FindChild("Height").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Height").FindChild("LoadProgress").FindChild("Progress_Left").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Height").FindChild("LoadProgress").FindChild("Progress_Center").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Height").FindChild("LoadProgress").FindChild("Progress_Right").GetComponent<Image>().color = maskColor;

        transform.FindChild("PropertyPanel").FindChild("Width").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Width").FindChild("LoadProgress").FindChild("Progress_Left").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Width").FindChild("LoadProgress").FindChild("Progress_Center").GetComponent<Image>().color = maskColor;
        transform.FindChild("PropertyPanel").FindChild("Width").FindChild("LoadProgress").FindChild("Progress_Right").GetComponent<Image>().color = maskColor;


        transform.FindChild("SkillPanel").GetComponent<Image>().color = maskColor;
        transform.FindChild("SkillPanel").FindChild("Skill1").GetComponent<Image>().color = maskColor; 
        transform.FindChild("SkillPanel").FindChild("Skill1").FindChild("Name").GetComponent<Text>().color = textYellowMaskColor;

        transform.FindChild("SkillPanel").FindChild("Skill2").GetComponent<Image>().color = maskColor; 
        transform.FindChild("SkillPanel").FindChild("Skill2").FindChild("Name").GetComponent<Text>().color = textYellowMaskColor;

        transform.FindChild("WormInfoPanel").GetComponent<Image>().color = maskColor;
        transform.FindChild("WormInfoPanel").FindChild("Name").GetComponent<Text>().color = textWhiteMaskColor;
        transform.FindChild("WormInfoPanel").FindChild("RaceIcon").GetComponent<Image>().color = maskColor;

        transform.FindChild("UpgradePanel").GetComponent<Image>().color = maskColor;

        transform.FindChild("UpgradePanel").FindChild("Upgrade").GetComponent<Image>().color = maskColor;

        transform.FindChild("UpgradePanel").FindChild("Candy").GetComponent<Image>().color = maskColor;

        transform.FindChild("UpgradePanel").FindChild("Candy").FindChild("Number").GetComponent<Text>().color = textWhiteMaskColor;

        transform.FindChild("UpgradePanel").FindChild("Crystal").GetComponent<Image>().color = maskColor;

        transform.FindChild("UpgradePanel").FindChild("Crystal").FindChild("Number").GetComponent<Text>().color = textWhiteMaskColor;

        transform.FindChild("WormInfoPanel").FindChild("StarIcon").GetComponent<Image>().color = maskColor;

        transform.FindChild("ChangeClothes").GetChild(0).GetComponent<Image>().color = maskColor;
        transform.FindChild("ChangeClothes").GetChild(1).GetComponent<Image>().color = maskColor;

        // The suipian text is set to Color.gray rather than to one of the mask fields.
        transform.FindChild("UpgradePanel").FindChild("worm_suipian").FindChild("suipian").GetComponent<Text>().color = Color.gray;
        transform.FindChild("UpgradePanel").FindChild("worm_suipian").FindChild("Image (1)").GetComponent<Image>().color = maskColor;

        transform.FindChild("UpgradePanel").FindChild("BuySuiPian").GetComponent<Image>().color = maskColor;

        //禁用遮罩
        transform.FindChild("ChangeClothes").GetComponent<Button>().enabled = false;
        transform.FindChild("UpgradePanel").FindChild("BuySuiPian").GetComponent<Button>().enabled = false;


        transform.FindChild("Return").GetComponent<Button>().enabled = false;
         transform.FindChild("Crystal").GetComponent<Button>().enabled = false;

         transform.FindChild("UpgradePanel").FindChild("Upgrade").GetComponent<Button>().enabled = false;
    }

    //升级引导提示遮罩
    public void SummonEnableUpgrade()
    {
        // Masks the whole shop, then reopens Upgrade. It is used on the first shop visit and for
        // steps 9 and 10.
        SummonDisenableAll();
        //可操作模块
        transform.FindChild("UpgradePanel").FindChild("Upgrade").GetComponent<Image>().color = Color.white;
        transform.FindChild("UpgradePanel").FindChild("Upgrade").GetComponent<Button>().enabled = true;
    }

    //返回按钮提示遮罩
    public void SummonEnableReturn()
    {
        // Masks the shop and reopens Return alone.
        SummonDisenableAll();
        transform.FindChild("Return").GetComponent<Button>().enabled = true;
        transform.FindChild("Return").GetComponent<Image>().color = Color.white;
    }

    //虫族铺开放所有
    public void SummonEnableAll()
    {
        //禁用遮罩
        transform.FindChild("Return").GetComponent<Image>().color = Color.white;

        // Sets the listed shop Images to white and the texts to textYellowColor or textWhiteColor,
        // then turns on Return, Crystal and Upgrade. It runs when the tutorial ends and for steps
        // above 10.
        transform.FindChild("Crystal").GetComponent<Image>().color = Color.white;
        transform.FindChild("Crystal").FindChild("Image").GetComponent<Image>().color = Color.white;
        transform.FindChild("Crystal").FindChild("CrystalNum").GetComponent<Text>().color = textYellowColor;

        transform.FindChild("Candy").GetComponent<Image>().color = Color.white;
        transform.FindChild("Candy").FindChild("Image").GetComponent<Image>().color = Color.white;
        transform.FindChild("Candy").FindChild("CandyNum").GetComponent<Text>().color = textYellowColor;

        transform.FindChild("PropertyPanel").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Speed").GetComponent<Image>().color = Color.white;

        transform.FindChild("ChangeClothes").GetChild(0).GetComponent<Image>().color = Color.white;
        transform.FindChild("ChangeClothes").GetChild(1).GetComponent<Image>().color = Color.white;

        transform.FindChild("PropertyPanel").FindChild("Speed").FindChild("LoadProgress").FindChild("Progress_Left").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Speed").FindChild("LoadProgress").FindChild("Progress_Center").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Speed").FindChild("LoadProgress").FindChild("Progress_Right").GetComponent<Image>().color = Color.white;

        transform.FindChild("PropertyPanel").FindChild("Suction").GetComponent<Image>().color = Color.white;

        transform.FindChild("PropertyPanel").FindChild("Suction").FindChild("LoadProgress").FindChild("Progress_Left").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Suction").FindChild("LoadProgress").FindChild("Progress_Center").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Suction").FindChild("LoadProgress").FindChild("Progress_Right").GetComponent<Image>().color = Color.white;


        transform.FindChild("PropertyPanel").FindChild("Height").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Height").FindChild("LoadProgress").FindChild("Progress_Left").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Height").FindChild("LoadProgress").FindChild("Progress_Center").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Height").FindChild("LoadProgress").FindChild("Progress_Right").GetComponent<Image>().color = Color.white;

        transform.FindChild("PropertyPanel").FindChild("Width").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Width").FindChild("LoadProgress").FindChild("Progress_Left").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Width").FindChild("LoadProgress").FindChild("Progress_Center").GetComponent<Image>().color = Color.white;
        transform.FindChild("PropertyPanel").FindChild("Width").FindChild("LoadProgress").FindChild("Progress_Right").GetComponent<Image>().color = Color.white;


        transform.FindChild("SkillPanel").GetComponent<Image>().color = Color.white;
        transform.FindChild("SkillPanel").FindChild("Skill1").GetComponent<Image>().color = Color.white;
        transform.FindChild("SkillPanel").FindChild("Skill1").FindChild("Name").GetComponent<Text>().color = textYellowColor;

        transform.FindChild("SkillPanel").FindChild("Skill2").GetComponent<Image>().color = Color.white;
        transform.FindChild("SkillPanel").FindChild("Skill2").FindChild("Name").GetComponent<Text>().color = textYellowColor;

        transform.FindChild("WormInfoPanel").GetComponent<Image>().color = Color.white;
        transform.FindChild("WormInfoPanel").FindChild("Name").GetComponent<Text>().color = textWhiteColor;
        // Example: raceType 3 gives the Race text textRece3Color (249, 61, 61 over 255), while
        // raceType 0 leaves its color unchanged.
        if (raceType == 1)
        {
            transform.FindChild("WormInfoPanel").FindChild("Race").GetComponent<Text>().color = textRece1Color;
        }
        else if (raceType == 2)
        {
            transform.FindChild("WormInfoPanel").FindChild("Race").GetComponent<Text>().color = textRece2Color;
        }
        else if (raceType == 3)
        {
            transform.FindChild("WormInfoPanel").FindChild("Race").GetComponent<Text>().color = textRece3Color;
        }
        else if (raceType == 4)
        {
            transform.FindChild("WormInfoPanel").FindChild("Race").GetComponent<Text>().color = textRece4Color;
        }
        else if (raceType == 5)
        {
            transform.FindChild("WormInfoPanel").FindChild("Race").GetComponent<Text>().color = textRece5Color;
        }
        transform.FindChild("WormInfoPanel").FindChild("RaceIcon").GetComponent<Image>().color = Color.white;

        transform.FindChild("UpgradePanel").GetComponent<Image>().color = Color.white;

        transform.FindChild("UpgradePanel").FindChild("Upgrade").GetComponent<Image>().color = Color.white;

        transform.FindChild("UpgradePanel").FindChild("Candy").GetComponent<Image>().color = Color.white;

        transform.FindChild("UpgradePanel").FindChild("Candy").FindChild("Number").GetComponent<Text>().color = textWhiteColor;

        transform.FindChild("UpgradePanel").FindChild("Crystal").GetComponent<Image>().color = Color.white;

        transform.FindChild("UpgradePanel").FindChild("Crystal").FindChild("Number").GetComponent<Text>().color = textWhiteColor;

        //禁用遮罩

        transform.FindChild("Return").GetComponent<Button>().enabled = true;
         // The buttons turned back on here are Return, Crystal and Upgrade.
         transform.FindChild("Crystal").GetComponent<Button>().enabled = true;

         transform.FindChild("UpgradePanel").FindChild("Upgrade").GetComponent<Button>().enabled = true;
    }
}
