/*
 * Runs the worm farm panel: it shows the candy balance, builds one row per owned worm plus an add
 * slot, lets the player pick a spoon that sets FarmFood.foodHp, and every ten seconds posts each
 * worm's eaten food to the farm server. WormFarmController drives it: its Start sets MemberCount,
 * which builds the rows, and sets CandyNumber through ChangeCandy. The rows read progress, hp and
 * today_feed from controller.myworm. UpdateWormInit refreshes one row and turns surplus progress
 * into hp levels. Closing uploads once more and loads the "ready" scene, while the shop opened
 * from the add slot returns by reloading "WormFarm".
 */
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using App.Audio;

public class PanelConfig : MonoBehaviour
{
    /// <summary>The farm server's base address (a setting: the start points it at its server).</summary>
    public static string FarmBaseUrl = "http://203.0.113.10:8088/V1";
    private string candyNumber;
    private int memberCount;
    private GameObject scenesLoading;
    private WormFarmController controller;
    private AudioClip initialHpUp;
    private AudioClip eatFull;
    [SerializeField]
    private Button smallSpoon;
    [SerializeField]
    private Button midSpoon;
    [SerializeField]
    private Button bigSpoon;
    private float uploadingDataTime;
    [HideInInspector]
    public GameObject[] wormMemberObject;
    public Wormtype[] wormMember;
    private GameObject shop;
    private GameObject StarLayer;
    private Button back;
    /// <summary>
    /// Daily feed cap for the lamp display, where today_feed / max * 5 gives 0 to 5 lamps;
    /// WormFarmController uses the literal 30000 for its eat-full check, so the two must agree.
    /// </summary>
    private int max = 30000;
    /// <summary>
    /// Indices 0 to 2 are the spoon sprites shown when a spoon is not chosen, and 3 to 5 are the
    /// ones shown on the chosen small, mid or big spoon.
    /// </summary>
    private Sprite[] spoonImage = new Sprite[6];
    /// <summary>
    /// Holds one NetWorkUtils per worm position, recreated on every upload, indexed like
    /// controller.myworm.
    /// </summary>
    private NetWorkUtils[] network = new NetWorkUtils[5];
    /// <summary>
    /// the number of candy
    /// </summary>
    public string CandyNumber
    {
        get { return this.candyNumber; }
        set
        {
            this.candyNumber = value;
            // The setter writes straight to the Candy/Text label, so the value must already be in
            // display form.
            transform.Find("Candy").transform.Find("Text").GetComponent<Text>().text = value;
        }
    }
    //the number of wormold
    public int MemberCount
    {
        get { return this.memberCount; }

        set
        {
            this.memberCount = value;
            // Setting the count builds the rows at once, which relies on Start having created the
            // arrays and found the controller.
            InitWormMember(value);
        }

    }
    private void Start()
    {
        InitSpoon();
        controller = GameObject.Find("MainController").GetComponent<WormFarmController>();
        // Five slots cap the panel at five worm rows, with one extra add slot when there are
        // fewer.
        this.wormMemberObject = new GameObject[5];
        this.wormMember = new Wormtype[5];
        initialHpUp = Resources.Load<AudioClip>("sound/initialHpUp");
        eatFull = Resources.Load<AudioClip>("sound/eatFull");
    }

    private void InitSpoon()
    {
        spoonImage[0] = Resources.Load<Sprite>("FarmUI/5");
        spoonImage[1] = Resources.Load<Sprite>("FarmUI/25");
        spoonImage[2] = Resources.Load<Sprite>("FarmUI/100");
        spoonImage[3] = Resources.Load<Sprite>("FarmUI/52");
        spoonImage[4] = Resources.Load<Sprite>("FarmUI/252");
        spoonImage[5] = Resources.Load<Sprite>("FarmUI/1002");
        // Restores which spoon looks chosen from the static FarmFood.foodHp; any value other than
        // 5, 25 or 100 leaves all three buttons with their prefab sprites.
        if (FarmFood.foodHp == 5)
        {
            smallSpoon.transform.GetComponent<Image>().sprite = spoonImage[3];
            midSpoon.transform.GetComponent<Image>().sprite = spoonImage[1];
            bigSpoon.transform.GetComponent<Image>().sprite = spoonImage[2];
        }
        if (FarmFood.foodHp == 25)
        {
            smallSpoon.transform.GetComponent<Image>().sprite = spoonImage[0];
            midSpoon.transform.GetComponent<Image>().sprite = spoonImage[4];
            bigSpoon.transform.GetComponent<Image>().sprite = spoonImage[2];
        }
        if (FarmFood.foodHp == 100)
        {
            smallSpoon.transform.GetComponent<Image>().sprite = spoonImage[0];
            midSpoon.transform.GetComponent<Image>().sprite = spoonImage[1];
            bigSpoon.transform.GetComponent<Image>().sprite = spoonImage[5];
        }
        smallSpoon.onClick.AddListener(SelectSmall);
        midSpoon.onClick.AddListener(SelectMid);
        bigSpoon.onClick.AddListener(SelectBig);
        
    }
    void SelectSmall()
    {
        CommonAudioMgr.Instance.PlayButton();
        // Writes the shared static FarmFood.foodHp; the sprite lines mirror the matching branch of
        // InitSpoon, as do those in SelectMid and SelectBig.
        FarmFood.foodHp = 5;
        smallSpoon.transform.GetComponent<Image>().sprite = spoonImage[3];
        midSpoon.transform.GetComponent<Image>().sprite = spoonImage[1];
        bigSpoon.transform.GetComponent<Image>().sprite = spoonImage[2];
    }
    void SelectMid()
    {
        CommonAudioMgr.Instance.PlayButton();
        FarmFood.foodHp = 25;
        smallSpoon.transform.GetComponent<Image>().sprite = spoonImage[0];
        midSpoon.transform.GetComponent<Image>().sprite = spoonImage[4];
        bigSpoon.transform.GetComponent<Image>().sprite = spoonImage[2];
    }
    void SelectBig()
    {
        CommonAudioMgr.Instance.PlayButton();
        FarmFood.foodHp = 100;
        smallSpoon.transform.GetComponent<Image>().sprite = spoonImage[0];
        midSpoon.transform.GetComponent<Image>().sprite = spoonImage[1];
        bigSpoon.transform.GetComponent<Image>().sprite = spoonImage[5];
    }
    private void Update()
    {
        // uploadingDataTime starts at 0, so the first upload runs on the first frame where
        // Time.time exceeds 10, and after that whenever more than ten seconds have passed.
        if (Time.time - uploadingDataTime > 10)
        {
            UploadWormData();
            uploadingDataTime = Time.time;
        }
    }
    /// <summary>
    /// the action of close the wormold panel
    /// </summary>
    public void CloseButtonAction()
    {
        CommonAudioMgr.Instance.PlayButton();
        // Uploads before the scene switch so food eaten since the last timed upload is also
        // posted.
        UploadWormData();
        SceneManager.LoadScene("ready");
    }
    private void UploadWormData()
    {
        int uid = ConfigManager.user.uid;
        if (controller.myworm == null)
            return;
        for (int i = 0; i < controller.myworm.Length; i++)
        {
            network[i] = new NetWorkUtils();
            int food = 0;
            int wormID = controller.myworm[i].id;
            if (ObjectManager<Worm>.dict.ContainsKey((uint)wormID))
            {
                food = ObjectManager<Worm>.dict[(uint)wormID].farmFoodNum;
                // The worm's counter is zeroed as soon as it is read, so the same food is not read
                // again on the next upload; a worm missing from ObjectManager posts nothing.
                ObjectManager<Worm>.dict[(uint)wormID].farmFoodNum = 0;
            }
           
            // Worms that ate nothing since the last upload send no request.
            if (food <= 0)
                continue;
            string urlFood = FarmBaseUrl + "/users/" + uid + "/worms/" + wormID + "/food";
            // Sent as a form-style body, so 12 food gives "&amount=12".
            string jsonFoodString = "&amount=" + food;
            network[i].StartThread(urlFood, jsonFoodString, NetWorkUtils.Type.Post);
        }
        
    }
    private void InitWormMember(int count)
    {
        for (int i = 0; i < count; i++)
        {
            this.wormMemberObject[i] = Instantiate(Resources.Load("Perfabs/UIPerfabs/WormMember") as GameObject);
            this.wormMemberObject[i].transform.parent = transform;
            // Rows stack 110 units apart (90 height plus a 20 gap) down from y = 155: row 0 sits
            // at 155, row 1 at 45 and row 4 at -285.
            this.wormMemberObject[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 155 - 90 * i - 20 * i, 0);
            this.wormMemberObject[i].GetComponent<RectTransform>().sizeDelta = new Vector2(300, 90);
            this.wormMemberObject[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // wormtype_id indexes ConfigManager.wormtypes directly, and the English type name
            // selects the avatar sprite.
            wormMember[i] = ConfigManager.wormtypes[controller.myworm[i].wormtype_id];
            string name = wormMember[i].name_en;
            this.wormMemberObject[i].transform.Find("AvatarImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Person/WormAvatar/" + name);
            wormMemberObject[i].AddComponent<IconBtnClick>();
            // The bar shows progress toward the next hp level, whose threshold is 300 * hp^0.7
            // truncated; at hp 10 that is 1503, so progress 751 fills about 0.5.
            wormMemberObject[i].transform.FindChild("LoadProgress").GetComponent<LoadProgress>().ProgressValue = (float)controller.myworm[i].progress / (int)(300 * Mathf.Pow(controller.myworm[i].hp, 0.7f));
            // Lamps run from 0 to 5: today_feed of 12000 gives 12000 / 30000 * 5 = 2; the int cast
            // truncates, so 29999 still gives 4 and 5 lamps appear only at 30000.
            wormMemberObject[i].transform.FindChild("FeedLimit").GetComponent<FeedLimitHandle>().LampCount = (int)((float)controller.myworm[i].today_feed / (float)max * 5);
            wormMemberObject[i].transform.FindChild("HPText").GetComponent<Text>().text = "HP : " + controller.myworm[i].hp;
        }
        // With fewer than five worms, the next slot becomes an add button with plus sprites, an
        // avatar nudged by (2, 2) and its progress, limit and hp hidden; clicking it opens the
        // shop.
        if (count < 5)
        {
            this.wormMemberObject[count] = Instantiate(Resources.Load("Perfabs/UIPerfabs/WormMember") as GameObject);
            this.wormMemberObject[count].transform.parent = transform;
            this.wormMemberObject[count].GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 155 - 90 * count - 20 * count, 0);
            this.wormMemberObject[count].GetComponent<RectTransform>().sizeDelta = new Vector2(300, 90);
            this.wormMemberObject[count].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            wormMemberObject[count].GetComponent<Image>().sprite = Resources.Load<Sprite>("FarmUI/+");
            Transform AvatarImage = this.wormMemberObject[count].transform.FindChild("AvatarImage");
            AvatarImage.localPosition += new Vector3(2, 2, 0);
            AvatarImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("FarmUI/jiahao");
            AvatarImage.GetComponent<Button>().onClick.AddListener(() => { AddMemberButtonAction(); });
            wormMemberObject[count].transform.FindChild("LoadProgress").gameObject.SetActive(false);
            wormMemberObject[count].transform.FindChild("FeedLimit").gameObject.SetActive(false);
            wormMemberObject[count].transform.FindChild("HPText").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// real time update the load porgress
    /// </summary>
    /// <param name="count"></param>
    public void UpdateWormInit(int count)//调用单条虫子的信息
    {
        
        // Each pass subtracts the current threshold and raises hp, and the threshold is recomputed
        // with the new hp. For example, hp 1 with progress 700 drops to 400 at hp 2, and 400 is
        // below 300 * 2^0.7 = 487, so it stops. Progress exactly equal to the threshold does not
        // level up.
        while (controller.myworm[count].progress > (int)(300 * Mathf.Pow(controller.myworm[count].hp, 0.7f)))
        {
            controller.myworm[count].progress -= (int)(300 * Mathf.Pow(controller.myworm[count].hp, 0.7f));
            controller.myworm[count].hp++;
            // The timed overload shows Message for one second per level gained; since myworm is
            // changed in place, WormFarmController copies the new hp onto the worm on its next
            // Update.
            StartCoroutine(MessageDisplay(wormMemberObject[count].transform, 1.0f));
            AudioMgr.Instance.PlaySound(initialHpUp);
        }

        wormMemberObject[count].transform.FindChild("LoadProgress").GetComponent<LoadProgress>().ProgressValue = (float)controller.myworm[count].progress / (int)(300 * Mathf.Pow(controller.myworm[count].hp, 0.7f));
        
        int LampCount = (int)((float)controller.myworm[count].today_feed /(float) max * 5);
        
        wormMemberObject[count].transform.FindChild("FeedLimit").GetComponent<FeedLimitHandle>().LampCount = LampCount;
        wormMemberObject[count].transform.FindChild("HPText").GetComponent<Text>().text = "HP : " + controller.myworm[count].hp;
        // At five lamps, Message is switched on with no timer, so it stays visible, and the
        // eat-full sound plays on every refresh that reaches five.
        if (LampCount == 5)
        {
            MessageDisplay(wormMemberObject[count].transform);
            AudioMgr.Instance.PlaySound(eatFull);
        }
    
    }
    /// <summary>
    /// jump to the wormold shop
    /// </summary>
    /// 
    public void AddMemberButtonAction()
    {
        CommonAudioMgr.Instance.PlayButton();
        if(StarLayer == null)
        {
            StarLayer = GameObject.Find("StarLayer");
        }
        StarLayer.SetActive(false);
        // Setting -1 clears WormFarmController's camera-follow target before the camera jumps to
        // the fixed point (1334, 750, -10).
        controller.cameraWormNum = -1;
        Camera.main.transform.position = new Vector3(1334, 750, -10);
        shop =(GameObject) Instantiate(Resources.Load("Perfabs/UIPerfabs/ShopPanel"));
        shop.transform.parent =transform.parent;
        shop.transform.localScale = Vector3.one;
        // The back button is found by name only after the shop is created, so the shop prefab must
        // contain "shop_btn_back".
        back = GameObject.Find("shop_btn_back").GetComponent<Button>();
        back.onClick.AddListener(ShopBack);
        
    }
    void ShopBack()
    {
        // Leaving the shop reloads the WormFarm scene after a half-second delay, which rebuilds
        // the whole farm.
        StartCoroutine(loading());

    }
    IEnumerator loading()
    {
        CommonAudioMgr.Instance.PlayButton();
        yield return new WaitForSeconds( 0.5f );
        SceneManager.LoadScene("WormFarm");
    }
    
    private IEnumerator MessageDisplay(Transform main, float s)
    {
        main.Find("Message").gameObject.SetActive(true);
        yield return new WaitForSeconds(s);
        main.Find("Message").gameObject.SetActive(false);
    }
    private void MessageDisplay(Transform main)
    {
        main.Find("Message").gameObject.SetActive(true);
    }
    /// <summary>
    /// Activation is held back while displayProgress climbs by 0.01 per frame, never past the
    /// reported progress until loading reaches 0.9; it then climbs to 0.99 before activation is
    /// allowed.
    /// </summary>
    private IEnumerator StartLoading(string scene)
    {
        float displayProgress = 0;
        float toProgress = 0;
        AsyncOperation op = SceneManager.LoadSceneAsync(scene);
        op.allowSceneActivation = false;
        //等待资源加载到0.9，剩下的0.1用来下面的动画(fix bug:progress值到0.9后就不变了但此时异步并没有完成)
        while (op.progress < 0.9f)
        {
            //让displayProgress逐渐等于progress
            while (displayProgress < op.progress)
            {
                displayProgress += 0.01f;
                yield return new WaitForEndOfFrame();
            }
        }
        //假装进度条在走
        toProgress = 0.99f;
        while (displayProgress < toProgress)
        {
            displayProgress += 0.01f;
            yield return new WaitForEndOfFrame();
        }
        //表示异步加载完成
        op.allowSceneActivation = true;
    }
}
