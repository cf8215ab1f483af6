/*
 * Fills a five-seat team lobby from a GroupInfoStruct and handles its buttons. SetInfo stores the
 * group in a static field and titles the panel with the room id, and SetMember fills the seats.
 * EnterGame hides the panel, marks the session online and starts the match through the index
 * panel. Exit leaves the room and destroys the panel and its mask.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class FiveGroup : MonoBehaviour
{
    public Text groupNumber;
    public Text tipText;
    public List<GameObject> memberList;
    public Button exit;
    public Button enter;
    /// <summary>
    /// Static, so the last group shown stays readable from anywhere after this panel is destroyed.
    /// </summary>
    public static GroupInfoStruct groupInfo;
    public Sprite noImg;

    public void EnterGame()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // Found by its clone name, so the panel must keep the default name Unity gives an
        // instantiated prefab.
        GameObject.Find("FiveGroupPanel(Clone)").SetActive(false);
        NewIndexManager.indexPanelTranformStatus = 2;
        ConfigManager.isOnline = true;
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").GetComponent<GameTypeButtonAction>().StartGame();
    }
    public void Exit()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        GameObject.Find("MainCanvas").GetComponent<RoomController>().QuitRoom();
        Destroy(GameObject.Find("BlackMask(Clone)"));
        Destroy(GameObject.Find("FiveGroupPanel(Clone)"));
    }

	//-------------------
	//内容设置
	
	public void SetInfo(GroupInfoStruct group)
	{
        groupInfo = group;
        groupNumber.text = "竞技场·队伍:" + group.roomInfo.id;
        tipText.text = "小贴士：同一队伍的虫子将不会发生碰撞哦！";
        SetMember(group);
	}
    /// <summary>
    /// Expects five memberList entries and at most five players, one seat per player. The enter
    /// button is only switched on when the first listed player is this user.
    /// </summary>
    public void SetMember(GroupInfoStruct group)
    {
        for (int i = 0; i < group.playersInfo.Length; i++)
        {
            if (i == 0 && group.playersInfo[0].uid == ConfigManager.user.uid)
            {
                enter.GetComponent<Image>().sprite = Resources.Load<Sprite>("groupUI/chuji");
                enter.enabled = true;
            }
            memberList[i].transform.FindChild("name").GetComponent<Text>().text = group.playersInfo[i].name;
            memberList[i].transform.FindChild("level").GetComponent<Text>().text = "Lv" + group.playersInfo[i].level;
            // A null or empty avatar name falls back to a default sprite.
            if (group.playersInfo[i].avatar == null || group.playersInfo[i].avatar.Equals(string.Empty))
            {
                memberList[i].transform.FindChild("invate").GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/Mushroom");
            }
            else
            {
                memberList[i].transform.FindChild("invate").GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/" + group.playersInfo[i].avatar);
            }
            // Disables the invite button on filled seats; empty seats enable it again below, so
            // reused seats get it again.
            memberList[i].transform.FindChild("invate").GetComponent<Button>().enabled = false;
        }
        // Fills the remaining seats up to five with the waiting text and invite icon. A Button is
        // added first if the seat lacks one.
        for (int i = group.playersInfo.Length; i < 5; i++)
        {
            memberList[i].transform.FindChild("name").GetComponent<Text>().text = "等待队友加入";
            memberList[i].transform.FindChild("invate").GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("groupUI/yaoqing");
            if (memberList[i].transform.FindChild("invate").GetComponent<Button>() == null)
            {
                memberList[i].transform.FindChild("invate").gameObject.AddComponent<Button>();
            }
            memberList[i].transform.FindChild("invate").GetComponent<Button>().enabled = true;
            // Seats at or beyond maxPlayers are closed: for example, with maxPlayers 3 and one
            // player, seats 1 and 2 show invites and seats 3 and 4 show noImg.
            if (i >= group.roomInfo.maxPlayers)
            {
                memberList[i].transform.FindChild("name").gameObject.SetActive(false);
                memberList[i].transform.FindChild("Text").gameObject.SetActive(false);
                memberList[i].transform.FindChild("invate").FindChild("Image").GetComponent<Image>().sprite = noImg;
            }
        }
    }

   
}
