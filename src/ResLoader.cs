/*
 * Runs the startup screen. Awake picks the UI language, allows only landscape rotation, wires the
 * login, register and guest buttons, and creates one persistent CoreMgr. Start refreshes the API
 * base URL, records the device id and launches ProgressMethod. ProgressMethod chains coroutines
 * for config, the skin bundle, server pings, user data, owned worms and a running-match check, and
 * each step adds to progress, which Update copies to the slider every frame. With a saved token it
 * ends in the "ready" or "GameScene" scene; without one it shows the login buttons. Results are
 * kept in static ConfigManager, NetUrl and PlayerPrefsMgr.
 */
using App.Audio;
using DG.Tweening;
using LitJson;
using SimpleFrame.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResLoader : MonoBehaviour
{
    private Slider progressBar;
    private Text progressStatus;
    private string scenePath;
    private WWW www;
    /// <summary>
    /// On the saved-token path the increments add up to exactly 1.0: 0.2 config, 0.1 bundle, 0.1
    /// ping, 0.2 frame, 0.1 user, 0.1 worms, 0.2 status.
    /// </summary>
    private float progress = 0f;

    /// <summary>
    /// Number of store product replies still expected; each price or invalid-identifier callback
    /// decrements it, and "ready" loads from those callbacks only when it reaches zero.
    /// </summary>
    private int productCount;
    public static string deviceId;
    /// <summary>
    /// Static so the scene loaded by ContinueGame can read whether it was entered as a reconnect.
    /// </summary>
    public static bool isReconnection = false;
    public GameObject btn_layout;
    public bool isVisitorLogin = false;
    /// <summary>
    /// Set when the user request returns a non-200 code, which sends ProgressMethod to the re-login
    /// dialog instead of loading worms.
    /// </summary>
    private bool userInfoIsNull;
    public GameObject visitorDialog;
    public Sprite normal;
    public Sprite unable;
    private string UMAppKey = string.Empty;
    public string channel = "CH1021";
    /// <summary>
    /// Guards the product callbacks so the "ready" scene is loaded from them at most once.
    /// </summary>
    private bool isLoadedReadyScene;
    /// <summary>
    /// Becomes true only after the whole saved-token chain has finished, so late product replies
    /// cannot load "ready" before user data is in place.
    /// </summary>
    private bool canLoadReadyScene;
    /// <summary>
    /// Maps each store identifier to its index in ConfigManager.inAppPurchases so price replies can
    /// be written to the right element.
    /// </summary>
    private Dictionary<string, int> productIndexDic;

    void Awake()
    {
        // Any system language whose enum name starts with "Chinese" selects Chinese; every other
        // language falls back to English.
        if (Application.systemLanguage.ToString().StartsWith("Chinese"))
        {
            Localization.language = "Chinese";
            PlayerPrefsMgr.Language = "Chinese";
        }
        else
        {
            Localization.language = "English";
            PlayerPrefsMgr.Language = "English";
        }

        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // GameLoading is activated first because GameObject.Find only returns active objects, so
        // hint_text and Slider must be visible before they are looked up.
        GameObject.Find("MainCanvas").transform.Find("GameLoading").gameObject.SetActive(true);
        progressStatus = GameObject.Find("hint_text").GetComponent<Text>();
        progressBar = GameObject.Find("Slider").GetComponent<Slider>();
        btn_layout = GameObject.Find("MainCanvas").transform.Find("GameLoading").Find("btn_layout").gameObject;
        btn_layout.transform.FindChild("btn_login").GetComponent<Button>().onClick.AddListener(UserLogin);
        btn_layout.transform.FindChild("btn_register").GetComponent<Button>().onClick.AddListener(RegisterUser);
        btn_layout.transform.FindChild("btn_visitor").GetComponent<Button>().onClick.AddListener(VisitorLogin);

        // The clone-name check keeps a second CoreMgr from being created when this scene is loaded
        // again, and DontDestroyOnLoad keeps the first one across scene changes.
        if (GameObject.Find("CoreMgr(Clone)") == null)
        {
            DontDestroyOnLoad(Instantiate(Resources.Load("CoreMgr")));
        }
    }

    IEnumerator Start()
    {
        // Waits for the base URL and environment before anything else, since every later request
        // URL is built from NetUrl.
        yield return StartCoroutine(RefreshApiUrl());
        deviceId = SystemInfo.deviceUniqueIdentifier;
        // The Android bridge is called only on Android; elsewhere the channel keeps its default.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("SendChannel", "suibian");
        }
        PlayerPrefsMgr.DeviceId = deviceId;
        // Started without waiting, so Start finishes while the loading chain runs on over later
        // frames.
        StartCoroutine(ProgressMethod());
    }
    
    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "LoadStoreWithIdentifiers")]
    private static extern void LoadStoreWithIdentifiers(string[] identifiers, int count);

    /// <summary>
    /// Stores the channel both in this field, which Login sends to the server, and in PlayerPrefs.
    /// Analytics starts only when RefreshApiUrl has set the environment to "production"; any
    /// exception, including one from an unset environment, is ignored.
    /// </summary>
    public void GetChannel(string channelName)
    {
        UMAppKey = "YOUR_UMENG_APP_KEY";
        channel = channelName;
        PlayerPrefsMgr.ChannelName = channelName;

        try
        {
            if (ConfigManager.currentEnvriment.Equals("production"))
            {
                Umeng.Analytics.StartWithAppKeyAndChannelId(UMAppKey, channel);
                Umeng.GA.StartLevel("start");
            }
        }
        catch (Exception)
        {
        }
    }
    void OnEnable()
    {
        // Subscribed here and removed in OnDestroy, so the handler does not outlive this
        // component.
        Application.logMessageReceived += ErrorHandlerRegister;
    }
    void OnDestroy()
    {
        Application.logMessageReceived -= ErrorHandlerRegister;
    }

    public IEnumerator ProgressMethod()
    {
        progressStatus.text = Localization.Instance.LoadSetting;

        // Config must load first because the update check, the server region list used by
        // PingGameServer and the worm types used by GetUserData all come from it.
        yield return StartCoroutine(LoadConfigsAsyn());
        progress += 0.2f;

        // When a forced update is needed, only the update dialog is shown and the rest of the
        // chain is skipped, so the bar stays at 0.2.
        if (ConstManager.IsUpdateGame(ConfigManager.forcedUpdateVersionAndroid))
        {
            Utils.ShowDialogCommon(Localization.Instance.GoUpdate, UnityEngine.Object.FindObjectOfType<Canvas>().gameObject, UpdateGame);
        }
        else
        {
            progressStatus.text = "正在下载资源...";
            yield return StartCoroutine(LoadLocalResAsyn());
            progress += 0.1f;

            progressStatus.text = "正在寻找服务器...";
            yield return StartCoroutine(PingGameServer());
            progress += 0.1f;
            progressStatus.text = "正在读取资源...";
            // Yielding a float makes Unity wait one frame; the assignment inside it advances the
            // bar by 0.2 at the same time.
            yield return (progress += 0.2f);

            progressStatus.text = "正在读取帐号数据...";
            // An empty saved token means no earlier login, so the buttons are shown instead of
            // loading account data.
            if (!PlayerPrefsMgr.Token.Equals(string.Empty))
            {
                yield return StartCoroutine(GetUserData());
                progress += 0.1f;
                if (!userInfoIsNull)
                {
                    yield return StartCoroutine(GetMyWorms());
                    progress += 0.1f;
                    // ContinueGame may load "GameScene" itself when the server reports a match in
                    // progress.
                    yield return StartCoroutine(ContinueGame());
                    progress += 0.2f;
                    yield return new WaitForSeconds(1);
                    // Set only after the delay, so product callbacks that finish earlier leave the
                    // scene change to the check below.
                    canLoadReadyScene = true;
                    // Loads "ready" here only when no product replies are outstanding; otherwise
                    // the last product callback loads it.
                    if (!isLoadedReadyScene && canLoadReadyScene && productCount == 0)
                    {
                        SceneManager.LoadScene("ready");
                    }

                }
                else
                {
                    // The callback clears userInfoIsNull before showing the buttons, so a later
                    // login starts from a clean flag.
                    Utils.ShowOneBtnDialog("登录信息失效，点击重新登录！", GameObject.Find("MainCanvas"), () =>
                    {
                        CommonAudioMgr.Instance.PlayButton();
                        userInfoIsNull = false;
                        LoginType();
                    });
                }
            }
            else
            {
                LoginType();
            }
        }
    }

    void ErrorHandlerRegister(string condition, string stackTrace, LogType type)
    {
        // Error, Assert and Exception logs all show the network error dialog; plain logs and
        // warnings are ignored.
        if (type != LogType.Log && type != LogType.Warning)
        {
            Utils.ShowNetError();
        }
    }
    /// <summary>
    /// 打开商店链接
    /// </summary>
    void UpdateGame()
    {
        Application.OpenURL(ConfigManager.updateUrlAndroid);
    }

    void Update()
    {
        // Copies progress every frame, so coroutines only need to change the number.
        progressBar.value = progress;
    }

    /// <summary>
    /// Hides the bar and status text and shows the three login buttons in their place.
    /// </summary>
    private void LoginType()
    {
        progressBar.gameObject.SetActive(false);
        progressStatus.gameObject.SetActive(false);
        btn_layout.SetActive(true);
    }

    /// <summary>
    /// Each call rebuilds the guest dialog's handlers. isAgree is a local captured by the lambdas,
    /// so every opening starts in the agreed state.
    /// </summary>
    public void VisitorLogin()
    {
        CommonAudioMgr.Instance.PlayButton();
        bool isAgree = true;
        visitorDialog.SetActive(true);
        GameObject doneImg = visitorDialog.transform.Find("UserProtocol").FindChild("AgreeBtn").FindChild("Agree").gameObject;
        Button confirmBtn = visitorDialog.transform.Find("Confirm").GetComponent<Button>();
        Button cancelBtn = visitorDialog.transform.Find("Cancle").GetComponent<Button>();
        // Old listeners are removed first so reopening the dialog does not stack duplicate
        // handlers on the same buttons.
        confirmBtn.onClick.RemoveAllListeners();
        cancelBtn.onClick.RemoveAllListeners();
        visitorDialog.transform.Find("UserProtocol").FindChild("AgreeBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        visitorDialog.transform.Find("UserProtocol").FindChild("UserProtocal").GetComponent<Button>().onClick.RemoveAllListeners();

        // Toggles agreement; disagreeing disables the confirm button and swaps in the unable
        // sprite, and agreeing restores both.
        visitorDialog.transform.Find("UserProtocol").FindChild("AgreeBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            CommonAudioMgr.Instance.PlayButton();
            if (!isAgree)
            {
                isAgree = true;
                doneImg.SetActive(true);
                confirmBtn.enabled = true;
                confirmBtn.GetComponent<Image>().sprite = normal;
            }
            else
            {
                isAgree = false;
                confirmBtn.enabled = false;
                doneImg.SetActive(false);
                confirmBtn.GetComponent<Image>().sprite = unable;
            }
        });
        visitorDialog.transform.Find("UserProtocol").FindChild("UserProtocal").GetComponent<Button>().onClick.AddListener(() =>
        {
            CommonAudioMgr.Instance.PlayButton();
            Application.OpenURL(ConfigManager.userAgreementUrl);
        });
        // Only an agreed state starts guest login; otherwise a reminder dialog is shown.
        confirmBtn.onClick.AddListener(() =>
        {
            CommonAudioMgr.Instance.PlayButton();
            if (!isAgree)
            {
                Utils.ShowDialogCommon("请同意签署用户协议！", GameObject.Find("MainCanvas"), null);
            }
            else
            {
                Utils.ShowLoading();
                isVisitorLogin = true;
                StartCoroutine(Login());
            }
        });
        // Cancel resets the dialog to the agreed state so it looks the same the next time it
        // opens.
        cancelBtn.onClick.AddListener(() =>
        {
            CommonAudioMgr.Instance.PlayButton();
            visitorDialog.SetActive(false);
            isAgree = true;
            confirmBtn.enabled = true;
            doneImg.SetActive(true);
            confirmBtn.GetComponent<Image>().sprite = normal;
        });
    }

    public void UserLogin()
    {
        CommonAudioMgr.Instance.PlayButton();
        GameObject.Find("MainCanvas").transform.Find("UserLogin").gameObject.SetActive(true);
    }

    public void RegisterUser()
    {
        CommonAudioMgr.Instance.PlayButton();
        GameObject.Find("MainCanvas").transform.Find("RegisterAccount").gameObject.SetActive(true);
    }

    /// <summary>
    /// Guest sign-in is keyed by device id. On code 200 the token is saved in three places, because
    /// later requests read NetUrl.token and ConfigManager.token, and the next launch reads
    /// PlayerPrefs. Other codes close the loading overlay and show the server's message.
    /// </summary>
    public IEnumerator Login()
    {
        WWWForm form = new WWWForm();
        form.AddField("device_id", deviceId);
        form.AddField("channel", channel);
        WWW www = HTTP.Post(NetUrl.device_login, form);
        yield return www;
        JsonData jsonData = JsonMapper.ToObject(www.text);
        // The response must contain an integer "code"; on 200 it must also hold "token" and "uid",
        // otherwise "msg".
        int code = (int)jsonData["code"];
        if (code == 200)
        {
            string token = (string)jsonData["token"];
            int uid = (int)jsonData["uid"];
            PlayerPrefsMgr.Uid = uid;
            PlayerPrefsMgr.Token = token;
            NetUrl.token = "Bearer " + token;
            ConfigManager.token = token;
            StartCoroutine(NetWorkUtils.ChangeProtocolStatus(null));
            // Enabling DrawTest is the only step after a successful guest login in this method.
            gameObject.GetComponent<DrawTest>().enabled = true;
        }
        else
        {
            Utils.CloseLoading();
            Utils.ShowDialogCommon((string)jsonData["msg"], GameObject.Find("MainCanvas"), null);
        }
    }

    public IEnumerator GetUserData()
    {
        Dictionary<string, string> body = new Dictionary<string, string>();
        // Concatenating with an empty string turns the integer uid into the string the body needs.
        body.Add("uid", PlayerPrefsMgr.Uid + string.Empty);
        body.Add("auth", "true");
        WWW www = NetWorkUtils.Get(NetUrl.get_user + PlayerPrefsMgr.Uid, body);
        yield return www;
        print("--------------我的：" + www.text);
        UserModel model = JsonToObject.UserToObject(www.text);
        if (model.code == 200)
        {
            // A missing or empty avatar is replaced by the English name of the first visible worm
            // type, in the dictionary's enumeration order.
            if (model.userr.avatar == null || model.userr.avatar.Length == 0)
            {
                foreach (var item in ConfigManager.wormtypes.Values)
                {
                    if (item.visible == 1)
                    {
                        model.userr.avatar = item.name_en;
                        break;
                    }
                }
            }
            ConfigManager.user = model.userr;
            ConfigManager.nickname = ConfigManager.user.nickname;
            // Token copies are refreshed from PlayerPrefs so both request paths use the saved
            // token after a restart.
            ConfigManager.token = PlayerPrefsMgr.Token;
            NetUrl.token = "Bearer " + PlayerPrefsMgr.Token;
            PlayerPrefsMgr.Nickname = ConfigManager.user.nickname;
            // Counts how many of the four onboarding signs are present. Each matching entry
            // counts, so a sign listed twice counts twice.
            if (ConfigManager.user.innerUser.signs != null)
            {
                int signCount = ConfigManager.user.innerUser.signs.Count();
                int finishSign = 0;
                for (int i = 0; i < signCount; i++)
                {
                    if (ConfigManager.user.innerUser.signs[i].Equals("firstLogin") || ConfigManager.user.innerUser.signs[i].Equals("firstBuyWorm") || ConfigManager.user.innerUser.signs[i].Equals("firstFight") || ConfigManager.user.innerUser.signs[i].Equals("firstLevelUpWorm"))
                    {
                        finishSign++;
                    }
                }
                // Maps the count to a guidance step: 1 to 2, 2 to 5, 3 to 9, 4 to -1, anything
                // else to 0. For example, signs of firstLogin and firstFight give 2 and step 5.
                if (finishSign == 1)
                {
                    PlayerPrefsMgr.GuidanceStep = 2;
                }
                else if (finishSign == 2)
                {
                    PlayerPrefsMgr.GuidanceStep = 5;
                }
                else if (finishSign == 3)
                {
                    PlayerPrefsMgr.GuidanceStep = 9;
                }
                else if (finishSign == 4)
                {
                    PlayerPrefsMgr.GuidanceStep = -1;
                }
                else
                {
                    PlayerPrefsMgr.GuidanceStep = 0;
                }
            }
            else
            {
                PlayerPrefsMgr.GuidanceStep = 0;
            }
            // For a guest login, GetMyWorms is started here and loads "ready" when it succeeds.
            if (isVisitorLogin)
            {
                StartCoroutine(GetMyWorms());
            }
        }
        else
        {
            // Any non-200 code, including an expired token, marks the user data as missing.
            userInfoIsNull = true;
        }
    }

    public static IEnumerator RefreshApiUrl()
    {
        // Only a 200 response replaces the base URL and environment; on any other code the
        // built-in values stay.
        yield return NetWorkUtils.GetServiceUrl(NetUrl.BASEURL, response =>
        {
            JsonData jsonData1;
            jsonData1 = JsonMapper.ToObject(response);
            int code1 = (int)jsonData1["code"];
            if (code1 == 200)
            {
                string config_api = (string)jsonData1["apiUrl"];
                string currentEnriment = (string)jsonData1["apiEnv"];
                ConfigManager.currentEnvriment = currentEnriment;
                NetUrl.BASEURL = config_api;
                print("----------------currentEnriment:" + currentEnriment);
            }
        });
    }


    public static IEnumerator LoadConfigsAsyn()
    {
        WWW www = NetWorkUtils.Get(NetUrl.get_config, null);
        yield return www;
        print("------------config:" + www.text);
        // The "day" field is saved and the config block is handed to ConfigManager in one step.
        HttpAllConfigs httpAllConfigs = JSON.Parse<HttpAllConfigs>(www.text);
        AllConfigs configs = httpAllConfigs.configs;

        PlayerPrefsMgr.Today = httpAllConfigs.day;

        ConfigManager.SetByAllConfigs(configs);

        // Twelve fully saturated hues at odd multiples of 1/24 of the colour wheel, one at the
        // centre of each 30-degree segment; the first is 2/48, which is 15 degrees.
        ConfigManager.BaseColor = new Color[]{
        Color.HSVToRGB(2 / 48f, 1, 1),
        Color.HSVToRGB(2 * 3 / 48f, 1, 1),
        Color.HSVToRGB(2 * 5 / 48f, 1, 1),
        Color.HSVToRGB(2 * 7 / 48f, 1, 1),
        Color.HSVToRGB(2 * 9 / 48f, 1, 1),
        Color.HSVToRGB(2 * 11 / 48f, 1, 1),
        Color.HSVToRGB(2 * 13 / 48f, 1, 1),
        Color.HSVToRGB(2 * 15 / 48f, 1, 1),
        Color.HSVToRGB(2 * 17 / 48f, 1, 1),
        Color.HSVToRGB(2 * 19 / 48f, 1, 1),
        Color.HSVToRGB(2 * 21 / 48f, 1, 1),
        Color.HSVToRGB(2 * 23 / 48f, 1, 1)
    };
    }

    public static IEnumerator LoadLocalResAsyn()
    {
        ResHandler resHandler = new ResHandler();
        // Waits for the resource handler's update pass before the skin bundle is read.
        yield return resHandler.Update();
        AssetBundleCreateRequest bundleRequest = resHandler.Load("skin");
        yield return bundleRequest;
        SkinManager.Init(bundleRequest.assetBundle);
        // Unload(false) frees the bundle but keeps the assets already loaded, so what
        // SkinManager.Init took from it stays valid.
        bundleRequest.assetBundle.Unload(false);
    }

    public static IEnumerator PingGameServer()
    {
        yield return 0;
        PingTool ping = PingTool.Instance;

        foreach (var pingInfo in ConfigManager.serverGameRegion)
        {
            // Preset to 999 so a host that never reports back keeps a high ping and sorts last
            // when a region is chosen by lowest ping.
            pingInfo.ping = 999;
            // Hosts are pinged one after another, each waited for before the next.
            yield return ping.PingHost(pingInfo.host, (ms) =>
            {
                pingInfo.ping = ms;
            });
        }
    }

    public static IEnumerator ContinueGame()
    {
        Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
        keyValuePairs.Add("token", PlayerPrefsMgr.Token);
        WWW www = HTTP.Get(NetUrl.get_status, keyValuePairs, null);
        yield return www;
        // A network error ends the check quietly, and the loading chain goes on to the "ready"
        // scene.
        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }
        Status statusJson = JSON.Parse<HttpStatus>(www.text).status;
        // A match counts as running only when address, key and map id are all non-empty; the UDP
        // address, mode and team are copied without checks.
        if (statusJson.addr != null && statusJson.addr != string.Empty
            && statusJson.key != null && statusJson.key != string.Empty
            && statusJson.mapId != null && statusJson.mapId != string.Empty
             )
        {
            ConfigManager.gameKey = statusJson.key;
            ConfigManager.gameAddr = statusJson.addr;
            ConfigManager.gameUdpAddr = statusJson.udpAddr;
            ConfigManager.gameMapId = statusJson.mapId;
            ConfigManager.gameMode = statusJson.gameMode;
            ConfigManager.gameTeamId = statusJson.teamId;
            ConfigManager.isOnline = true;
            ConfigManager.gameStatus = GameStatus.GameBegin;
            isReconnection = true;
            SceneManager.LoadScene("GameScene");
        }
    }

    public IEnumerator GetMyWorms()
    {
        Dictionary<string, string> body = new Dictionary<string, string>();
        WWW www = NetWorkUtils.Get(NetUrl.get_myworms, body);
        yield return www;
        MyWormStruct worm = JSON.Parse<MyWormStruct>(www.text);
        if (worm.code == 200 && worm.worms != null)
        {
            // Maps each worm type id to its position in the list, for example types 3 and 7 become
            // {3:0, 7:1}; Add throws if a type appears twice.
            worm.myWormID = new Dictionary<int, int>();
            int index = 0;
            foreach (var item in worm.worms)
            {
                worm.myWormID.Add(item.wormtype_id, index);
                index++;
            }
            NewIndexManager.worm = worm;
            ConfigManager.myWormList = worm;

            // The guest path reaches "ready" here, because the guest flow does not go through the
            // progress chain.
            if (isVisitorLogin)
            {
                SceneManager.LoadScene("ready");
            }
        }
    }

    /// <summary>
    /// Builds the identifier list for the native store request and records how many replies to wait
    /// for.
    /// </summary>
    public void GetValidProducts()
    {
        string[] identifiers = new string[ConfigManager.inAppPurchases.Length];
        productIndexDic = new Dictionary<string, int>();
        for (int i = 0; i < ConfigManager.inAppPurchases.Length; i++)
        {
            identifiers[i] = ConfigManager.inAppPurchases[i].ios_identifier;
            // Add throws if two purchases share an iOS identifier.
            productIndexDic.Add(ConfigManager.inAppPurchases[i].ios_identifier, i);
        }
        if (ConfigManager.inAppPurchases != null)
        {
            productCount = ConfigManager.inAppPurchases.Length;
        }
        else
        {
            productCount = 0;
        }
        // The native call answers through SetProductFormattedPrice or
        // HandleInvalidProductIdentifiers, one reply for each identifier sent.
        LoadStoreWithIdentifiers(identifiers, ConfigManager.inAppPurchases.Length);
    }

    void SetProductFormattedPrice(string information)
    {
        var product = JSON.Parse<AppStoreInformation>(information);
        int index;
        // Unknown identifiers are skipped, but they still count toward the expected replies below.
        if (productIndexDic.TryGetValue(product.identifier, out index))
        {
            var ip = ConfigManager.inAppPurchases[index];
            ip.ios_formattedPrice = product.formattedPrice + string.Empty;
            // The element is written back into the array after its price is set.
            ConfigManager.inAppPurchases[index] = ip;
        }
        productCount--;
        if (!isLoadedReadyScene && canLoadReadyScene && productCount == 0)
        {
            SceneManager.LoadScene("ready");
            isLoadedReadyScene = true;
        }
    }

    void HandleInvalidProductIdentifiers(string identifier)
    {
        // First throws when no product has this identifier. The array is rebuilt without the
        // rejected product, and productIndexDic is rebuilt with it.
        var product = ConfigManager.inAppPurchases.First(i => i.ios_identifier.Equals(identifier));
        // For example, with products A, B and C where B is rejected, the new array is A and C, and
        // the map becomes {A:0, C:1}, so later price replies still find the right index.
        var array = new InAppPurchase[ConfigManager.inAppPurchases.Length - 1];
        for (int i = 0, j = 0; i < ConfigManager.inAppPurchases.Length; i++)
        {
            var inAppPurchase = ConfigManager.inAppPurchases[i];
            if (inAppPurchase.Equals(product))
            {
                continue;
            }
            array[j] = inAppPurchase;
            j++;
        }
        ConfigManager.inAppPurchases = array;
        productIndexDic = new Dictionary<string, int>();
        for (int i = 0; i < array.Length; i++)
        {
            productIndexDic[array[i].ios_identifier] = i;
        }
        // A rejection counts as a reply, so the "ready" scene still loads once every identifier
        // has been answered.
        productCount--;
        if (!isLoadedReadyScene && canLoadReadyScene && productCount == 0)
        {
            SceneManager.LoadScene("ready");
            isLoadedReadyScene = true;
        }
    }

    /// <summary>
    /// Shape of the JSON string the native store sends for each product with a price.
    /// </summary>
    struct AppStoreInformation
    {
        public string identifier;
        public string formattedPrice;
    }
}
