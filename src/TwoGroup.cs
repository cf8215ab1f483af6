/*
 * Runs a two-slot team panel. SetInfo writes the room header and tip, then SetMember fills one
 * slot for each player and turns the rest into invite slots. EnterGame hides the panel, sets
 * ConfigManager to online Normal mode and starts the game through the index panel. Exit leaves the
 * room through RoomController, then destroys the panel and its mask.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TwoGroup : MonoBehaviour
{

    public Text groupNumber;
    public Text tipText;

    public List<GameObject> memberList;
    public Button exit;
    public Button enter;

    public void EnterGame()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // Only deactivated, not destroyed, unlike the Exit path.
        GameObject.Find("TwoGroupPanel(Clone)").SetActive(false);
        // These global values are set before StartGame is called.
        NewIndexManager.indexPanelTranformStatus = 2;
        ConfigManager.gameMode = GameMode.Normal;
        ConfigManager.isOnline = true;
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").GetComponent<GameTypeButtonAction>().StartGame();
    }

    public void Exit()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        GameObject.Find("MainCanvas").GetComponent<RoomController>().QuitRoom();
        GameObject.Destroy(GameObject.Find("BlackMask(Clone)"));
        GameObject.Destroy(GameObject.Find("TwoGroupPanel(Clone)"));
    }

    public void SetInfo(GroupInfoStruct group)
    {

        // The room id is appended directly to the fixed header prefix.
        groupNumber.text = "无尽之门·队伍:" + group.roomInfo.id;
        tipText.text = "小贴士：队友可以互相看到在小地图上的位置";
        SetMember(group);
    }

    public void SetMember(GroupInfoStruct group)
    {
        // memberList must have one entry for each player and at least two in total, since both
        // loops index it by slot.
        for (int i = 0; i < group.playersInfo.Length; i++)
        {
            if (i == 0)
            {
                // Only the first slot is compared with the current user; on a match, the enter
                // button gets its sprite and is enabled.
                if (group.playersInfo[0].uid == ConfigManager.user.uid)
                {
                    enter.GetComponent<Image>().sprite = Resources.Load<Sprite>("groupUI/chuji");
                    enter.enabled = true;
                }
            }
            memberList[i].transform.FindChild("name").GetComponent<Text>().text = group.playersInfo[i].name;
            // The level is shown with a prefix, e.g. level 7 appears as Lv7.
            memberList[i].transform.FindChild("level").GetComponent<Text>().text = "Lv" + group.playersInfo[i].level;
            // A null or empty avatar uses the Mushroom sprite; any other value is loaded as a
            // sprite name under the avatar folder.
            if (group.playersInfo[i].avatar == null || group.playersInfo[i].avatar.Equals(string.Empty))
            {
                memberList[i].transform.FindChild("invate").transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/Mushroom");
            }
            else
            {
                memberList[i].transform.FindChild("invate").transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/" + group.playersInfo[i].avatar);
            }

            // Disabling the invite button on a filled slot stops it being used to invite again;
            // an emptied slot enables it below.
            memberList[i].transform.FindChild("invate").GetComponent<Button>().enabled = false;
        }


        // Starts where the players end: with one player only slot 1 becomes an invite slot, and
        // with two or more the loop does not run.
        for (int i = group.playersInfo.Length; i < 2; i++)
        {
            memberList[i].transform.FindChild("name").GetComponent<Text>().text = "等待队友加入";
            memberList[i].transform.FindChild("invate").transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("groupUI/yaoqing");
            memberList[i].transform.FindChild("invate").GetComponent<Button>().enabled = true;
        }
    }
}
