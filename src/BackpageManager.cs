/*
 * Shows the player's backpack as a grid of item cells and opens detail, sell and shard-compound
 * popups for them. Each enable shows a loading indicator and rebuilds the grid through
 * UpdateBackpack. That method clears the old cells, adds a universal-shard cell if the user owns
 * any, then requests the goods list and calls CreateItem for each resource. A cell's click opens
 * ShowDetail, whose compound button leads to CompoundSuipian. A successful compound or sell
 * request reloads the user and rebuilds the grid. The counters nums and shardNums are shared
 * fields that the close methods reset.
 */
using App.Audio;
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackpageManager : MonoBehaviour
{
    public GameObject scrollRect;
    public GameObject content;
    private GameObject backpage_item;

    /// <summary>
    /// Size of the content rect from the scene layout, captured in InitView. CreateItem grows the
    /// content height from it but never sets it below this height.
    /// </summary>
    private Vector2 contentSize;
    private float item_height;

    public Backpack backpack;
    
    /// <summary>
    /// Number of grid rows. UpdateBackpack sets it before CreateItem reads it to size the content.
    /// </summary>
    private int lineNums;
    private int goods_nums;
    public List<GameObject> itemList = new List<GameObject>();

    private int price;

    /// <summary>
    /// Quantity chosen in the sell popup. It starts at 1 and CloseDetail and CloseSell reset it to
    /// 1.
    /// </summary>
    private int nums = 1;

    /// <summary>
    /// Shard count chosen in the compound popup, changed in steps of 10. It is reset to 0 when that
    /// popup opens, when it closes and after a successful compound.
    /// </summary>
    private int shardNums;

    public GameObject nullImg;

    private GameObject detailPanel;
    private GameObject sellPanel;
    private GameObject compoundPanel;

    /// <summary>
    /// Sprite placed on the compound button when the button is disabled because fewer than 10
    /// shards are owned.
    /// </summary>
    public Sprite enableBtn;

    private void Awake()
    {
        InitView();
    }

    public void InitView()
    {
        // Read in Awake before any cell is added, so it holds the size from the scene layout.
        contentSize = content.GetComponent<RectTransform>().sizeDelta;

        backpage_item = Resources.Load("Perfabs/UIPerfabs/backpack_item") as GameObject;

        item_height = content.GetComponent<GridLayoutGroup>().cellSize.y;
    }

    private void OnEnable()
    {
        // The loading indicator shown here is closed inside the goods request callback in
        // UpdateBackpack.
        Utils.ShowParentLoading(this.transform);
        UpdateBackpack();
        // Background gestures are removed while the backpack is open, and OnDisable adds them
        // back.
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
    }

    private void OnDisable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
    }

    public void ClosePanel()
    {
        CommonAudioMgr.Instance.PlayButton();
        Utils.DisappearBlackMaskPanel(transform.parent);
        // Destroy takes effect at the end of the frame, so childCount and the child indexes stay
        // stable through this loop.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject child = content.transform.GetChild(i).gameObject;
            Destroy(child);
        }
        itemList.Clear();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭万能碎片使用窗口
    /// </summary>
    public void CloseUseDialog()
    {
        CommonAudioMgr.Instance.PlayButton();
        Utils.DisappearBlackMaskPanel(transform);
    }

    public void CreateUniversalShard()
    {
        GameObject item = Instantiate(backpage_item);
        // This cell takes this component's object name. Its name is not parsed as an index,
        // because its click opens ShowUniversal.
        item.name = string.Empty + name;
        itemList.Add(item);
        item.transform.parent = content.transform;
        item.transform.localScale = new Vector3(1, 1, 1);

        item.transform.Find("Text").GetComponent<Text>().text = ConfigManager.user.innerUser.universal_shard + string.Empty;
        item.transform.Find("Image").Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/wannengsuipian");
        item.transform.GetComponent<Button>().onClick.AddListener(delegate
        {
            CommonAudioMgr.Instance.PlayButton();
            ShowUniversal();
        });
    }

    public void CreateItem(int name, BackpackRes res)
    {
        GameObject item = Instantiate(backpage_item);
        // The name holds the index into backpack.resources. The click handler parses it back to
        // read that entry's number and strid.
        item.name = string.Empty + name;
        itemList.Add(item);
        item.transform.parent = content.transform;
        item.transform.localScale = new Vector3(1, 1, 1);

        int num = ConfigManager.resourcetypes.Length;

        item.transform.GetComponent<Button>().onClick.AddListener(delegate
        {
            CommonAudioMgr.Instance.PlayButton();
            int index = int.Parse(item.name);
            // The black mask shown here is removed by CloseDetail, CloseSell or CloseCompound.
            Utils.AppearBlackMaskPanel(transform);
            // ShowDetail receives the config entry whose strid matches this resource. The quantity
            // passed is read from backpack when the click happens.
            for (int i = 0; i < num; i++)
            {
                if (ConfigManager.resourcetypes[i].strid.Equals(res.strid))
                {
                    ShowDetail(index, ConfigManager.resourcetypes[i], backpack.resources[index].number, backpack.resources[index].strid);
                }
            }
        });

        #region 赋值名称头像
        for (int i = 0; i < num; i++)
        {
            if (ConfigManager.resourcetypes[i].strid.Equals(res.strid))
            {
                // Skin shards are recognised by the "shard_skin" prefix of strid.
                if (res.strid.StartsWith("shard_skin", System.StringComparison.Ordinal))
                {
                    // Skin shard icons come from the skins table, indexed by the matching config's
                    // type_id, not from a Resources sprite.
                    for (int j = 0; j < ConfigManager.resourcetypes.Length; j++)
                    {
                        if (ConfigManager.resourcetypes[j].strid.Equals(res.strid) && ConfigManager.resourcetypes[j].type.Equals("shard_skin"))
                        {
                            item.transform.Find("Image").FindChild("Image").GetComponent<Image>().sprite = ConfigManager.skins[ConfigManager.resourcetypes[j].type_id].head;
                        }
                    }
                }
                else
                {
                    // Other resources load their icon from Resources at "backpack/" plus the
                    // English name.
                    item.transform.Find("Image").FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("backpack/" + ConfigManager.resourcetypes[i].name_en);
                }
                item.transform.Find("Text").GetComponent<Text>().text = "X " + res.number;
            }
        }
        
        // Grows the content to hold every row, each item_height plus 10 units of spacing. With
        // item_height 100 and 3 rows the height becomes 330, unless the original height is already
        // larger.
        if (contentSize.y <= lineNums * (item_height + 10))
        {
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, lineNums * (item_height + 10));
        }
        else
        {
            content.GetComponent<RectTransform>().sizeDelta = contentSize;
        }
        #endregion
    }

    /// <summary>
    /// 碎片详情
    /// </summary>
    private void ShowDetail(int index, Resourcetypes res, int number, string strid)
    {
        // Each call instantiates a new detail popup, and SetPerfabDefault parents it under this
        // panel.
        detailPanel = Instantiate(Resources.Load("Perfabs/SuiPianDetailPanel")) as GameObject;
        SetPerfabDefault(detailPanel);
        if (res.strid.StartsWith("shard_skin", System.StringComparison.Ordinal))
        {
            for (int i = 0; i < ConfigManager.resourcetypes.Length; i++)
            {
                if (ConfigManager.resourcetypes[i].strid.Equals(res.strid) && ConfigManager.resourcetypes[i].type.Equals("shard_skin"))
                {
                    detailPanel.transform.Find("avatar").GetComponent<Image>().sprite = ConfigManager.skins[ConfigManager.resourcetypes[i].type_id].head;
                }
            }
        }
        else
        {
            detailPanel.transform.Find("avatar").GetComponent<Image>().sprite = Resources.Load<Sprite>("backpack/" + res.name_en);
        }
        detailPanel.transform.Find("title").GetComponent<Text>().text = res.name_zh;
        detailPanel.transform.Find("content").GetComponent<Text>().text = res.introduction_zh;
        
        //合成
        if (number >= 10)
        {
            // Compounding needs at least 10 shards. Below that, the button is disabled and shows
            // the enableBtn sprite.
            detailPanel.transform.Find("Compound").GetComponent<Button>().onClick.AddListener(delegate
            {
                CommonAudioMgr.Instance.PlayButton();
                CompoundSuipian(index, res, number, strid);
            });
        }
        else
        {
            detailPanel.transform.Find("Compound").GetComponent<Button>().enabled = false;
            detailPanel.transform.Find("Compound").GetComponent<Image>().sprite = enableBtn;
        }
        //关闭按钮
        detailPanel.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            CloseDetail();
        });
    }

    private void SellSuipian(int index, Resourcetypes res, int number, string strid)
    {
        // The detail popup is destroyed before the sell popup opens, so only one of the two is
        // shown.
        if (detailPanel != null)
        {
            Destroy(detailPanel);
        }
        sellPanel = Instantiate(Resources.Load("Perfabs/SellSuiPianPanel")) as GameObject;
        SetPerfabDefault(sellPanel);

        sellPanel.transform.Find("nums").GetComponent<Text>().text = "1";
        sellPanel.transform.Find("price").GetComponent<Text>().text = string.Empty + res.sell_price;
        sellPanel.transform.Find("jia").GetComponent<Button>().onClick.AddListener(delegate
        {
            CommonAudioMgr.Instance.PlayButton();
            // Keeps the quantity between 1 and the owned number. The price text shows nums times
            // sell_price, so 3 items at 5 each shows 15.
            if (nums >= number) return;
            nums++;
            sellPanel.transform.Find("nums").GetComponent<Text>().text = nums + string.Empty;
            sellPanel.transform.Find("price").GetComponent<Text>().text = (nums * res.sell_price) + string.Empty;
        });
        sellPanel.transform.Find("jian").GetComponent<Button>().onClick.AddListener(delegate
        {
            CommonAudioMgr.Instance.PlayButton();
            if (nums <= 1) return;
            nums--;
            sellPanel.transform.Find("nums").GetComponent<Text>().text = nums + string.Empty;
            sellPanel.transform.Find("price").GetComponent<Text>().text = (nums * res.sell_price) + string.Empty;
        });
        sellPanel.transform.Find("MaxNums").GetComponent<Button>().onClick.AddListener(delegate
        {
            CommonAudioMgr.Instance.PlayButton();
            nums = number;
            sellPanel.transform.Find("nums").GetComponent<Text>().text = number + string.Empty;
            sellPanel.transform.Find("price").GetComponent<Text>().text = (number * res.sell_price) + string.Empty;
        });
        sellPanel.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            CloseSell();
        });
        sellPanel.transform.Find("sell").GetComponent<Button>().onClick.AddListener(delegate
        {
            Utils.ShowLoading();
            // The request sends the value of nums at the time of the click. On code 200 the user
            // is reloaded, the index panel is refreshed and the grid is rebuilt. The popup closes
            // in either case.
            StartCoroutine(NetWorkUtils.SellGoods(nums, strid, delegate (string response)
            {
                Utils.CloseLoading();
                CommonAudioMgr.Instance.PlayBuy();
                JsonData jd = JsonMapper.ToObject(response);
                int code = (int)jd["code"];
                if (code == 200)
                {
                    Utils.ShowDialogCommon(Localization.Instance.SellSuccess, GameObject.Find("MainCanvas"), null);
                    ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
                    GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
                    UpdateBackpack();
                }
                else
                {
                    Utils.ShowDialogCommon(Localization.Instance.SellFail, GameObject.Find("MainCanvas"), null);
                }
                CloseSell();
            }));
        });
    }

    private void CompoundSuipian(int index, Resourcetypes res, int number, string strid)
    {
        if (detailPanel != null)
        {
            Destroy(detailPanel);
        }
        compoundPanel = Instantiate(Resources.Load("Perfabs/CompoundPanel")) as GameObject;
        SetPerfabDefault(compoundPanel);

        shardNums = 0;

        // Each compound unit costs 10 shards, so 37 owned shards allow 3 units and the count can
        // reach at most 30.
        int shards = number / 10;

        compoundPanel.transform.Find("nums").GetComponent<Text>().text = "0";
        compoundPanel.transform.Find("price").GetComponent<Text>().text = "0";
        compoundPanel.transform.Find("MaxNums").GetComponent<Button>().onClick.AddListener(delegate
        {
            CommonAudioMgr.Instance.PlayButton();
            // MaxNums jumps straight to the largest multiple of 10 owned. The price text shows the
            // unit count, shardNums / 10.
            shardNums = shards * 10;
            compoundPanel.transform.Find("nums").GetComponent<Text>().text = (shards * 10) + string.Empty;
            compoundPanel.transform.Find("price").GetComponent<Text>().text = shards + string.Empty;
        });
        compoundPanel.transform.Find("jia").GetComponent<Button>().onClick.AddListener(delegate
        {
            CommonAudioMgr.Instance.PlayButton();
            if (shardNums >= shards * 10) return;
            shardNums += 10;
            compoundPanel.transform.Find("nums").GetComponent<Text>().text = shardNums + string.Empty;
            compoundPanel.transform.Find("price").GetComponent<Text>().text = (shardNums / 10) + string.Empty;
        });
        compoundPanel.transform.Find("jian").GetComponent<Button>().onClick.AddListener(delegate
        {
            CommonAudioMgr.Instance.PlayButton();
            // jian stops at 10, so the count cannot be lowered back to 0. It starts at 0 and is
            // raised by jia or MaxNums.
            if (shardNums <= 10) return;
            shardNums -= 10;
            compoundPanel.transform.Find("nums").GetComponent<Text>().text = shardNums + string.Empty;
            compoundPanel.transform.Find("price").GetComponent<Text>().text = (shardNums / 10) + string.Empty;
        });
        compoundPanel.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            CloseCompound();
        });
        compoundPanel.transform.Find("compound_btn").GetComponent<Button>().onClick.AddListener(delegate
        {
            CommonAudioMgr.Instance.PlayButton();
            // A count below 10 means no unit has been chosen, so no request is sent.
            if (shardNums < 10)
            {
                Utils.ShowDialogCommon("合成数量不能为0!", GameObject.Find("MainCanvas"), null);
                return;
            }
            Utils.ShowLoading();
            // shardNums / 10 is evaluated when the request starts, before CloseCompound in the
            // callback resets shardNums to 0.
            StartCoroutine(NetWorkUtils.CompoundShard(shardNums / 10, strid, delegate (string response)
            {
                Utils.CloseLoading();
                CloseCompound();
                CommonAudioMgr.Instance.PlayBuy();
                JsonData jd = JsonMapper.ToObject(response);
                int code = (int)jd["code"];
                if (code == 200)
                {
                    Utils.ShowDialogCommon("合成成功！", GameObject.Find("MainCanvas"), null);
                    shardNums = 0;
                    // After success the user data is fetched again, so the index panel and the
                    // universal shard check in UpdateBackpack see the new values.
                    ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
                    GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
                    UpdateBackpack();
                }
                else
                {
                    Utils.ShowDialogCommon("合成失败！", GameObject.Find("MainCanvas"), null);
                }
            }));
        });
    }

    private void UpdateBackpack()
    {
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject child = content.transform.GetChild(i).gameObject;
            Destroy(child);
        }
        itemList.Clear();

        // The universal shard cell is created before the goods request, so it comes first in the
        // grid.
        if (ConfigManager.user.innerUser.universal_shard > 0)
        {
            CreateUniversalShard();
        }

        StartCoroutine(NetWorkUtils.GetMyGoods(delegate (string response)
                {
                    // The response replaces backpack, which the cell click handlers read by index.
                    backpack = JSON.Parse<Backpack>(response);
                    Utils.CloseLoading();
                    if (backpack.resources.Length > 0)
                    {
                        nullImg.SetActive(false);
                        goods_nums = backpack.resources.Length;
                        int number = goods_nums;
                        if (ConfigManager.user.innerUser.universal_shard > 0)
                        {
                            number = goods_nums + 1;
                        }
                        // Rows hold six cells each: 7 cells give 7 / 6 + 1 = 2 rows, and 12 cells
                        // give 3 rows.
                        lineNums = number / 6 + 1;

                        for (int i = 0; i < goods_nums; i++)
                        {
                            // chest_free entries get no cell but keep their index, so the names of
                            // later cells still match positions in backpack.resources.
                            if (!backpack.resources[i].strid.Equals("chest_free"))
                            {
                                CreateItem(i, backpack.resources[i]);
                            }
                        }
                    }
                    else if (ConfigManager.user.innerUser.universal_shard < 1)
                    {
                        // The empty image shows only when there are neither goods nor universal
                        // shards.
                        nullImg.SetActive(true);
                    }
                    else
                    {
                        nullImg.SetActive(false);
                    }

                }));
    }

    /// <summary>
    /// 关闭详情
    /// </summary>
    public void CloseDetail()
    {
        nums = 1;
        CommonAudioMgr.Instance.PlayButton();
        Utils.DisappearBlackMaskPanel(transform);
        Destroy(detailPanel);
    }

    /// <summary>
    /// 关闭出售详情
    /// </summary>
    public void CloseSell()
    {
        nums = 1;
        CommonAudioMgr.Instance.PlayButton();
        Utils.DisappearBlackMaskPanel(transform);
        Destroy(sellPanel);
    }

    /// <summary>
    /// 关闭合成窗口
    /// </summary>
    public void CloseCompound()
    {
        shardNums = 0;
        CommonAudioMgr.Instance.PlayButton();
        Utils.DisappearBlackMaskPanel(transform);
        Destroy(compoundPanel);
    }

    private void ShowUniversal()
    {
        // The universal shard dialog hides its use button and closes by destroying itself, without
        // touching the black mask.
        GameObject useDialog = Instantiate(Resources.Load("Perfabs/UIPerfabs/use_dialog")) as GameObject;
        SetPerfabDefault(useDialog);

        useDialog.transform.Find("avatar").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/wannengsuipian");
        useDialog.transform.Find("title").GetComponent<Text>().text = "万能碎片";
        useDialog.transform.Find("content").GetComponent<Text>().text = "可以替代任何英雄的碎片进行使用,不可出售！";
        useDialog.transform.Find("use").gameObject.SetActive(false);
        useDialog.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            CommonAudioMgr.Instance.PlayButton();
            Destroy(useDialog);
        });
    }
    /// <summary>
    /// 设置加载的预制体的默认属性
    /// </summary>
    private void SetPerfabDefault(GameObject panel)
    {
        // Parents the popup under this panel, resets its scale and centers it at the local origin.
        panel.transform.SetAsLastSibling();
        panel.transform.parent = transform;
        panel.transform.localScale = new Vector2(1, 1);
        panel.transform.localPosition = new Vector3(0, 0, 0);
    }
}
