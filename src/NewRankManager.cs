/*
 * Drives a leaderboard panel with two independent selections: a game mode (normal, ta, moba) and a
 * period (week, month). Each button handler changes one selection. SetBtnStatus then highlights
 * the chosen buttons and maps the pair to a ranking key. SetRakingData fetches that key's ranking
 * in a coroutine, grows or shrinks a pool of row objects to the result count, and fills each row.
 * OnEnable resets to normal/week and must call InitScroll before any fetch, because row creation
 * needs the prefab and sizes it loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using static UserModel;

public class NewRankManager : MonoBehaviour
{

    /// <summary>
    /// Rows in display order. Each row's name is its index, which SetUserData parses to pick medal
    /// sprites. After each non-empty result its length matches that result's count.
    /// </summary>
    public List<GameObject> itemList = new List<GameObject>();

    /// <summary>
    /// Compared with Equals in several methods, so only these exact lowercase strings select a
    /// branch.
    /// </summary>
    private string gameMode = "normal";
    private string timeMode = "week";

    public Button btn_back;

    /// <summary>
    /// Found lazily by GetInstance and kept afterwards.
    /// </summary>
    private static NewRankManager manager;

    /// <summary>
    /// 每周最高分-普通模式
    /// </summary>
    private string normal_week_score_max = "normal_week_score_max";
    /// <summary>
    /// 每月最高分-普通模式
    /// </summary>
    private string normal_month_score_max = "normal_month_score_max";
    /// <summary>
    /// 每周胜利次数-TA模式
    /// </summary>
    private string ta_week_win_count = "ta_week_win_count";
    /// <summary>
    /// 每月胜利次数-TA模式
    /// </summary>
    private string ta_month_win_count = "ta_month_win_count";
    /// <summary>
    /// 每周胜利次数-MOBA模式
    /// </summary>
    private string moba_week_win_count = "moba_week_win_count";
    /// <summary>
    /// 每月胜利次数-MOBA模式
    /// </summary>
    private string moba_month_win_count = "moba_month_win_count";

    /// <summary>
    /// Passed with begain (0 and never changed in this class) on every GetRank call. It is public
    /// static, so one value is shared across all instances.
    /// </summary>
    public static int n = 20;
    /// <summary>
    /// Returns the NewRankManager that is active in the scene, with its transform and serialized
    /// buttons.
    /// </summary>
    public static NewRankManager GetInstance()
    {
        if (manager == null)
        {
            manager = FindObjectOfType<NewRankManager>();
        }
        return manager;
    }

    [SerializeField]
    public GameObject month_btn;
    [SerializeField]
    public GameObject week_btn;
    public GameObject normal_btn;
    public GameObject ta_btn;
    public GameObject moba_btn;
    public GameObject scrollRect;
    public GameObject content;
    /// <summary>
    /// Loaded in InitScroll and cloned for each new row.
    /// </summary>
    GameObject rank_item;
    /// <summary>
    /// Content size captured in InitScroll, used as the minimum content size.
    /// </summary>
    Vector2 contentSize;
    /// <summary>
    /// Row height taken from the content's GridLayoutGroup cell size, not from the prefab.
    /// </summary>
    float rank_item_height;
    int begain = 0;

    /// <summary>
    /// Empty until SetBtnStatus runs once; it then holds one of the six key strings.
    /// </summary>
    string choose_gamemode;

    /// <summary>
    /// Last parsed response. DynamicCreateItem reads its user count, so it must be set before that
    /// call.
    /// </summary>
    RankUser rank;

    // Use this for initialization
    void Start()
    {
        scrollRect.transform.position = new Vector3(scrollRect.transform.position.x, scrollRect.transform.position.y, 0f);
        startScrollY = transform.FindChild("ScrollRect").transform.position.y;
    }

    private void OnEnable()
    {
        // Removes the background's gesture while the panel is enabled. OnDisable adds it back, so
        // each enable is paired with a disable.
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();

        gameMode = "normal";
        timeMode = "week";
        // Runs before NormalGame, because a fetched result is turned into rows that need
        // rank_item, contentSize and rank_item_height.
        InitScroll();
        SetBtnStatus();
        // Sets normal again, recomputes the key and starts the first fetch for normal/week.
        NormalGame();
    }

    private void OnDisable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
    }

    void SetScrollY()
    {
        // Called after every response. It puts the content's vertical anchored position back to 0,
        // so a new list does not keep the previous scroll. The x value comes from the scrollRect's
        // anchored position, not the content's own.
        content.GetComponent<RectTransform>().anchoredPosition = new Vector2(scrollRect.GetComponent<RectTransform>().anchoredPosition.x, 0);
    }

    /// <summary>
    /// The five selection handlers each change one selection and keep the other. SetBtnStatus must
    /// run before SetRakingData so that choose_gamemode matches the new pair.
    /// </summary>
    public void NormalGame()
    {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        gameMode = "normal";
        SetBtnStatus();
        SetRakingData();
    }


    public void TaGame()
    {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        gameMode = "ta";
        SetBtnStatus();
        SetRakingData();
    }

    public void MobaGame()
    {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        gameMode = "moba";
        SetBtnStatus();
        SetRakingData();
    }

    public void WeekRank()
    {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        timeMode = "week";
        SetBtnStatus();
        SetRakingData();
    }

    public void MonthRank()
    {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        timeMode = "month";
        SetBtnStatus();
        SetRakingData();
    }

    /// <summary>
    /// The selected button in each group is scaled to 1.2, tinted white and moved to the last
    /// sibling, so it draws over its neighbours. The others return to scale 1 and light grey (about
    /// 225/255 per channel).
    /// </summary>
    public void SetBtnStatus()
    {
        if (timeMode.Equals("week"))
        {
            week_btn.GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
            week_btn.GetComponent<Button>().image.color = Color.white;
            week_btn.transform.SetAsLastSibling();

            month_btn.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
            month_btn.GetComponent<Button>().image.color = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1);
        }
        else
        {
            month_btn.GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
            month_btn.GetComponent<Button>().image.color = Color.white;
            month_btn.transform.SetAsLastSibling();

            week_btn.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
            week_btn.GetComponent<Button>().image.color = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1);
        }

        if (gameMode.Equals("normal"))
        {
            normal_btn.GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
            normal_btn.GetComponent<Button>().image.color = Color.white;
            normal_btn.transform.SetAsLastSibling();

            ta_btn.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
            ta_btn.GetComponent<Button>().image.color = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1);

            moba_btn.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
            moba_btn.GetComponent<Button>().image.color = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1);

        }
        else if (gameMode.Equals("ta"))
        {
            ta_btn.GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
            ta_btn.GetComponent<Button>().image.color = Color.white;
            ta_btn.transform.SetAsLastSibling();

            normal_btn.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
            normal_btn.GetComponent<Button>().image.color = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1);

            moba_btn.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
            moba_btn.GetComponent<Button>().image.color = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1);

        }
        else if (gameMode.Equals("moba"))
        {
            moba_btn.GetComponent<RectTransform>().localScale = new Vector2(1.2f, 1.2f);
            moba_btn.GetComponent<Button>().image.color = Color.white;
            moba_btn.transform.SetAsLastSibling();

            normal_btn.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
            normal_btn.GetComponent<Button>().image.color = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1);

            ta_btn.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
            ta_btn.GetComponent<Button>().image.color = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1);

        }

        // Only the six exact pairs set a key. For any other string choose_gamemode keeps its
        // previous value. For example, month plus ta gives "ta_month_win_count".
        if (timeMode.Equals("week") && gameMode.Equals("normal"))
        {
            choose_gamemode = normal_week_score_max;
        }
        else if (timeMode.Equals("week") && gameMode.Equals("ta"))
        {
            choose_gamemode = ta_week_win_count;
        }
        else if (timeMode.Equals("week") && gameMode.Equals("moba"))
        {
            choose_gamemode = moba_week_win_count;
        }
        else if (timeMode.Equals("month") && gameMode.Equals("normal"))
        {
            choose_gamemode = normal_month_score_max;
        }
        else if (timeMode.Equals("month") && gameMode.Equals("ta"))
        {
            choose_gamemode = ta_month_win_count;
        }
        else if (timeMode.Equals("month") && gameMode.Equals("moba"))
        {
            choose_gamemode = moba_month_win_count;
        }
    }

    /// <summary>
    /// The loading indicator is shown under this panel and closed when the callback runs. Only code
    /// 200 with at least one user shows the list; a failed code or an empty list hides the scroll
    /// view instead.
    /// </summary>
    public void SetRakingData()
    {
        Utils.ShowParentLoading(transform);
        StartCoroutine(NetWorkUtils.GetRank(choose_gamemode, begain, n, (string response) =>
        {
            Utils.CloseLoading();
            rank = JsonToObject.RankToObject(response);
            if (rank.code == 200)
            {
                if (rank.userCount.Count > 0)
                {
                    scrollRect.SetActive(true);
                    // Resizes the pool first, so itemList[i] exists for every user index in the
                    // loop below. Example: 20 old rows and 7 users destroy the last 13.
                    DynamicCreateItem(itemList.Count, rank.userCount.Count);
                    for (int i = 0; i < rank.userCount.Count; i++)
                    {
                        SetUserData(itemList[i], rank.userCount[i]);
                    }
                }
                else
                {
                    scrollRect.SetActive(false);
                }
            }
            else
            {
                scrollRect.SetActive(false);
            }
            SetScrollY();
        }));
    }

    /// <summary>
    /// Destroys from the end when shrinking. Removing the last index each time keeps the next index
    /// valid. When growing, each clone is named oldNums + i, so names stay equal to list positions.
    /// </summary>
    public void DynamicCreateItem(int oldNums, int newNums)
    {
        if (oldNums > newNums) // destroy the extra items
        {
            int delta = oldNums - newNums;
            int length = itemList.Count;
            for (int i = 0; i < delta; i++)
            {
                if (itemList[length - 1 - i] != null)
                {
                    GameObject.Destroy(itemList[length - 1 - i]);
                    itemList.RemoveAt(length - 1 - i);
                }
            }
        }
        else   // create new items for scrollrect
        {
            int delta = newNums - oldNums;
            for (int i = 0; i < delta; i++)
            {
                GameObject item = GameObject.Instantiate(rank_item) as GameObject;
                item.name = "" + (oldNums + i);
                itemList.Add(item);
                // Setting transform.parent keeps the world transform, so localScale is reset to 1
                // to undo any scale picked up from the new parent.
                item.transform.parent = content.transform;
                item.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        // Content height becomes the larger of the captured size and users × cell height. With
        // cells of 100 and an original height of 900, 7 users keep 900 and 20 users give 2000.
        if (contentSize.y <= rank.userCount.Count * rank_item_height)
        {
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, rank.userCount.Count * rank_item_height);
        }
        else
        {
            content.GetComponent<RectTransform>().sizeDelta = contentSize;
        }
    }

    /// <summary>
    /// Runs on every OnEnable, so contentSize is read again from the content's size at that moment.
    /// </summary>
    void InitScroll()
    {
        contentSize = content.GetComponent<RectTransform>().sizeDelta;
        rank_item = Resources.Load("Perfabs/UIPerfabs/rank_item") as GameObject;
        rank_item_height = content.GetComponent<GridLayoutGroup>().cellSize.y;
    }

    public void SetUserData(GameObject go, User user)
    {
        // The row's name is its rank position (0 for first), set by DynamicCreateItem. int.Parse
        // throws if the name is not a number.
        int index = int.Parse(go.name);
        Image img_rank_small = go.transform.Find("rank_small_grade").GetComponent<Image>();
        Image img_pic = go.transform.Find("rank_header").GetChild(0).GetComponent<Image>();
        // An avatar that is null or empty falls back to the "Mushroom" sprite in the same folder.
        if (user.avatar == null || user.avatar.Equals(string.Empty))
        {
            img_pic.sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/" + "Mushroom");
        }
        else
        {
            img_pic.sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/" + user.avatar);
        }
        Text tex_name = go.transform.Find("rank_name").GetComponent<Text>();
        // Exactly one of the three stat groups is shown for the current game mode, and the period
        // picks the weekly or monthly fields. Normal mode shows a score and a kill count; ta and
        // moba show a win count.
        if (gameMode.Equals("normal"))
        {
            go.transform.Find("normal").gameObject.SetActive(true);
            go.transform.Find("ta").gameObject.SetActive(false);
            go.transform.Find("moba").gameObject.SetActive(false);
            Text tex_swn = go.transform.Find("normal").Find("sweet_nums").GetComponent<Text>();
            Text tex_skn = go.transform.Find("normal").Find("skill_nums").GetComponent<Text>();

            if (timeMode.Equals("week"))
            {
                tex_swn.text = "" + user.innerUser.normal_week_score_max;
                tex_skn.text = "" + user.innerUser.normal_week_kill_max;
            }
            else
            {
                tex_swn.text = "" + user.innerUser.normal_month_score_max;
                tex_skn.text = "" + user.innerUser.normal_month_kill_max;
            }
        }
        else if (gameMode.Equals("ta"))
        {
            go.transform.Find("normal").gameObject.SetActive(false);
            go.transform.Find("ta").gameObject.SetActive(true);
            go.transform.Find("moba").gameObject.SetActive(false);

            Text tex_times = go.transform.Find("ta").Find("times").GetComponent<Text>();

            if (timeMode.Equals("week"))
            {
                tex_times.text = "" + user.innerUser.ta_week_win_count;
                print("--------------------ta_week_win_count:" + user.innerUser.ta_week_win_count);
            }
            else
            {
                tex_times.text = "" + user.innerUser.ta_month_win_count;
                print("--------------------ta_month_win_count:" + user.innerUser.ta_month_win_count);
            }
        }
        else if (gameMode.Equals("moba"))
        {
            go.transform.Find("normal").gameObject.SetActive(false);
            go.transform.Find("ta").gameObject.SetActive(false);
            go.transform.Find("moba").gameObject.SetActive(true);

            Text tex_times = go.transform.Find("moba").Find("times").GetComponent<Text>();

            if (timeMode.Equals("week"))
            {
                tex_times.text = "" + user.innerUser.moba_week_win_count;
            }
            else
            {
                tex_times.text = "" + user.innerUser.moba_month_win_count;
            }

        }
        Text tex_rank = go.transform.Find("rank_grade").GetComponent<Text>();

        tex_name.text = user.nickname;
        tex_rank.text = "" + user.innerUser.level;

        // The top three rows get numbered medal sprites and a matching background. Every other row
        // keeps its default background, and its small rank image is made fully transparent through
        // alpha 0.
        switch (index)
        {
            case 0:
                img_rank_small.sprite = Resources.Load<Sprite>("rankUI/1");
                go.GetComponent<Image>().sprite = Resources.Load<Sprite>("rankUI/1st");
                break;
            case 1:
                img_rank_small.sprite = Resources.Load<Sprite>("rankUI/2");
                go.GetComponent<Image>().sprite = Resources.Load<Sprite>("rankUI/2nd");
                break;
            case 2:
                img_rank_small.sprite = Resources.Load<Sprite>("rankUI/3");
                go.GetComponent<Image>().sprite = Resources.Load<Sprite>("rankUI/3rd");
                break;
            default:
                img_rank_small.color = new Color(255, 255, 255, 0);
                break;
        }
    }

    public void CloseRank()
    {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        // Deactivating the panel triggers OnDisable, which restores the background gesture.
        gameObject.SetActive(false);
    }

    float back_x;
    float timing_x;
    float limit_x;
    float normal_x;
    float week_y;
    float month_y;
    float startScrollY;
}
