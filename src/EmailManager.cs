/*
 * Mailbox panel that lists mails fetched from the server and shows the selected one in a detail
 * pane. Enabling the panel turns off the background's finger gestures and calls UpdateItems;
 * disabling turns them back on. UpdateItems parses the response into `email`, destroys the old
 * rows and rebuilds them through AddStartWormItem, which names each row after its array index and
 * sizes the scroll content through CreateItem. The `position` field holds the selected index and
 * is shared by row clicks and the accept and delete buttons. SetEmailInfor fills the detail pane
 * and switches the reward and accept widgets by attachment count.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


/// <summary>
/// 邮箱管理
/// </summary>
public class EmailManager : MonoBehaviour {
    [SerializeField]
    Sprite yidu;
    [SerializeField]
    Sprite weixuanzhong;
    [SerializeField]
    Sprite xuanzhong;
    [SerializeField]
    Sprite yitiqu;
    [SerializeField]
    Sprite yitiqu2;
    public GameObject scrollRect;
    public GameObject content;
    public GameObject email_item;
    /// <summary>
    /// Content size as laid out before any rows are added; CreateItem uses it as the minimum size.
    /// </summary>
    private Vector2 contentSize;
    private float email_item_height;
    //邮件列表
    public EmailStruct email;
    //邮件标题
    public Text title;
    //邮件发送人
    public Text sender;
    //邮件内容
    public Text send_text;
    //所拥有邮件的列表id list
    List<GameObject> itemList = new List<GameObject>();

    public Text sweet_nums;
    public Text diamond_nums;
    public Button btn_accept;
    public Button btn_delete;
    /// <summary>
    /// Index into email.mails of the selected mail, and also the name of the selected row, because
    /// rows are named by index.
    /// </summary>
    int position;
    public GameObject reward;
    public GameObject candy;
    public GameObject crystal;
    public Image tipText;
    private float lineHeight;

    // Use this for initialization
    void Start () {
        InitView();
    }
    
    //关闭邮件界面时，恢复其他功能
    void OnDisable()
    {
        // Restores the gestures that OnEnable removes, so the two calls stay paired across every
        // show and hide.
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").
            GetComponent<FingerEvent>().AddGesture();
    }

    void OnEnable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1")
            .GetComponent<FingerEvent>().RemoveGesture();
        // The list is fetched again on every enable, not only on the first one.
        UpdateItems();
    }

    // 初始化
    //初始化邮箱内容界面，按钮等
    public void InitView()
    {
        // Read in InitView, which Start calls before rows are added, so this is the base size and
        // not one grown by CreateItem.
        contentSize = content.GetComponent<RectTransform>().sizeDelta;
        email_item = Resources.Load("Perfabs/UIPerfabs/email_item") as GameObject;
        email_item_height = content.GetComponent<GridLayoutGroup>().cellSize.y;
        lineHeight = content.GetComponent<GridLayoutGroup>().spacing.y;
        content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // Accept and delete both act on mails[position], so they follow whichever row was clicked
        // last.
        btn_accept.onClick.AddListener(delegate
        {
            // An empty mail array makes the button do nothing.
            if (email.mails.Length <= 0)
            {
                return;
            }
			App.Audio.CommonAudioMgr.Instance.PlayButton ();
            //接收按钮
            StartCoroutine(NetWorkUtils.ChangeeEmails(email.mails[position].id, "receive", this.gameObject));
        });

        //删除按钮
        btn_delete.onClick.AddListener(delegate 
        {
            if(email.mails.Length <= 0)
            {
                return;
            }
			App.Audio.CommonAudioMgr.Instance.PlayButton ();
            StartCoroutine(NetWorkUtils.DeleteEmails(email.mails[position].id, this.gameObject));
        });
    }

	public void CloseMailAction()
	{
		App.Audio.CommonAudioMgr.Instance.PlayButton();
		transform.gameObject.SetActive(false);
		Utils.DisappearBlackMaskPanel(transform.parent);
	}



    //更新list
    //网络请求，获取邮箱内容
    public void UpdateItems()
    {
        Utils.ShowLoading();
        StartCoroutine(NetWorkUtils.GetEmails((string response) =>
        {
            EmailStruct email = JSON.Parse<EmailStruct>(response);
            // The shared field is replaced before the null check, so later clicks see the newest
            // response.
            this.email = email;
            if(email.mails == null)
            {
                Utils.CloseLoading();
                return;
            }
            // The last mail is built first and becomes the preselected row.
            position = email.mails.Length - 1;

            // Old rows are destroyed before rebuilding, so refreshing twice does not duplicate the
            // list.
            for (int i = 0; i < itemList.Count; i++)
            {
                Destroy(itemList[i]);
            }
            itemList.Clear();

            //邮箱数据，排序
            if (email.mails != null && email.mails.Length > 0)
            {
                // Builds rows from the last index down to 0. For example, with 3 mails the rows
                // are added as "2", "1", "0", so the newest array entry is on top.
                for (int i = (email.mails.Length - 1); i > -1; i--)
                {
                    AddStartWormItem("" + i, email.mails[i]);
                }
                tipText.gameObject.SetActive(false);
                btn_delete.gameObject.SetActive(true);
            }
            else
            {
                // With no mails, the detail pane is cleared and only the empty-mailbox tip is
                // shown.
                reward.SetActive(false);
                tipText.gameObject.SetActive(true);
                btn_accept.gameObject.SetActive(false);
                btn_delete.gameObject.SetActive(false);
                title.text = string.Empty;
                sender.text = string.Empty;
                send_text.text = string.Empty;
            }
            Utils.CloseLoading();
        }));
    }

// 增加start邮件条目
    void AddStartWormItem(string name, EmailStruct.mail mail)
    {
        // The row's name is its index as a string. Click handlers later parse it back with
        // int.Parse, so renaming rows would break the lookup.
        GameObject item = Instantiate(email_item);   
        item.name = name;
        itemList.Add(item);
		CreateItem(item); 
        Image image = item.transform.GetChild(0).GetComponent<Image>();
        // A row gets the `yidu` sprite when its read flag is 1, and the row named "0" gets it
        // regardless of the flag.
        if (mail.read == 1||name.Equals("0"))
        {
            image.sprite = yidu;
        }
        Image image3 = item.transform.GetChild(1).GetComponent<Image>();
        // When receive is 0, the row's second child image is hidden.
        if(mail.receive == 0)
        {
            image3.gameObject.SetActive(false);
        }
		//点击邮箱列表，设置选中状态
        Button btn = item.transform.GetComponent<Button>();
        btn.onClick.AddListener(delegate
        {
			App.Audio.CommonAudioMgr.Instance.PlayButton ();
            // Reads the clicked mail's index back from the row name.
            int temp_1 = int.Parse(item.name);
            
            item.transform.FindChild("Image").GetComponent<Image>().sprite = yidu;
            item.GetComponent<Image>().sprite = xuanzhong;
            item.transform.FindChild("Image (1)").GetComponent<Image>().sprite = yitiqu2;
            item.transform.GetChild(2).GetComponent<Text>().color = new Color(1 ,1 ,1 ,0.7f);
            item.transform.GetChild(3).GetComponent<Text>().color = new Color(1, 1, 1, 0.7f);
            item.transform.GetChild(4).GetComponent<Text>().color = new Color(1, 1, 1, 0.7f);


            // The previously selected row, found by name under the scroll content, is reset to the
            // unselected sprites and brown text. This is skipped when the same row is clicked
            // again.
            if (position.ToString() != item.name)
            {
                Transform front_item;
                front_item = scrollRect.GetComponent<ScrollRect>().content.FindChild(position.ToString());
                front_item.GetComponent<Image>().sprite = weixuanzhong;
                front_item.FindChild("Image (1)").GetComponent<Image>().sprite = yitiqu;
                front_item.transform.GetChild(2).GetComponent<Text>().color = new Color(160 / 255f, 97 / 255f, 53 / 255f);
                front_item.transform.GetChild(3).GetComponent<Text>().color = new Color(160 / 255f, 97 / 255f, 53 / 255f, 0.7f);
                front_item.transform.GetChild(4).GetComponent<Text>().color = new Color(160 / 255f, 97 / 255f, 53 / 255f, 0.7f);
            }
            // Reports the mail as "read" with no game object passed, then moves the selection and
            // refreshes the detail pane.
            StartCoroutine(NetWorkUtils.ChangeeEmails(email.mails[temp_1].id, "read", null));

            position = temp_1;
            SetEmailInfor(email.mails[temp_1]);
        });

        item.transform.GetChild(2).GetComponent<Text>().text = mail.title;
        item.transform.GetChild(3).GetComponent<Text>().text = mail.from_name;
        // created_at must match "yyyy-MM-dd HH:mm:ss" exactly or ParseExact throws a
        // FormatException; only the date part is shown.
        item.transform.GetChild(4).GetComponent<Text>().text = System.DateTime.ParseExact(mail.created_at, "yyyy-MM-dd HH:mm:ss", null).
            ToString("yyyy-MM-dd");
        // The row for the last index is always created first, so itemList[0] is this same row. It
        // gets the selected look, fills the detail pane and is reported as read.
        if (int.Parse(name) == (email.mails.Length - 1))  
        {
            itemList[0].transform.GetComponent<Image>().sprite = xuanzhong;
            item.transform.FindChild("Image").GetComponent<Image>().sprite = yidu;
            item.transform.FindChild("Image (1)").GetComponent<Image>().sprite = yitiqu2;
            item.transform.GetChild(2).GetComponent<Text>().color = new Color(1, 1, 1, 0.7f);
            item.transform.GetChild(3).GetComponent<Text>().color = new Color(1, 1, 1, 0.7f);
            item.transform.GetChild(4).GetComponent<Text>().color = new Color(1, 1, 1, 0.7f);
            SetEmailInfor(email.mails[int.Parse(name)]);
            StartCoroutine(NetWorkUtils.ChangeeEmails(email.mails[int.Parse(name)].id, "read", null));
        }
    }

	public void CreateItem(GameObject item)
	{
		// Setting parent keeps the world transform, so the local scale is reset to 1 afterwards to
		// keep the prefab's size.
		item.transform.parent = content.transform;
		item.transform.localScale = new Vector3(1, 1, 1);
		// Uses the total mail count, so every call gives the same size. Example: cell 100, spacing
		// 10, base height 400 and 5 mails: since 400 ≤ 500, the height becomes 5 × 110 = 550.
		if (contentSize.y <= email.mails.Length * email_item_height)
		{
			content.GetComponent<RectTransform>().sizeDelta =
                new Vector2(contentSize.x, email.mails.Length * (email_item_height + lineHeight));
		}
		else
		{
		    content.GetComponent<RectTransform>().sizeDelta = contentSize;
		}
	}

    //右侧邮件内容
    public void SetEmailInfor(EmailStruct.mail mail)
    {
        this.title.text = mail.title;
        this.sender.text = mail.from_name;
        this.send_text.text = mail.content;
        // A receive value of 1 disables the accept button and dims it to 0.6 alpha; any other
        // value re-enables it at full alpha.
        if(mail.receive == 1)
        {
            btn_accept.enabled = false; btn_accept.GetComponent<Image>().color = new Color(1, 1, 1, 0.6f);
        }
        else
        {
            btn_accept.enabled = true; btn_accept.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
        }
        // With one attachment, a name equal to "candy" fills the sweet count and any other name
        // fills the diamond count.
        if(mail.attachments.Length == 1)
        {
            if (mail.attachments[0].name.Equals("candy"))
            {
                sweet_nums.text = "" + mail.attachments[0].number;
                candy.SetActive(true);
                crystal.SetActive(false);
            }
            else
            {
                diamond_nums.text = "" + mail.attachments[0].number;
                crystal.SetActive(true);
                candy.SetActive(false);
            }
            btn_accept.gameObject.SetActive(true);
            reward.SetActive(true);
        }
        else if(mail.attachments.Length == 2)
        {
            // With two attachments, the first always goes to sweet_nums and the second to
            // diamond_nums, whatever their names.
            sweet_nums.text = "" + mail.attachments[0].number;
            diamond_nums.text = "" + mail.attachments[1].number;
            candy.SetActive(true);
            crystal.SetActive(true);
            btn_accept.gameObject.SetActive(true);
            reward.SetActive(true);
        }
        else
        {
            // Any other attachment count hides both the reward and the accept button.
            btn_accept.gameObject.SetActive(false);
            reward.SetActive(false);
        }
    }
}
