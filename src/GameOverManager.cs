/*
 * Shows the end-of-match scoreboard. Start sizes the rows from the team_blue panel and fetches the
 * game-over result through a coroutine. On a 200 code, it stores the record statically and sorts
 * players into blue and red lists, building one row per player as each is added. It then swaps in
 * the lose sprite if the winner is not the local team and shows both teams' kill totals. Back
 * returns home, and Share either triggers DrawTest to render a share image or shares directly with
 * the local player's kills.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using App.Audio;

public class GameOverManager : MonoBehaviour {

    [SerializeField]
    private Sprite lose;
    public Text blue_kill;
    public Text red_kill;
    public Image win_or_fail;
    public static RecvMobaRecord mobaRecord;
    public RecvPlayerMobaRecord member;
    public RecvPlayerMobaRecord myRecord;
    private float gap = 10;
    public List<RecvPlayerMobaRecord> bluelist = new List<RecvPlayerMobaRecord>();
    public List<RecvPlayerMobaRecord> redlist = new List<RecvPlayerMobaRecord>();
    private float itemHeight;
    private int blueindex;
    private int redindex;
    public Sprite bule_line;
    public Sprite red_line;
    void Start() {
        // Fits five rows into the panel after a 66-unit header and five 10-unit gaps. A 616-unit
        // panel gives (616-66-50)/5 = 100 per row.
        itemHeight = (GameObject.Find("team_blue").GetComponent<RectTransform>().rect.height - 66 - 5 * gap) / 5;
        StartCoroutine(NetWorkUtils.GetGameOver((response) => {

            var recvMoba = JSON.Parse<RecvMoba>(response);

            // On any other code, no rows are built and the result sprite and kill texts are left
            // as they are.
            if (recvMoba.code != 200) {
                return;
            }

            mobaRecord = recvMoba.record;



            for (int i = 0; i < mobaRecord.user_data.Length; i++) {
                // myRecord ends up as the last entry matching the stored uid. Share reads its kill
                // count.
                if (mobaRecord.user_data[i].uid == PlayerPrefsMgr.Uid) {
                    myRecord = mobaRecord.user_data[i];
                }
                // teamId 2 goes to the blue column, and every other value goes to red.
                if (mobaRecord.user_data[i].teamId == 2) {
                    bluelist.Add(mobaRecord.user_data[i]);
                    // ShowBlueGame reads bluelist[blueindex], so the Add must come before it and
                    // the index is bumped after.
                    ShowBlueGame(blueindex);
                    blueindex++;
                } else {
                    redlist.Add(mobaRecord.user_data[i]);
                    ShowRedGame(redindex);
                    redindex++;
                }
            }

            // winner arrives as a string, so int.Parse throws if it is not numeric.
            if (int.Parse(mobaRecord.winner) != ConfigManager.gameTeamId) {
                win_or_fail.sprite = lose;
            }
            // Blue shows team2_kill and red shows team1_kill, matching blue being teamId 2.
            blue_kill.text = "" + mobaRecord.team2_kill;
            red_kill.text = "" + mobaRecord.team1_kill;
        }));
    }

    public void Back () {
        CommonAudioMgr.Instance.PlayButton();
        GameObject.Find("MainController").GetComponent<GameController>().Home();
    }

    public void Share () {
        CommonAudioMgr.Instance.PlayButton();
        if (!File.Exists(Application.persistentDataPath + "/QRCode/shareImage.png")) {
            GameObject.Find("Canvas").GetComponent<DrawTest>().enabled = true;
            GameObject.Find("Canvas").GetComponent<DrawTest>().shareType = 2;
            // The first share number is fixed at "-1", the same value passed in the direct-share
            // branch.
            GameObject.Find("Canvas").GetComponent<DrawTest>().num1 = "-1";
            GameObject.Find("Canvas").GetComponent<DrawTest>().num2 = "" + myRecord.kill;
        } else {
            UMShareManager.Instance.GameOverShared("MOBA模式贪吃虫，快来一起开黑", "真人对战贪吃虫，虫在塔在，下波团战等你一起来", "-1", "" + myRecord.kill);
        }
    }

    /// <summary>
    /// Row i sits at y = -56 - i*(itemHeight+gap). With itemHeight 100, row 2 lands at -276, and
    /// every row is 536 wide.
    /// </summary>
    public void ShowBlueGame(int i) {
        member = bluelist[i];
        GameObject item = Resources.Load("Perfabs/team_member") as GameObject;
        item.name = "team_member";
        GameObject newItem = Instantiate(item);
        // Reparenting this way keeps world transforms, so the scale is reset to one just below.
        newItem.transform.parent = gameObject.transform.Find("team_blue");
        newItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(itemHeight + gap) * i + -56);
        newItem.GetComponent<RectTransform>().sizeDelta = new Vector2(536, itemHeight);
        newItem.transform.localScale = new Vector3(1, 1);

        // Worm type 100 uses the Green sprite. Any other id is looked up by its English name in
        // ConfigManager.wormtypes.
        if(member.wormtypeId == 100) {
            newItem.transform.FindChild("avatar").GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/wormsmall/worm/Green");
        } else {
            newItem.transform.FindChild("avatar").GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/wormsmall/worm/" + ConfigManager.wormtypes[member.wormtypeId].name_en);
        }
        newItem.transform.FindChild("nickname").GetComponent<Text>().text = member.nickname;
        newItem.transform.FindChild("level").GetComponent<Text>().text = "Lv" + member.level;
        newItem.transform.FindChild("kill_text").GetComponent<Text>().text = member.kill + "";
        newItem.transform.FindChild("died_text").GetComponent<Text>().text = member.death + "";
        newItem.transform.FindChild("line").GetComponent<Image>().sprite = bule_line;
    }

    /// <summary>
    /// Same layout as the blue column, but under team_red with the red line. Worm type 0 here uses
    /// the freeworm sprite.
    /// </summary>
    public void ShowRedGame(int i) {
        member = redlist[i];
        GameObject item = Resources.Load("Perfabs/team_member") as GameObject;
        item.name = "team_member";
        GameObject newItem = Instantiate(item);
        newItem.transform.parent = gameObject.transform.Find("team_red");
        newItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(itemHeight + gap) * i + -56);
        newItem.GetComponent<RectTransform>().sizeDelta = new Vector2(536, itemHeight);
        newItem.transform.localScale = new Vector3(1, 1);
        if (member.wormtypeId == 0) {
            newItem.transform.FindChild("avatar").GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/wormsmall/worm/freeworm");
        } else {
            newItem.transform.FindChild("avatar").GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/wormsmall/worm/" + ConfigManager.wormtypes[member.wormtypeId].name_en);
        }
        newItem.transform.FindChild("nickname").GetComponent<Text>().text = member.nickname;
        newItem.transform.FindChild("level").GetComponent<Text>().text = "Lv" + member.level;
        newItem.transform.FindChild("kill_text").GetComponent<Text>().text = member.kill + "";
        newItem.transform.FindChild("died_text").GetComponent<Text>().text = member.death + "";
        newItem.transform.FindChild("line").GetComponent<Image>().sprite = red_line;
    }
}
