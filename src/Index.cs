/*
 * Runs a Unity menu screen that keeps its rank, shop, start and feedback panels off-screen and
 * slides them into view with iTween moves. InitGame must run first: it looks up the panels by name
 * and parks them, and the open and close methods tween those same references. InitStart builds the
 * start screen. It makes one worm entry for each visible worm type, pairs each with the player's
 * matching worm, adds six skill slots, and wires the selection buttons. The worm-type buttons
 * share the worm_type field, and switching type destroys the entries listed for the previous type.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Index : MonoBehaviour
{
    public GameObject feedbackPanel;
    private InputField input;
    private GameObject indexPanel, rankPanel, shopPanel;
    public Canvas indexCanvans, rankCanvans, shopCanvans;

    public GameObject starPanel;

    private Button btn_start_earth, btn_start_caterpillar, btn_start_slug;
    public GameObject start_worm_item;
    /// <summary>
    /// Worm entries are named by their index ("0", "1", …), so an entry's position in this list
    /// matches its name. Both the click handler and RemoveItem rely on that match.
    /// </summary>
    public List<GameObject> startWormItems0 = new List<GameObject>();
    public List<GameObject> startWormItems1 = new List<GameObject>();
    public List<GameObject> startWormItems2 = new List<GameObject>();
    /// <summary>
    /// Holds one entry for each visible worm type, in the same order as startWormItems0.
    /// </summary>
    private List<CanUseWormStruct> userWormList = new List<CanUseWormStruct>();
    public float start_worm_item_height;
    public Vector2 start_worm_item_localpos;
    private GameObject scrollRect;
    private GameObject content;
    public Vector2 contentSize;
    /// <summary>
    /// Selects the active worm tab: 0 is earth, 1 is caterpillar and 2 is slug, matching the three
    /// tab buttons.
    /// </summary>
    private int worm_type = 0;
    //默认为0

    public GameObject start_right_item;
    public List<GameObject> startRightItems = new List<GameObject>();
    public float start_right_item_height;
    public Vector2 start_right_item_localpos;
    public Vector2 contentSize_right;
    private GameObject scrollRectRight;
    private GameObject contentRight;
    /// <summary>
    /// Only one sprite is added here, in InitStart.
    /// </summary>
    List<Sprite> skillLists = new List<Sprite>();

    private Button btn_start_back;
    private Slider slider_speed, slider_magnetic;
    private Image start_attribute_left1, start_attribute_left2;
    private Image start_center_big_img;

    //游戏开始


    void Start()
    {
    }

    public void StartGames()
    {
    }



    public void InitGame()
    {
        // Looking up panels by name means they must be present and active in the scene, or Find
        // returns null and the lines below throw.
        indexPanel = GameObject.Find("IndexPanel");
        rankPanel = GameObject.Find("RankPanel");
        shopPanel = GameObject.Find("ShopPanel");
        starPanel = GameObject.Find("StartPanel");
        feedbackPanel = GameObject.Find("feedback");
        // Moving a panel to y = -Screen.height puts it one screen height below the origin, out of
        // view. The open methods later tween y back to 0.
        rankPanel.transform.position = new Vector3(0, -Screen.height);
        shopPanel.transform.position = new Vector3(0, -Screen.height);
        starPanel.transform.position = new Vector3(0, -Screen.height);


        // The feedback panel is parked above the screen. With Screen.height 1080 and a panel 400
        // tall, y = 1080 + 200 + 50 = 1330. CloseFeedBackView uses the same formula, so closing
        // returns it to this spot.
        feedbackPanel.transform.position = new Vector3(Screen.width / 2, Screen.height + feedbackPanel.GetComponent<RectTransform>().rect.height / 2 + 50);


    }

    public void loadSence()
    {

        // Starts loading the scene asynchronously. The returned operation is not kept.
        SceneManager.LoadSceneAsync("GameScene");

    }

    public void StartRank()
    {
        // Raising the canvas sorting order to 100 draws the rank canvas over lower-ordered
        // canvases while it slides in.
        rankCanvans.sortingOrder = 100;
        ItweenMove(rankPanel, 0, 0);
    }


    public void CloseGame()
    {
        // A single-mode load, which replaces the current scene with "IndexStart".
        SceneManager.LoadScene("IndexStart");

    }

    public void ShowFeedBackView()
    {

        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.easeInOutExpo);
        ht.Add("time", 0.6f);
        ht.Add("loopType", "none");
        // Screen.width / 2 is integer division, so an odd width such as 1081 gives 540.
        ht.Add("x", Screen.width / 2);
        ht.Add("y", Screen.height / 2);
        ht.Add("z", 0);
        iTween.MoveTo(feedbackPanel, ht);
    }

    public void CloseFeedBackView()
    {
        ItweenMove(feedbackPanel, Screen.width / 2, Screen.height + feedbackPanel.GetComponent<RectTransform>().rect.height / 2 + 50);
    }

    public void OpenShop()
    {
        // Only y is tweened here, so the shop keeps its current x while rising from its parked
        // position to 0.
        shopCanvans.sortingOrder = 100;
        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.easeInOutExpo);
        ht.Add("time", 0.6f);
        ht.Add("loopType", "none");
        ht.Add("y", 0);
        iTween.MoveTo(shopPanel, ht);
    }

	/// <summary>
	/// A shared helper that tweens obj to (x, y, 0) over 0.6 s. No easeType is passed, so iTween
	/// falls back to its default easing. x and y are objects because they are passed straight into
	/// the iTween hashtable.
	/// </summary>
	public void ItweenMove(GameObject obj, object x, object y)
	{
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.6f);
		ht.Add("loopType", "none");
		ht.Add("x", x);
		ht.Add("y", y);
		ht.Add("z", 0);
		iTween.MoveTo(obj, ht);
	}


    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    private void InitStart()
    {
        // Fetched once here and used below to pair each worm type with the player's own worm
        // record.
        MyWormStruct myWorms = NetWorkUtils.GetMyWorms();
        scrollRect = GameObject.Find("StartScrollRect");
        content = GameObject.Find("StartGrid");
        start_worm_item = Resources.Load("Perfabs/WormItemPanel") as GameObject;
        btn_start_back = GameObject.Find("btn_start_back").GetComponent<Button>();


        btn_start_earth = GameObject.Find("btn_earch").GetComponent<Button>();
        btn_start_caterpillar = GameObject.Find("btn_caterpillar").GetComponent<Button>();
        btn_start_slug = GameObject.Find("btn_slug").GetComponent<Button>();

        // The worm-type panel is hidden after its three buttons are found, because GameObject.Find
        // does not return inactive objects.
        GameObject.Find("WormTypePanel").SetActive(false);
        // The prefab's height and local position are read once and used for every entry.
        // CreateStartWormItem sizes the scroll content from this height.
        start_worm_item_height = start_worm_item.GetComponent<RectTransform>().rect.height;
        start_worm_item_localpos = start_worm_item.transform.localPosition;
        start_center_big_img = GameObject.Find("start_cent_big_img").GetComponent<Image>();

        contentSize = content.GetComponent<RectTransform>().sizeDelta;
        //start button 声明
        btn_start_back.onClick.AddListener(delegate ()
        {

            ItweenMove(starPanel, 0, -Screen.height);

        });
        // Each tab handler returns early if its type is already selected. Otherwise it turns its
        // own icon green and the others yellow, destroys the entries of the previously selected
        // type through RemoveItem, and then records the new type. Updating worm_type last is what
        // lets the switch see the old value.
        btn_start_earth.onClick.AddListener(delegate ()
        {

            if (worm_type == 0)
            {
                return;
            }

            btn_start_earth.image.sprite = Resources.Load<Sprite>("startUI/earth_green");
            btn_start_caterpillar.image.sprite = Resources.Load<Sprite>("startUI/caterpillar_yellow");
            btn_start_slug.image.sprite = Resources.Load<Sprite>("startUI/slug_yellow");

            switch (worm_type)
            {
                case 1:
                    RemoveItem(startWormItems1, 1);
                    break;
                case 2:
                    RemoveItem(startWormItems2, 2);
                    break;
            }
            worm_type = 0;
        });

        btn_start_caterpillar.onClick.AddListener(delegate ()
        {

            if (worm_type == 1)
            {
                return;
            }

            btn_start_earth.image.sprite = Resources.Load<Sprite>("startUI/earth_yellow");
            btn_start_caterpillar.image.sprite = Resources.Load<Sprite>("startUI/caterpillar_green");
            btn_start_slug.image.sprite = Resources.Load<Sprite>("startUI/slug_yellow");

            switch (worm_type)
            {
                case 0:
                    RemoveItem(startWormItems0, 0);
                    break;
                case 2:
                    RemoveItem(startWormItems2, 2);
                    break;
            }

            worm_type = 1;
        });


        btn_start_slug.onClick.AddListener(delegate ()
        {

            if (worm_type == 2)
            {
                return;
            }

            btn_start_earth.image.sprite = Resources.Load<Sprite>("startUI/earth_yellow");
            btn_start_caterpillar.image.sprite = Resources.Load<Sprite>("startUI/caterpillar_yellow");
            btn_start_slug.image.sprite = Resources.Load<Sprite>("startUI/slug_green");

            switch (worm_type)
            {
                case 0:
                    RemoveItem(startWormItems0, 0);
                    break;
                case 1:
                    RemoveItem(startWormItems1, 1);
                    break;
            }
            worm_type = 2;
        });

        //right point

        scrollRectRight = GameObject.Find("StartScrollRect_right");
        contentRight = GameObject.Find("StartGrid_right");
        start_right_item = Resources.Load("Perfabs/SkillPanel") as GameObject;
        start_right_item_height = start_right_item.GetComponent<RectTransform>().rect.height;
        start_right_item_localpos = start_right_item.transform.localPosition;
        contentSize_right = contentRight.GetComponent<RectTransform>().sizeDelta;

        // Makes the skill cells square at one sixth of the canvas height. For a canvas 1080 tall
        // that is 180 × 180.
        var height = indexCanvans.GetComponent<RectTransform>().sizeDelta.y / 6;
        contentRight.GetComponent<GridLayoutGroup>().cellSize = new Vector2(height, height);

        skillLists.Add(Resources.Load<Sprite>("startUI/ring_green"));

        slider_speed = GameObject.Find("slider_speed").GetComponent<Slider>();
        slider_magnetic = GameObject.Find("slider_magnetic").GetComponent<Slider>();

        start_attribute_left1 = GameObject.Find("start_attribute_left1").GetComponent<Image>();
        start_attribute_left2 = GameObject.Find("start_attribute_left2").GetComponent<Image>();


        Button wxLogin = GameObject.Find("btn_start_center").GetComponent<Button>();
        wxLogin.onClick.AddListener(delegate ()
        {
        });
        Button chatButton = GameObject.Find("btn_start_wxlogin").GetComponent<Button>();
        chatButton.onClick.AddListener(delegate ()
        {
            // The button found as "btn_start_wxlogin" leaves this scene for "ChatScene".
            SceneManager.LoadScene("ChatScene");
        });


        slider_speed.value = 5;
        slider_magnetic.value = 6;

        //开始调用获取的worm数据
        int i = 0;
        // Only types with visible == 1 get an entry. The counter i advances only for those
        // entries, so the names stay contiguous from "0" even when hidden types are skipped.
        foreach (Wormtype _wormtype in ConfigManager.wormtypes.Values)
        {
            if (_wormtype.visible == 1)
            {
                CanUseWormStruct canUseWorm = new CanUseWormStruct();
                canUseWorm.wormtype = _wormtype;
                // The loop does not break on a match. If several of the player's worms share this
                // type id, the last one found is the one kept.
                for (int j = 0; j < myWorms.worms.Length; j++)
                {
                    if (myWorms.worms[j].wormtype_id == _wormtype.id)
                    {
                        canUseWorm.worm = myWorms.worms[j];
                    }
                }
                userWormList.Add(canUseWorm);
                AddStartWormItem(i + "", _wormtype);
                i++;
            }
        }

        // Always creates six skill slots, named "0" to "5".
        for (int j = 0; j < 6; j++)
        {
            AddStartRightItem(j + "");
        }
    }

    public void ScrollChange(Vector2 v2)
    {
    }


    /// <summary>
    /// Instantiates one worm entry, adds it to startWormItems0 and the content grid, and names both
    /// the entry and its picture button after the index. The click handler later parses that name
    /// back into an index.
    /// </summary>
    private void AddStartWormItem(string name, Wormtype type)
    {

        GameObject wormPanel = Instantiate(start_worm_item) as GameObject;
        wormPanel.name = name;
        CreateStartWormItem(wormPanel, startWormItems0);
        Button btnItem = wormPanel.gameObject.transform.FindChild("start_btn_pic").GetComponent<Button>();
        btnItem.name = name;
        btnItem.image.sprite = Resources.Load<Sprite>("startUI/wormsmall/" + type.name_en);
        btnItem.onClick.AddListener(delegate ()
        {
            // Recovers this entry's index from the button name, e.g. "2" gives 2. Renaming the
            // button to a non-numeric name would make Convert throw.
            int j = Convert.ToInt16(btnItem.name);
            List<GameObject> items = null;

            items = startWormItems0;

            for (int i = 0; i < items.Count; i++)
            {
                Image start_circle = items[i].gameObject.transform.FindChild("start_circle_img").GetComponent<Image>();

                // Only the clicked entry gets the green ring, and the centre image switches to
                // that worm's large sprite. Every other entry is reset to white.
                if (j == i)
                {
                    start_circle.sprite = Resources.Load<Sprite>("startUI/ring_green");
                    start_center_big_img.sprite = Resources.Load<Sprite>("startUI/wormsbig/" + type.name_en);
                }
                else
                {
                    start_circle.sprite = Resources.Load<Sprite>("startUI/ring_white");
                }
            }
        });

        Image lock_img = wormPanel.gameObject.transform.FindChild("lock_img").GetComponent<Image>();

        if (type.visible == 1)
        {
            // This destroys the lock Image component, not its GameObject. Every entry made from
            // InitStart has visible == 1, so those entries lose their lock image.
            DestroyObject(lock_img);
        }

        // Entry "0" starts out selected, which mirrors what a click on it would do.
        if (name.Equals("0"))
        {
            Image start_circle = wormPanel.gameObject.transform.FindChild("start_circle_img").GetComponent<Image>();
            start_circle.sprite = Resources.Load<Sprite>("startUI/ring_green");
            start_center_big_img.sprite = Resources.Load<Sprite>("startUI/wormsbig/" + type.name_en);
        }
    }

    private void AddStartRightItem(string name)
    {

        GameObject skillPanel = Instantiate(start_right_item) as GameObject;
        skillPanel.name = name;
        CreateStartRightItem(skillPanel);
        Button btnItem = skillPanel.gameObject.transform.FindChild("btn_start_right").GetComponent<Button>();
        btnItem.name = name;
        // Slot "0" starts highlighted. The other slots keep the prefab's sprite until a slot is
        // clicked.
        if (name.Equals("0"))
        {
            btnItem.image.sprite = Resources.Load<Sprite>("startUI/prop_green");
        }
        btnItem.onClick.AddListener(delegate ()
        {
            int j = Convert.ToInt16(btnItem.name);
            for (int i = 0; i < startRightItems.Count; i++)
            {
                // Each slot's button was renamed to the slot index, so child i + "" is the button
                // inside slot i. Renaming those buttons would make FindChild return null here.
                Button btn_start_right = startRightItems[i].gameObject.transform.FindChild(i + "").GetComponent<Button>();
                if (j == i)
                {
                    btn_start_right.image.sprite = Resources.Load<Sprite>("startUI/prop_green");
                }
                else
                {
                    btn_start_right.image.sprite = Resources.Load<Sprite>("startUI/prop_yellow");
                }
            }
        });

        Text text_start_current = skillPanel.gameObject.transform.FindChild("text_start_right").GetComponent<Text>();
        text_start_current.text = "x1";
    }

    /// <summary>
    /// Grows the scroll content once the items fill it. With contentSize.y 400 and item height 100,
    /// four items give 400 &lt;= 400, so the height becomes 400 - 40 = 360. Three items give 300,
    /// so the original size is restored.
    /// </summary>
    public void CreateStartWormItem(GameObject a, List<GameObject> items)
    {
        // Scale is reset to 1 after parenting because assigning transform.parent keeps world
        // scale, which would otherwise distort the item under a scaled canvas.
        a.transform.parent = content.transform;
        a.transform.localScale = new Vector3(1f, 1f, 1f);
        items.Add(a);
        if (contentSize.y <= items.Count * start_worm_item_height)
        {
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, items.Count * start_worm_item_height - 40);
        }
        else
        {
            content.GetComponent<RectTransform>().sizeDelta = contentSize;
        }
    }

    public void CreateStartRightItem(GameObject a)
    {
        a.transform.parent = contentRight.transform;
        a.transform.localScale = new Vector3(1f, 1f, 1f);
        startRightItems.Add(a);
    }
	
    /// <summary>
    /// Destroys every GameObject in items, which Unity carries out at the end of the frame, and
    /// then clears the list selected by type. Any type other than 0 or 1 clears startWormItems2,
    /// whichever list was passed in.
    /// </summary>
    public void RemoveItem(List<GameObject> items, int type)
    {
        for (int i = 0; i < items.Count; i++)
        {
            DestroyObject(items[i]);
        }

        switch (type)
        {
            case 0:
                startWormItems0.Clear();
                break;
            case 1:
                startWormItems1.Clear();
                break;
            default:
                startWormItems2.Clear();
                break;

        }
    }
}
