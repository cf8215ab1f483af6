/*
 * Shows a ranked result list from the static normalRecord, which must be set before Start runs.
 * Rows are created in user_data order, and array position gives the rank, starting at 1. The top
 * three get medal sprites and the rest get a number. The local player's entry also fills the fixed
 * UserItem row and is kept for Share, which uses its hp and kill values. The content area grows to
 * fit all rows when they exceed its original height.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using Action = System.Action;
using App.Audio;
public class NormalGameFinishPanel : MonoBehaviour {


    public static RecvMobaRecord normalRecord;
    private GameObject item;
    private int itemHeight;
    private int itemWidth;
    public GameObject scrollView;
    public GameObject content;
    private Vector2 contentSize;
    public Sprite one;
    public Sprite two;
    public Sprite three;
    private RecvPlayerMobaRecord record;
    private int itemCount;

    void Start () {
        // Row height comes from the prefab's own sizeDelta, so the layout follows the prefab's
        // design height.
        item =  Resources.Load("Perfabs/NormalItem") as GameObject;
        itemHeight = (int)item.GetComponent<RectTransform>().sizeDelta.y;
        contentSize = content.GetComponent<RectTransform>().sizeDelta;
        itemCount = normalRecord.user_data.Length;
        print("-----------------------itemHeight:" + itemHeight + "------x:" + contentSize.x + "--------y:" + contentSize.y);
        for (int i = 0; i < itemCount; i++) {
            CreateItem(i, normalRecord.user_data[i]);
        }
    }

    private void CreateItem (int i, RecvPlayerMobaRecord record) {
        GameObject newItem = Instantiate(item);
        newItem.name = i + "";
        newItem.transform.parent = content.transform;
        newItem.transform.localScale = Vector3.one;
        // Rank is the array index, so user_data is expected to arrive already sorted by ranking.
        CheckThreeRank(i, newItem, record);
        if (record.uid == PlayerPrefsMgr.Uid) {
            // Share reads this saved record, so it depends on the local uid appearing in the list.
            this.record = record;
            SetMyData(i, record);
        }

        // Grows the content only when the rows need at least its original height. With 100-unit
        // rows, 8 entries and a 600-unit content area, it becomes 800. Otherwise the original size
        // is kept.
        if(contentSize.y <= itemCount * itemHeight) {
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, normalRecord.user_data.Length * itemHeight);
        } else {
            content.GetComponent<RectTransform>().sizeDelta = contentSize;
        }
        
    }

    private void SetMyData (int rank, RecvPlayerMobaRecord record) {
        GameObject myItem = transform.Find("UserItem").gameObject;

        CheckThreeRank(rank, myItem,record);
    }

    /// <summary>
    /// Indices 0 to 2 show the one/two/three medal sprites and hide the text. Later indices hide
    /// the icon and show i+1, so index 3 reads "4".
    /// </summary>
    private void CheckThreeRank (int i,GameObject a, RecvPlayerMobaRecord record) {
        if (i == 0) {
            a.transform.Find("rankingIcon").gameObject.SetActive(true);
            a.transform.Find("rankingIcon").GetComponent<Image>().sprite = one;
            a.transform.Find("rankingText").gameObject.SetActive(false);
        } else if (i == 1) {
            a.transform.Find("rankingIcon").gameObject.SetActive(true);
            a.transform.Find("rankingIcon").GetComponent<Image>().sprite = two;
            a.transform.Find("rankingText").gameObject.SetActive(false);
        } else if (i == 2) {
            a.transform.Find("rankingIcon").gameObject.SetActive(true);
            a.transform.Find("rankingIcon").GetComponent<Image>().sprite = three;
            a.transform.Find("rankingText").gameObject.SetActive(false);
        } else {
            a.transform.Find("rankingIcon").gameObject.SetActive(false);
            a.transform.Find("rankingText").GetComponent<Text>().text = (i + 1) + "";
        }

        a.transform.Find("name").GetComponent<Text>().text = record.nickname;
        a.transform.Find("level").GetComponent<Text>().text = "Lv " + record.level;

        a.transform.Find("avatar").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/wormsmall/worm/" + ConfigManager.wormtypes[record.wormtypeId].name_en);
        a.transform.Find("kill_num_img").Find("Text").GetComponent<Text>().text = record.kill + "";

        // The "length" field displays the record's hp value.
        a.transform.Find("length").GetComponent<Text>().text = record.hp + "";
    }

    public void Home () {
        CommonAudioMgr.Instance.PlayButton();
        GameObject.Find("MainController").GetComponent<GameController>().Home();
    }

    public void Share () {
        CommonAudioMgr.Instance.PlayButton();
        // Without a saved share image, DrawTest is enabled to render one, with num1 as hp and num2
        // as kills. Otherwise the same two values are shared directly.
        if (!File.Exists(Application.persistentDataPath + "/QRCode/shareImage.png")) {
            GameObject.Find("Canvas").GetComponent<DrawTest>().enabled = true;
            GameObject.Find("Canvas").GetComponent<DrawTest>().shareType = 2;
            GameObject.Find("Canvas").GetComponent<DrawTest>().num2 = record.kill + "";
            GameObject.Find("Canvas").GetComponent<DrawTest>().num1 = record.hp + "";
        } else {
            UMShareManager.Instance.GameOverShared("MOBA模式贪吃虫，快来一起开黑", "真人对战贪吃虫，虫在塔在，下波团战等你一起来", record.hp + "", record.kill + "");
        }
    }
}
