/*
 * Shows the notice panel, which has two tabs: text announcements and paged activity images. In
 * Awake one network request brings back every notice. Items whose sence is "announcement" become
 * clickable list items, and the rest feed the image pager, whose current image opens its content
 * as a URL. The ids of announcements the user has opened are saved as JSON in notice.txt under
 * persistentDataPath. A new-notice badge shows while fewer ids are saved than there are
 * announcements. OnEnable and OnDisable turn the index background's gestures off and back on
 * around the panel's lifetime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class NoticeManager : MonoBehaviour
{
    private void Awake()
    {
        //初始化数据
        contentSize = content.GetComponent<RectTransform>().sizeDelta;
        notice_item = Resources.Load("Perfabs/UIPerfabs/notice_item") as GameObject;
        notice_item_height = content.GetComponent<GridLayoutGroup>().cellSize.y;
        last.gameObject.SetActive(false);
        // Everything below runs only when the response arrives, so the lists, images and page
        // label stay empty until then.
        StartCoroutine(NetWorkUtils.GetNotice(delegate(string response)
        {
            this.notice = JSON.Parse<Notice>(response);
            for (int i = 0; i < this.notice.notices.Length; i++)
            {
                // Any sence other than "announcement" goes to activities, so an unknown type is
                // shown as an image page, not as a list item.
                if (this.notice.notices[i].sence.Equals("announcement"))
                {
                    this.notices.Add(this.notice.notices[i]);
                }
                else
                {
                    this.activitys.Add(this.notice.notices[i]);
                }
            }
            for (int j = 0; j < this.activitys.Count; j++)
            {
                this.imgs.Add(this.activitys[j].img);
            }
            // With zero or one image there is nothing to page to, and "last" was already hidden,
            // so both arrows end up hidden.
            if (this.imgs.Count <= 1)
            {
                this.next.gameObject.SetActive(false);
            }
            // The saved read-list is loaded before ClickNotice, because CreateItem checks it to
            // decide which items get the unread marker.
            readList = LoadBuildingData();
            // The badge compares counts only. For example, with 3 announcements and 2 saved ids it
            // is shown, and with 3 saved ids it is hidden, whichever ids they are.
            if (readList == null || readList._buildingList.Count < notices.Count)
            {
                isHaveNewNotice.SetActive(true);
            }
            else
            {
                isHaveNewNotice.SetActive(false);
            }
            ClickNotice();
            //加载活动图片
            if (imgs.Count > 0)
            {
                AsyncWebImage.Instance.SetAsyncImage(imgs[0], img);
                //加载活动地址
                url = activitys[0].content;
            }
            //图片页数
            page.text = imgPosition + 1 + " / " + imgs.Count;
        }));

        //活动点击
        base.transform.FindChild("game_activity").FindChild("img").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Application.OpenURL(url);
        });
    }

    private void OnEnable()
    {
        // While the panel is open, swipes on the index background are disabled so they do not act
        // behind it.
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();

    }

    private void OnDisable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
    }

    //检验公告是否已被查看
    private void CheckNoticeRead(int id)
    {
        //查看更新数据
        NoticeManager.BuildingSaveData item = new NoticeManager.BuildingSaveData();
        item.noticeId = id;
        if (readList == null || !IsContainsNotice(id))
        {
            if (readList == null)
            {
                readList = new NoticeManager.BuildingList();
            }
            readList._buildingList.Add(item);
            this.SaveReadNotice(readList);
        }
        if (readList == null || readList._buildingList.Count < notices.Count)
        {
            isHaveNewNotice.SetActive(true);
        }
        else
        {
            isHaveNewNotice.SetActive(false);
        }
    }

    //是否包含公告ID
    private bool IsContainsNotice(int id)
    {
        if (readList == null)
        {
            return false;
        }
        bool result = false;
        for (int i = 0; i < readList._buildingList.Count; i++)
        {
            if (readList._buildingList[i].noticeId == id)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    private void ClickNotice()
    {
        // Builds one list item per announcement and then selects index 0. This matches
        // nowPosition's default of 0, so clicking the first item right away returns early.
        for (int i = 0; i < this.notices.Count; i++)
        {
            this.CreateItem(i, this.notices[i]);
        }
        if (this.notices.Count > 0)
        {
            this.SetContent(this.notices[0]);
        }
        this.oldPosition = 0;
        if (this.itemList.Count > 0)
        {
            this.itemList[0].transform.FindChild("bg").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/notice/xuanzhong");
            this.itemList[0].transform.FindChild("Text").GetComponent<Text>().color = Color.white;
        }
    }

    public void SetContent(notice model)
    {
        notice_content.transform.Find("title").GetComponent<Text>().text = model.title;
        string[] content = new string[]
        {
            model.content
        };
        // The text may hold the literal four characters backslash, r, backslash, n instead of real
        // line breaks. They are turned into newlines before display.
        notice_content.transform.Find("content").GetComponent<Text>().text = content[0].ToString().Replace("\\r\\n", "\n");
    }

    //关闭
    public void Close()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        Utils.DisappearBlackMaskPanel(base.transform.parent);
        base.gameObject.SetActive(false);
        GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetNoticeTip();

        //签到提示

        string signin_last_day = ConfigManager.user.innerUser.signin_last_day;
        string today = PlayerPrefsMgr.Today;

        if (!signin_last_day.Equals(today)) {

            transform.parent.Find("SignInPanel").gameObject.SetActive(true);

        }

    }

    //创建公告
    public void CreateItem(int name, notice model)
    {
        GameObject item = UnityEngine.Object.Instantiate<GameObject>(this.notice_item);
        item.name = ""+name;
        this.itemList.Add(item);
        item.transform.parent = this.content.transform;
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        item.transform.Find("Text").GetComponent<Text>().text = model.title;
        if (model.isnew == 1)
        {
            item.transform.Find("Image").gameObject.SetActive(true);
        }
        else
        {
            item.transform.Find("Image").gameObject.SetActive(false);
        }
        // Item 0 never gets the unread marker because it is selected and shown when the panel
        // opens.
        if (name != 0 && !IsContainsNotice(model.id))
        {
             item.transform.Find("isRead").GetComponent<Image>().gameObject.SetActive(true);
        }
        else
        {
            item.transform.Find("isRead").GetComponent<Image>().gameObject.SetActive(false);
        }
        item.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            // Clicking the item that is already selected does nothing, so no duplicate save
            // happens.
            if (this.nowPosition == int.Parse(item.name))
            {
                return;
            }
            this.oldPosition = this.nowPosition;
            this.nowPosition = int.Parse(item.name);
            this.UpdateItem(this.oldPosition, this.nowPosition);
            this.SetContent(this.notices[this.nowPosition]);
            this.itemList[int.Parse(item.name)].transform.Find("isRead").GetComponent<Image>().gameObject.SetActive(false);
            print("-------------------id:" + this.notices[this.nowPosition].id);
            this.CheckNoticeRead(this.notices[this.nowPosition].id);
        });
        // Each row takes the cell height plus 10. With a height of 80 and 5 announcements, that
        // needs 450. If the stored size is 400 or less, the content is stretched to 450, otherwise
        // it keeps its original size.
        if (this.contentSize.y <= (float)this.notices.Count * (this.notice_item_height + 10f))
        {
            this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.contentSize.x, (float)this.notices.Count * (this.notice_item_height + 10f));
            return;
        }
        this.content.GetComponent<RectTransform>().sizeDelta = this.contentSize;
    }

    /// <summary>
    /// Moves the highlight from old to newp. The old item gets the unselected sprite and a fixed
    /// text color, and its unread marker is cleared.
    /// </summary>
    private void UpdateItem(int old, int newp)
    {
        //背景
        this.itemList[old].transform.FindChild("bg").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/notice/weixuanzhong");
        this.itemList[old].transform.FindChild("Text").GetComponent<Text>().color = new Color(0.627451f, 0.38039216f, 0.20784314f, 1f);

        this.itemList[old].transform.FindChild("isRead").GetComponent<Image>().gameObject.SetActive(false);

        this.itemList[newp].transform.FindChild("bg").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/notice/xuanzhong");
        this.itemList[newp].transform.FindChild("Text").GetComponent<Text>().color = Color.white;
    }

    //上一张
    public void LastImg()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        this.imgPosition--;
        this.next.gameObject.SetActive(true);
        this.page.text = this.imgPosition + 1 + " / " + this.imgs.Count;
        // The activity at the same index supplies the link, so imgs and activitys must stay
        // index-aligned, as Awake builds them.
        this.url = this.activitys[this.imgPosition].content;
        AsyncWebImage.Instance.SetAsyncImage(this.imgs[this.imgPosition], this.img);
        // The arrow is hidden after the move, so at index 0 the previous button can no longer be
        // pressed.
        if (this.imgPosition <= 0)
        {
            this.last.gameObject.SetActive(false);
        }
    }

    //下一张
    public void NextImg()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        this.imgPosition++;
        this.last.gameObject.SetActive(true);
        this.page.text = this.imgPosition + 1 + " / " + this.imgs.Count;
        this.url = this.activitys[this.imgPosition].content;
        AsyncWebImage.Instance.SetAsyncImage(this.imgs[this.imgPosition], this.img);
        if (this.imgPosition >= this.imgs.Count - 1)
        {
            this.next.gameObject.SetActive(false);
        }
    }

    //公告分类按钮
    public void BtnNotice()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        this.noticeObject.SetActive(true);
        this.activityObject.SetActive(false);
        // Showing the tab counts the first announcement as read, since it is the one displayed by
        // default.
        this.CheckNoticeRead(this.notices[0].id);
    }

    //活动分类按钮
    public void BtnActivity()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        this.noticeObject.SetActive(false);
        this.activityObject.SetActive(true);
        AsyncWebImage.Instance.SetAsyncImage(this.imgs[0], this.img);
    }

    //保存已阅读数据
    public void SaveReadNotice(NoticeManager.BuildingList list)
    {
        string json = JsonMapper.ToJson(list);
        this.CreateOrOPenFile(Application.persistentDataPath, "notice.txt", json);
    }

    //创建覆盖文件
    private void CreateOrOPenFile(string path, string name, string json)
    {
        StreamWriter writer;
        FileInfo file = new FileInfo(path + "//" + name);
        if (!file.Exists)
        {
            writer = file.CreateText();
        }
        else
        {
            file.Delete();
            writer = file.AppendText();
        }
        writer.WriteLine(json);
        writer.Close();
    }

    //加载数据
    public NoticeManager.BuildingList LoadBuildingData()
    {
        StreamReader sr;
        // A missing file returns null, which the badge logic treats as nothing read yet.
        if (File.Exists(Application.persistentDataPath + "//notice.txt"))
        {
            sr = File.OpenText(Application.persistentDataPath + "//notice.txt");
        }
        else
        {
            Debug.LogWarning("Not find files!");
            return null;
        }
        StringBuilder sb = new StringBuilder();
        string content = string.Empty;
        // All lines are joined with no separator, which is enough for the single line of JSON that
        // SaveReadNotice writes.
        while ((content = sr.ReadLine()) != null)
        {
            sb.Append(content);
        }
        sr.Close();
        content = sb.ToString();
        // An empty file leaves the static list unchanged and returns it, which may be null.
        if (content == null || content.Equals(string.Empty))
        {
            return readList;
        }
        readList = JsonMapper.ToObject<NoticeManager.BuildingList>(content);
        return readList;
    }

    //已阅读列表
    public class BuildingSaveData
    {
        public int noticeId { get; set; }
    }

    public class BuildingList
    {
        public List<NoticeManager.BuildingSaveData> _buildingList = new List<NoticeManager.BuildingSaveData>();
    }

    public Button close;
    public Button last;
    public Button next;
    public GameObject noticeObject;
    public GameObject activityObject;
    public GameObject scrollRect;
    public GameObject content;
    public GameObject isHaveNewNotice;
    private GameObject notice_item;
    private Vector2 contentSize;
    private float notice_item_height;
    private List<GameObject> itemList = new List<GameObject>();
    private Notice notice;
    private List<notice> activitys = new List<notice>();
    private List<notice> notices = new List<notice>();
    public GameObject notice_content;
    public Text page;
    public Image img;
    public List<string> imgs = new List<string>();
    private int imgPosition;
    private int oldPosition;
    private int nowPosition;
    private string url;
    public List<NoticeManager.BuildingSaveData> ids = new List<NoticeManager.BuildingSaveData>();
    /// <summary>
    /// This is static, so the read-list survives destruction of this panel and is shared by every
    /// NoticeManager instance.
    /// </summary>
    private static NoticeManager.BuildingList readList;
    private bool awake;
}
