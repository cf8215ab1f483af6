/*
 * Drives the home screen. On load it fetches the player's profile from the server, fills in name,
 * level, avatar and balances, and lights red-dot hints for tasks, mail and notices. It either
 * slides the layered backgrounds in with iTween or snaps them into place. Static flags carry state
 * between scene loads: animationShowLoading lets the slide play once, indexPanelTranformStatus
 * sets the snapped offsets, and CURRENTPAGE asks Start to open the shop or lottery straight away.
 * Each frame may start a small squash-and-stretch on one menu object, and a 20-second poll
 * refreshes mail, the server day and the config version.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;
using LitJson;
using YunvaIM;

public class NewIndexManager : MonoBehaviour {

    //是否在播放动画
    public static bool isiTweenPlaying = false;

    //排行榜
    private Button indexRankBtn;

    //用户名
    public Text indexName;

    //等级
    public Text indexLevel;

    //头像
    public Image indexAvatar;

    //皇冠按钮
    public Button btn_diamond;

    //玩家的皇冠
    public Text diamond_text;

    //玩家的糖果
    public Text sweet_text;

    //用户ID
    private int uid;

    //蘑菇
    public static MyWormStruct worm;

    //设备ID
    private string deviceId;

    //背景图片判断条件
    public static bool animationShowLoading = true;//true:进入首页时播放动画

    //判断第几屏
    public static int indexPanelTranformStatus = 1;

    //背景图片
    private GameObject bg1;
    private GameObject bg2;
    private GameObject bg3;
    private GameObject bg4;

    //红点提示
    public Image task_tip;
    public Image email_tip;
    public Image notice_tip;
    /// <summary>
    /// Allows only one jump at a time: EnableJump clears it and EnableJumpCompletion sets it again
    /// when the last keyframe ends.
    /// </summary>
    private bool canJump = true;
    /// <summary>
    /// Makes the pop-in scaling run once per instance, even though MoveBackgroundImageCompletion is
    /// reached both directly from Start and from the tween callback.
    /// </summary>
    private bool scaleUser = true;
    private float existTime;
    /// <summary>
    /// Holds the server notices whose sence is "announcement"; SetNoticeTip compares its count with
    /// the stored list.
    /// </summary>
    private List<notice> notices = new List<notice>();

    //判断转到哪一页
    public static int CURRENTPAGE = 0;

    void Awake() {
        Application.targetFrameRate = 60;

        // A non-negative guidance step means the tutorial is still running; the Guidance component
        // is added and Background_1's gesture handler is removed.
        if (PlayerPrefsMgr.GuidanceStep >= 0) {
            //引导流程
            this.gameObject.AddComponent<Guidance>();
            GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
        }

        // Umeng analytics sign-in and level reporting happen only in the production environment.
        if (ConfigManager.currentEnvriment.Equals("production")) {
            Umeng.GA.ProfileSignIn(PlayerPrefsMgr.Uid + string.Empty);
            Umeng.GA.SetUserLevel(ConfigManager.user.innerUser.user_level);
        }
        // Fetched in Awake, once per instance, so the notice list is filled a single time and is
        // not cleared.
        GetNoticeCount();

    }

    void OnDestroy() {
        Destroy(this.GetComponent<Guidance>());
        // Undoes the subscription made in Start, so the static purchase event stops calling into
        // this destroyed object.
        BuyCrystalPanel.DidPruchaseCrystalToReloadUI -= DidPruchaseCrystal;
    }

    void Start() {

        // These lookups must come before SetNormalEffect and the slide or snap below, all of which
        // read bg1 to bg4.
        bg1 = this.transform.FindChild("BackgroundLayer").FindChild("Background_1").gameObject;
        bg2 = this.transform.FindChild("BackgroundLayer").FindChild("Background_2").gameObject;
        bg3 = this.transform.FindChild("BackgroundLayer").FindChild("Background_3").gameObject;
        bg4 = this.transform.FindChild("BackgroundLayer").FindChild("Background_4").gameObject;

        //恢复游戏状态
        ConfigManager.gameStatus = GameStatus.GameOver;
        //设置normal特效
        SetNormalEffect();

        // After a purchase the event calls DidPruchaseCrystal, which rewrites both balance texts
        // from ConfigManager.user.
        BuyCrystalPanel.DidPruchaseCrystalToReloadUI += DidPruchaseCrystal;
        if (animationShowLoading) {
            //若是首页
            animationShowLoading = false;
            //移动背景图片
            MoveBackgroundImage(true);
        } else {
            //首页
            ShowIndexPanelWithoutLoading();
        }
        //初始化游戏信息
        InitGame();
        print("neturl:" + NetUrl.BASEURL);
        bool debug = false;
        if (ConfigManager.currentEnvriment.Equals("development"))
        {
            debug = true;             
        }
        // A return value of 0 is logged as success; anything else is logged as failure and startup
        // continues.
        int result = YunVaImSDK.instance.YunVa_Init(0, 0 /* 应用ID */, Application.persistentDataPath, debug, false);
        if (result == 0)
        {
            Debug.Log("初始化成功...");
        }
        else
        {
            Debug.Log("初始化失败...");
        }
        // Polls mail straight away and then every 20 seconds until this object is destroyed.
        InvokeRepeating("GetUnreadMailCount", 0f, 20f);
        // Called directly as well as by the bg3 tween's oncomplete, so the UI pops in without
        // waiting two seconds; scaleUser keeps the later callback from scaling it again.
        MoveBackgroundImageCompletion();
        if (CURRENTPAGE == 1)
        {
            CURRENTPAGE = 0;
			this.gameObject.GetComponent<ToolButtonAction>().ShopButtonAction();
        }
        else if (CURRENTPAGE == 2) {
            CURRENTPAGE = 0;
            this.gameObject.GetComponent<ToolButtonAction>().ChouiJiang();
        }

        // Guidance step 5 points at Standalone, steps 9 and 2 point at Summon, and step 10 points
        // at Attack.
        if (PlayerPrefsMgr.GuidanceStep == 5 )
        {
            ShowAloneFinger();
        }
        else if (PlayerPrefsMgr.GuidanceStep == 9 || PlayerPrefsMgr.GuidanceStep == 2)
        {
            ShowShopFinger();
        }
        else if (PlayerPrefsMgr.GuidanceStep == 10) {
            ShowAttachFinger();
        }
    }

    //初始化游戏
    public void InitGame() {
        // The callback assigns ConfigManager.user before calling CheckDoneTask and SetUserData,
        // because both read it.
        StartCoroutine(NetWorkUtils.GetUsers(res => {
            ConfigManager.user = JsonToObject.UserToObject(res).userr;
            CheckDoneTask();
            SetUserData();
            // The daily sign-in popup waits until guidance has finished.
            if (PlayerPrefsMgr.GuidanceStep < 0)
            {
                UpdateSingUI();
            }

        }, PlayerPrefsMgr.Uid));
        //加载蘑菇数据
        worm = ConfigManager.myWormList;
    }

    //每日签到弹框
    public void UpdateSingUI() {
        string day = ConfigManager.user.innerUser.signin_last_day;
        string today = PlayerPrefsMgr.Today;
        // PlayerPrefsMgr.Today holds the server day written by GetUnreadMailCount; if the last
        // sign-in day differs, the notice panel opens and SetAsLastSibling draws it above its
        // siblings.
        if (!day.Equals(today))
        {
            transform.GetComponent<ToolButtonAction>().NoticeButtonAction();
            transform.parent.transform.Find("NoticePanel").gameObject.SetActive(true);
            transform.parent.transform.Find("NoticePanel").SetAsLastSibling();
        }
    }

    void Update() {
        // The bands [0,0.003], [0.01,0.013] up to [0.09,0.093] do not overlap, so at most one
        // branch fires per frame and values in the gaps do nothing. The ten bands cover about 3%
        // of draws, which at the 60 fps target is roughly 1.8 starts per second while canJump is
        // true.
        float res = Random.Range(0f, 1f);
        //0.3%概率出现
        if (res <= 0.003 && canJump)
        {
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Standalone"));
        }
        //0.3%概率出现
        else if (res <= 0.013 && res >= 0.01 && canJump)
        {
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Summon"));
        }
        //0.3%概率出现
        else if (res <= 0.023 && res >= 0.02 && canJump)
        {
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Rank"));
        }
        //0.3%概率出现
        else if (res <= 0.033 && res >= 0.03 && canJump)
        {
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Mail"));
        }
        //0.3%概率出现
        else if (res <= 0.043 && res >= 0.04 && canJump)
        {
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("About"));
            // This band bounces two objects together; canJump is checked only once, before the
            // first call clears it.
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("backpage_btn"));
        }
        //0.3%概率出现
        else if (res <= 0.053 && res >= 0.05 && canJump)
        {
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_2").FindChild("Moba"));
        }
        //0.3%概率出现
        else if (res <= 0.063 && res >= 0.06 && canJump)
        {
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_2").FindChild("Online"));
        }
        //0.3%概率出现
        else if (res <= 0.073 && res >= 0.07 && canJump)
        {
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_2").FindChild("Challenge"));
        }
        //0.3%概率出现
        else if (res <= 0.083 && res >= 0.08 && canJump)
        {
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Shop"));
        }
        //0.3%概率出现
        else if (res <= 0.093 && res >= 0.09 && canJump)
        {
            EnableJump(transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Choujiang"));
        }
    }

    //设置用户头像和等级
    public void SetUserData() {
        indexName.text = ConfigManager.user.nickname;
        indexLevel.text = "Lv" + ConfigManager.user.level;


        //设置邀请好友角标
        if (ConfigManager.user.invite_code > 0)
        {
            GameObject.Find("IndexPanel").transform.Find("User").FindChild("invite_tips").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("IndexPanel").transform.Find("User").FindChild("invite_tips").gameObject.SetActive(true);
        }

        // Falls back to the Mushroom sprite when the avatar name is null or empty.
        if (null != ConfigManager.user.avatar && ConfigManager.user.avatar.Length > 0)
        {
            indexAvatar.sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/" + ConfigManager.user.avatar);
        } else {
            indexAvatar.sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/Mushroom");
        }
        //糖果获取上限
        transform.Find("Candy").Find("DayCandyLimit").Find("Text").GetComponent<Text>().text = "今日还可获取" + (ConfigManager.user.innerUser.day_candy_limit - ConfigManager.user.innerUser.day_candy_sum);
        DidPruchaseCrystal();
    }

    //刷新水晶数值
    public void DidPruchaseCrystal() {
        // gold_balance goes to the crown/crystal label and balance goes to the candy label.
        diamond_text.text =ConfigManager.user.gold_balance+string.Empty;
        sweet_text.text = ConfigManager.user.balance+string.Empty;
    }

    //没有动画直接显示首页界面
    public void ShowIndexPanelWithoutLoading() {
        //首页向左移动
        bg1.GetComponent<RectTransform>().anchoredPosition = new Vector2(1334 * indexPanelTranformStatus, bg1.GetComponent<RectTransform>().anchoredPosition.y);
        bg2.GetComponent<RectTransform>().anchoredPosition = new Vector2(745 * indexPanelTranformStatus, bg2.GetComponent<RectTransform>().anchoredPosition.y);
        bg4.GetComponent<RectTransform>().anchoredPosition = new Vector2(745 * indexPanelTranformStatus, bg4.GetComponent<RectTransform>().anchoredPosition.y);
        bg3.GetComponent<RectTransform>().anchoredPosition = new Vector2(250 * indexPanelTranformStatus, bg3.GetComponent<RectTransform>().anchoredPosition.y);

        //自己
        this.transform.FindChild("User").localScale = new Vector3(1, 1, 1);
        //糖果
        this.transform.FindChild("Candy").localScale = new Vector3(1, 1, 1);
        //水晶
        this.transform.FindChild("Crystal").localScale = new Vector3(1, 1, 1);
    }

    //动态移动背景图片 true:向右 false:向左
    public void MoveBackgroundImage(bool addOrSub) {
        isiTweenPlaying = true;
        float res1 = 0;
        float res2 = 0;
        float res3 = 0;
        if (addOrSub)
        {
            // Integer arithmetic scales the 1334-wide layout offsets to the real screen width. At
            // 1920 px: res1 = 1920, res2 = 745*1920/1334 = 1072, res3 = 250*1920/1334 = 359, with
            // the fractions truncated.
            res1 = 1334 * Screen.width/1334;
            res2 = 745 * Screen.width / 1334;
            res3 = 250 * Screen.width / 1334;
        }
        else {
            res1 = -1334 * Screen.width / 1334;
            res2 = -745 * Screen.width / 1334;
            res3 = -250 * Screen.width / 1334;
        }
        //屏幕平移
        Hashtable table = new Hashtable();
        table.Add("easeType", iTween.EaseType.easeOutExpo);
        table.Add("time", 2f);
        table.Add("loopType", "none");
        // Each layer moves a different distance over the same 2 seconds, which makes the layers
        // move at different speeds.
        table.Add("position", new Vector3(bg1.transform.position.x + res1, bg1.transform.position.y, bg1.transform.position.z));
        iTween.MoveTo(bg1, table);
        Hashtable table1 = new Hashtable();
        table1.Add("easeType", iTween.EaseType.easeOutExpo);
        table1.Add("time", 2f);
        table1.Add("loopType", "none");
        table1.Add("position", new Vector3(bg2.transform.position.x + res2, bg2.transform.position.y, bg2.transform.position.z));
        iTween.MoveTo(bg2, table1);
        // Hashtable.Add throws on a duplicate key, so the old position is removed before the new
        // one is added when the table is reused for bg4.
        table1.Remove("position");
        table1.Add("position", new Vector3(bg4.transform.position.x + res2, bg4.transform.position.y, bg4.transform.position.z));
        iTween.MoveTo(bg4, table1);
        Hashtable table2 = new Hashtable();
        table2.Add("easeType", iTween.EaseType.easeOutExpo);
        table2.Add("time", 2f);
        table2.Add("loopType", "none");
        table2.Add("position", new Vector3(bg3.transform.position.x + res3, bg3.transform.position.y, bg3.transform.position.z));
        // Only bg3's tween reports completion; iTween delivers it by message to this GameObject,
        // which can reach the private method.
        table2.Add("oncomplete", "MoveBackgroundImageCompletion");
        table2.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(bg3, table2);


    }

    //角色跳动效果
    private void EnableJump(Transform targetTransform) {
        canJump = false;

        // Five 0.1 s scale keyframes on one table, with delays of 0, 0.1, 0.2, 0.3 and 0.4 s,
        // squash and stretch the object with shrinking amounts and end back at scale 1.
        Hashtable table = new Hashtable();
        table.Add("easeType", iTween.EaseType.easeInOutBounce);
        table.Add("time", 0.1f);
        table.Add("loopType", "none");
        table.Add("scale", new Vector3(0.99f, 1.01f, 1));
        iTween.ScaleTo(targetTransform.gameObject, table);

        // No delay key exists yet, so it is added without a Remove; each later key is removed
        // first because Add throws on duplicates.
        table.Add("delay", 0.1f);
        table.Remove("scale");
        table.Add("scale", new Vector3(1.01f, 0.99f, 1));
        iTween.ScaleTo(targetTransform.gameObject, table);

        table.Remove("delay");
        table.Add("delay", 0.2f);
        table.Remove("scale");
        table.Add("scale", new Vector3(0.995f, 1.005f, 1));
        iTween.ScaleTo(targetTransform.gameObject, table);

        table.Remove("delay");
        table.Add("delay", 0.3f);
        table.Remove("scale");
        table.Add("scale", new Vector3(1.005f, 0.995f, 1));
        iTween.ScaleTo(targetTransform.gameObject, table);

        table.Remove("delay");
        table.Add("delay", 0.4f);
        table.Remove("scale");
        table.Add("scale", new Vector3(1f, 1, 1));
        // Only the final keyframe calls back, so canJump returns after about 0.5 s.
        table.Add("oncomplete", "EnableJumpCompletion");
        table.Add("oncompletetarget", this.gameObject);
        iTween.ScaleTo(targetTransform.gameObject, table);

    }


    //获取任务信息
    public void CheckDoneTask() {
        StartCoroutine(NetWorkUtils.GetDoneTask(response => {
            DoneTaskId doneTaskId = JSON.Parse<DoneTaskId>(response);
            // The parsed list of completed mission ids drives the task red dot through
            // HandleTaskList.
            UpdateTask(doneTaskId);
        }));
    }

    private void UpdateTask(DoneTaskId doneTaskId) {
        // HandleTaskList returns 0 or 1, so the dot shows when at least one mission is ready.
        int count = HandleTaskList(doneTaskId);
        if (count > 0)
        {
            task_tip.gameObject.SetActive(true);
        }
        else {
            task_tip.gameObject.SetActive(false);
        }
    }

    public int HandleTaskList(DoneTaskId doneTaskId) {
        int mint = 0;
        for (int j = 0; j < ConfigManager.missions.Length; j++)
        {
            // A null completed-id array counts as no completed missions.
            int doneTaskCount = 0;
            if (doneTaskId.alreadyCompletedMissionsId != null)
            {
                doneTaskCount = doneTaskId.alreadyCompletedMissionsId.Length;
            }
            bool isdone = false;
            //跳过已经完成的任务
            for (int i = 0; i < doneTaskCount; i++)
            {
                if (doneTaskId.alreadyCompletedMissionsId[i] == ConfigManager.missions[j].id)
                {
                    isdone = true;
                    break;
                }
            }

            if (isdone)
            {
                continue;
            }

            string param_name = ConfigManager.missions[j].param_name;
            string job = string.Empty;
            // Names of six characters or fewer leave job empty, so they can never match "signs_";
            // for example "signs_day" yields "signs_".
            if (param_name.Length > 6)
            {
                job = param_name.Substring(0, 6);
            }
            // Missions with display 0, sign-in missions and monthly missions are never counted.
            if (ConfigManager.missions[j].display == 0 || job.Equals("signs_") || ConfigManager.missions[j].range.Equals("month"))
            {
                //不显示的跳过
                continue;
            }
            int itemCount = 0;
            float roundRatio = 0f;
            if (ConfigManager.missions[j].param_name.Equals("user_level"))
            {
                itemCount = ConfigManager.user.level;
            }
            else
            {
                // The mission's param_name must name an int property or field of innerUser. The
                // value is unboxed directly as int.
                PropertyInfo info = ConfigManager.user.innerUser.GetType().GetProperty(ConfigManager.missions[j].param_name);
                itemCount = (int)(info != null ? info.GetValue(ConfigManager.user.innerUser, null) : ConfigManager.user.innerUser.GetType().GetField(ConfigManager.missions[j].param_name).GetValue(ConfigManager.user.innerUser));
            }
            // Float division gives the progress ratio: a level or counter of 3 against a
            // param_value of 5 gives 0.6 and is not counted, while 5 against 5 gives 1.0.
            roundRatio = itemCount / (float)ConfigManager.missions[j].param_value;
            if (roundRatio >= 1)
            {
                mint++;
                // Counting stops at the first ready mission, so the result is 0 or 1.
                break;
            }

        }
        return mint;
    }

    //背景移动结束后缩放显示界面元素
    private void MoveBackgroundImageCompletion() {
        isiTweenPlaying = false;

        if (scaleUser)
        {
            Hashtable table = new Hashtable();
            table.Add("easeType", iTween.EaseType.easeInOutBounce);
            table.Add("time", 0.6f);
            table.Add("loopType", "none");
            table.Add("scale", new Vector3(1, 1, 1));
            // All six elements share one table, growing to scale 1 over 0.6 s with a bounce.
            iTween.ScaleTo(this.transform.FindChild("User").gameObject, table);
            iTween.ScaleTo(this.transform.FindChild("SystemConfig").gameObject, table);
            iTween.ScaleTo(this.transform.FindChild("notice").gameObject, table);
            iTween.ScaleTo(this.transform.FindChild("Candy").gameObject, table);
            iTween.ScaleTo(this.transform.FindChild("Crystal").gameObject, table);
            iTween.ScaleTo(this.transform.FindChild("signin").gameObject, table);
            scaleUser = false;
        }
        // Hides the full-screen HideClick object once the 0.6 s pop-in has had time to finish.
        this.Invoke("SetHideClickFalse", 0.6f);
    }

    //动画结束后隐藏元素设置为false
    public void SetHideClickFalse() {
        GameObject.Find("MainCanvas").transform.Find("HideClick").gameObject.SetActive(false);
    }

    private void EnableJumpCompletion() {
        canJump = true;
    }

    //获取公告信息
    public void GetNoticeCount() {
        //获取公告条目
        StartCoroutine(NetWorkUtils.GetNotice(response => {
            // Only entries whose sence is "announcement" are kept; other scenes are ignored.
            Notice n = JSON.Parse<Notice>(response);
            for (int i = 0; i < n.notices.Length; i++)
            {
                if (n.notices[i].sence.Equals("announcement"))
                {
                    notices.Add(n.notices[i]);
                }
            }
            SetNoticeTip();
        }));
    }

    #region [公告提示]
    public void SetNoticeTip() {
        NoticeManager nm = new NoticeManager();
        // No stored data with fetched announcements shows the dot, and no stored data with none
        // hides it. A stored count below the fetched count shows it (3 stored, 5 fetched), and an
        // equal count hides it. A stored count above the fetched count leaves the dot as it was.
        if (nm.LoadBuildingData() == null && notices.Count > 0)
        {
            notice_tip.gameObject.SetActive(true);
        }
        else if (nm.LoadBuildingData() == null)
        {
            notice_tip.gameObject.SetActive(false);
        }
        else if (nm.LoadBuildingData()._buildingList.Count < notices.Count)
        {
            notice_tip.gameObject.SetActive(true);
        }
        else if (nm.LoadBuildingData()._buildingList.Count == notices.Count)
        {
            notice_tip.gameObject.SetActive(false);
        }
    }
    #endregion

    //获取邮件数目
    public void GetUnreadMailCount() {
        StartCoroutine(NetWorkUtils.GetUnReadEmailsCount(response => {
            JsonData _data = JsonMapper.ToObject(response);
            // Responses whose code is not 200 change nothing.
            if ((int)_data["code"] == 200)
            {
                //邮件未读数量
                int mail = (int)_data["mail"];
                if (mail <= 0)
                {
                    email_tip.gameObject.SetActive(false);
                }
                else
                {
                    email_tip.gameObject.SetActive(true);
                }
                string allConfigVersion = (string)(_data["allConfigVersion"]);
                //当前服务器时间
                PlayerPrefsMgr.Today = (string)_data["day"];
                //如果所有配置表的版本号不同需要同步
                if (!ConfigManager.allConfigVersion.Equals(allConfigVersion))
                {
                    // A config version that differs from the loaded one sends the game back to the
                    // Loading scene; because of the 20-second poll, this is noticed within about
                    // 20 s.
                    SceneManager.LoadScene("Loading");
                }
            }
        }));
    }

    //设置normal特效
    public void SetNormalEffect() {
        Transform cloudPressTransform = bg2.transform.Find("Online").Find("Galaxy_cloud_Pr_01").transform;
        ParticleSystem cloudParticleSystem = cloudPressTransform.GetComponent<ParticleSystem>();
        // Float division here scales the cloud size with screen width: at 667 px the start size is
        // 75, and at 1334 px it is 150.
        cloudParticleSystem.startSize = 150f * (Screen.width / 1334f);
    }

    //显示商城手指
	public void ShowShopFinger() {
        Transform shopTransform = this.transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Summon");
        // The offset is passed with the Summon transform to Utils.ShowScaleFinger, which places
        // the pointer.
        Vector2 targetPosition = new Vector2(120f, 30f);
        Utils.ShowScaleFinger(shopTransform, targetPosition);
    }

    //显示单机手指
    public void ShowAloneFinger() {
        Transform aloneTransform = this.transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Standalone");
        Vector2 targetPosition = new Vector2(128, -140);
        Utils.ShowScaleFinger(aloneTransform, targetPosition);
    }

    //显示合作消灭手指
    public void ShowAttachFinger() {
        Transform attachTransform = this.transform.FindChild("BackgroundLayer").FindChild("Background_1").FindChild("Attack");
        Vector2 targetPosition = new Vector2(145f, 0f);
        Utils.ShowScaleFinger(attachTransform, targetPosition);
    }

    //显示乱斗手指
    public void ShowLuanDouFinger() {
        // Points at Online on the second background; Start does not choose this hint for any
        // guidance step.
        Transform attachTransform = this.transform.FindChild("BackgroundLayer").FindChild("Background_2").FindChild("Online");
        Vector2 targetPosition = new Vector2(100f, -160f);
        Utils.ShowScaleFinger(attachTransform, targetPosition);
    }

}
