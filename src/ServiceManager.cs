/*
 * Builds one button per entry of ConfigManager.serverGameRegion each time the object is enabled.
 * Each button shows the region name and a capped, latency-colored ping, and the button for the
 * region saved in PlayerPrefsMgr.Region starts highlighted. A click highlights that button alone
 * and keeps its region in a field. choose saves that region, autoChoose saves an empty one and
 * close saves nothing; all three hide the panel and destroy the buttons through clo. Awake must
 * run first so the prefab and grid measurements are cached before CreateItem uses them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ServiceManager : MonoBehaviour
{
    public GameObject scrollRect;
    public GameObject content;
    private GameObject sign_item;
    /// <summary>
    /// Authored content size, read once in Awake; the content height falls back to this when the
    /// rows fit inside it.
    /// </summary>
    private Vector2 contentSize;
    private float sign_item_height;
    /// <summary>
    /// Row count assuming two items per row; set in OnEnable before any item is created, so every
    /// CreateItem call sees the final value.
    /// </summary>
    private int scrollLines;
    private float lineGap;
    private int items;
    /// <summary>
    /// Region of the last clicked item; stays empty until a click, which choose treats as no
    /// selection.
    /// </summary>
    private string region = string.Empty;
    private string ping = string.Empty;
    /// <summary>
    /// The item at index i is named i, and the click handler parses the name back to this index;
    /// clo empties the list so indices restart at zero.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    private Color green = new Color(148.0F / 255.0F, 221.0F / 255.0F, 47.0F / 255.0F, 1.0F);
    private Color yellow = new Color(254.0F / 255.0F, 194.0F / 255.0F, 48.0F / 255.0F, 1.0F);
    private Color red = new Color(234.0F / 255.0F, 67.0F / 255.0F, 54.0F / 255.0F, 1.0F);

    private void OnDisable()
    {
        // Gives the background its gesture handling back, undoing the RemoveGesture in OnEnable.
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
    }

    private void OnEnable() {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
        items = ConfigManager.serverGameRegion.Length;
        // Rounds up: 5 regions give 5/2+1 = 3 rows, 4 regions give 2.
        if (items % 2 == 0)
            scrollLines = items / 2;
        else
            scrollLines = items / 2+1;
        for (var i = 0; i < items; i++) {
            CreateItem(i, ConfigManager.serverGameRegion[i]);
        }
    }

    private void Awake()
    {
        // Read before any CreateItem call resizes the content, so it keeps the authored size.
        contentSize = content.GetComponent<RectTransform>().sizeDelta;
        sign_item = Resources.Load("Perfabs/UIperfabs/ServiceItem") as GameObject;
        sign_item_height = content.GetComponent<GridLayoutGroup>().cellSize.y;
        lineGap = content.GetComponent<GridLayoutGroup>().spacing.y;
    }

    /// <summary>
    /// 创建item
    /// </summary>
    /// <param name="name">GameObject的名称</param>
    /// <param name="ping">服务器区域及延迟</param>
    public void CreateItem(int name,RegionHostPing ping)
    {
        var item = Instantiate(sign_item);
        item.name = "" + name;
        itemList.Add(item);
        // Assigning parent keeps the world transform, so local scale is reset to 1 afterwards.
        item.transform.parent = content.transform;
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        item.transform.Find("ServiceName").GetComponent<Text>().text = ping.region;
        // Only the label is capped at 999; the color below uses the raw ping, and a ping of 0 or
        // less falls through to red.
        int sp = ping.ping;
        if(sp>999)
            sp = 999;
        item.transform.Find("ServiceFPS").GetComponent<Text>().text = sp + "ms";
        if (ping.ping > 0 && ping.ping <= 100)
            item.transform.Find("ServiceFPS").GetComponent<Text>().color = green;
        else if (ping.ping > 100 && ping.ping <= 200)
            item.transform.Find("ServiceFPS").GetComponent<Text>().color = yellow;
        else
            item.transform.Find("ServiceFPS").GetComponent<Text>().color = red;
        if (PlayerPrefsMgr.Region.Equals(ping.region))
        {
            // name is the index of the item just added, so this highlights the new item.
            itemList[name].GetComponent<Image>().enabled = true;
        }
        item.transform.GetComponent<Button>().onClick.AddListener(delegate
            {
                App.Audio.CommonAudioMgr.Instance.PlayButton();
                // The index comes from the object name and matches the list position because items
                // are added in creation order.
                var tips = int.Parse(item.name);
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (tips == i)
                    {
                        itemList[tips].GetComponent<Image>().enabled = true;
                        region = ConfigManager.serverGameRegion[i].region;

                    }
                    else {
                        itemList[i].GetComponent<Image>().enabled = false;
                    }
                }
            });
        // Grows the content to fit all rows or restores the authored size: 3 rows with cell height
        // 100 and spacing 20 need 360, so a 300-high content becomes 360 and a 400-high one stays
        // 400.
        if (contentSize.y <= scrollLines * (sign_item_height + lineGap))
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, (float)scrollLines * (sign_item_height + lineGap));
        else
            content.GetComponent<RectTransform>().sizeDelta = contentSize;
    }

    public void close() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        clo();
    }
    private void clo() {
        this.gameObject.SetActive(false);
        Utils.DisappearBlackMaskPanel(GameObject.Find("MainCanvas").transform);
        for (int i = 0; i < itemList.Count; i++) {
            Destroy(itemList[i]);
        }
        itemList.Clear();
    }

    public void autoChoose() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        PlayerPrefsMgr.Region = string.Empty;
        clo();
    }

    public void choose() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        if (region.Equals(string.Empty))
        {
            Utils.ShowDialogCommon("请先选择服务器地址", GameObject.Find("MainCanvas"));
            return;
        }
        PlayerPrefsMgr.Region = region;
        clo();
    }
}
