/*
 * Builds the end-of-match results screen for the three-team mode from the static taRecord, which
 * must be assigned before Start runs. Start splits the player records by teamId and reads row and
 * panel sizes from the item prefab and the first panel. FindWinnerTeam then sorts each team by hp
 * and fills the three ranked panels in order: the winner first, then the other two ordered by
 * total hp through FindTwoAndThree. SetProgressColor fills each row, and the panel that holds the
 * local player's uid sets ranking, which Share later sends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using App.Audio;

public class TaFinishPanel : MonoBehaviour {
	/// <summary>
	/// ta模式结算
	/// </summary>
	public GameObject oneItem;
	public GameObject twoItem;
	public GameObject threeItem;
	public GameObject content;
	GameObject item;
	/// <summary>
	/// Vertical offset of the first row inside each panel; row i is placed at y = -(50 + i *
	/// itemHeight).
	/// </summary>
	int startX = 50;

	int itemHeight;
	int topViewHeight;
	int itemWidth;
	int itemInterval;
	public static RecvMobaRecord taRecord;
	List<RecvPlayerMobaRecord> team1 = new List<RecvPlayerMobaRecord>();
	List<RecvPlayerMobaRecord> team2 = new List<RecvPlayerMobaRecord>();
	List<RecvPlayerMobaRecord> team3 = new List<RecvPlayerMobaRecord>();

	int team1id = 0;
	int team2id = 0;
	int team3id = 0;
	int winner;
	public Sprite redL;
	public Sprite redC;
	public Sprite redR;
	public Sprite blueL;
	public Sprite blueC;
	public Sprite blueR;
	public Sprite yellowL;
	public Sprite yellowC;
	public Sprite yellowR;
	public Sprite redBg;
	public Sprite blueBg;
	public Sprite yellowBg;

	Color red = new Color(211f / 255f, 51f / 255f, 51f / 255f, 1);
	Color blue = new Color(98f / 255f, 154f / 255f, 221f / 255f, 1);
	Color yellow = new Color(1f, 197f / 255f, 36f / 255f, 1);
	/// <summary>
	/// Rank of the local player's team, from 1 to 3; it stays 1 unless SetTwoItem or SetThreeItem
	/// finds the local uid, and Share sends it.
	/// </summary>
	int ranking = 1;

	public Image topIcon;
	public Sprite winIcon;
	public Sprite defeatIcon;
	/// <summary>
	/// Total hp of the winning team, summed by SetOneItem and used as the denominator for that
	/// panel's progress bars.
	/// </summary>
	int team1EatCandy;
	RecvPlayerMobaRecord myWorm;

	void Start()
	{
		// The winner id from WinOrFail picks the win or defeat banner and also decides which team
		// fills the first panel.
		winner = WinOrFail.winner;
		if (winner == ConfigManager.gameTeamId)
		{
			topIcon.sprite = winIcon;
		}
		else
		{
			topIcon.sprite = defeatIcon;
		}

		// Records with a teamId other than 1, 2 or 3 are dropped and appear in no panel.
		for (int i = 0; i < taRecord.user_data.Length; i++)
		{
			int teamId = taRecord.user_data[i].teamId;
			if(teamId == 1)
			{
				team1.Add(taRecord.user_data[i]);
			}
			else if(teamId == 2)
			{
				team2.Add(taRecord.user_data[i]);
			}
			else if (teamId == 3)
			{
				team3.Add(taRecord.user_data[i]);
			}
		}
		
		itemInterval = 10;
		item = Resources.Load("Perfabs/TaItem") as GameObject;
		// Row height comes from the prefab, and panel width and header height come from oneItem;
		// these must be read before FindWinnerTeam, which uses them to place rows and size panels.
		itemHeight = (int)item.GetComponent<RectTransform>().sizeDelta.y;
		topViewHeight = (int) oneItem.transform.Find("TopView").GetComponent<RectTransform>().sizeDelta.y;
		itemWidth = (int) oneItem.GetComponent<RectTransform>().sizeDelta.x;

		// Must run before the content height is summed, because the Set*Item calls resize the
		// three panels that the sum reads. Example: panel heights 340, 260 and 180 give 10 * 2 +
		// 780 = 800.
		FindWinnerTeam();
		float contentHeight = itemInterval *2  +oneItem.GetComponent<RectTransform>().sizeDelta.y + twoItem.GetComponent<RectTransform>().sizeDelta.y
			+ threeItem.GetComponent<RectTransform>().sizeDelta.y;
		content.GetComponent<RectTransform>().sizeDelta = new Vector2((float)itemWidth, contentHeight);
	}


	void FindWinnerTeam()
	{
		// After sorting, each list is in descending hp order, so index 0 is the team's top player
		// and its teamId identifies the whole list.
		SortList(team1);
		SortList(team2);
		SortList(team3);
		// Only the non-empty team whose id equals winner fills the first panel; if none matches,
		// no panel is filled.
		if (team1.Count > 0)
		{
			if (team1[0].teamId == winner)
			{
				SetOneItem(team1, FindColor(winner));
				// Each FindTwoAndThree call also rewrites team2EatCandy and team3EatCandy with the
				// same values, so the fields are correct when SetTwoItem and SetThreeItem read
				// them. An empty list builds no rows, so the black passed for it is not used.
				if (FindTwoAndThree(team2, team3)[0] == null || FindTwoAndThree(team2, team3)[0].Count < 1)
				{
					SetTwoItem(FindTwoAndThree(team2, team3)[0], Color.black);
				}
				else
				{
					SetTwoItem(FindTwoAndThree(team2, team3)[0], FindColor(FindTwoAndThree(team2, team3)[0][0].teamId));
				}
				if (FindTwoAndThree(team2, team3)[1] == null || FindTwoAndThree(team2, team3)[1].Count < 1)
				{
					SetThreeItem(FindTwoAndThree(team2, team3)[1], Color.black);
				}
				else
				{
					SetThreeItem(FindTwoAndThree(team2, team3)[1], FindColor(FindTwoAndThree(team2, team3)[1][0].teamId));
				}
				return;
			}
		}
		// Same layout with team2 as winner, and team1 and team3 competing for second place.
		if (team2.Count > 0)
		{
			if (team2[0].teamId == winner)
			{
				SetOneItem (team2, FindColor(winner));
				if (FindTwoAndThree (team1, team3) [0] == null || FindTwoAndThree (team1, team3) [0].Count < 1) {
					SetTwoItem (FindTwoAndThree (team1, team3) [0], Color.black);
				} else {
					SetTwoItem (FindTwoAndThree (team1, team3) [0], FindColor (FindTwoAndThree (team1, team3) [0] [0].teamId));
				}
				if (FindTwoAndThree (team1, team3) [1] == null || FindTwoAndThree (team1, team3) [1].Count < 1) {
					SetThreeItem (FindTwoAndThree (team1, team3) [1], Color.black);
				} else {
					SetThreeItem (FindTwoAndThree (team1, team3) [1], FindColor (FindTwoAndThree (team1, team3) [1] [0].teamId));
				}
				return;
			}
		}
		// Same layout with team3 as winner, and team1 and team2 competing for second place.
		if (team3.Count > 0)
		{
			if (team3 [0].teamId == winner) {
				SetOneItem (team3, FindColor(winner) );
				if (FindTwoAndThree (team1, team2) [0] == null || FindTwoAndThree (team1, team2) [0].Count < 1) {
					SetTwoItem (FindTwoAndThree (team1, team2) [0], Color.black);
				} else {
					SetTwoItem (FindTwoAndThree (team1, team2) [0], FindColor (FindTwoAndThree (team1, team2) [0] [0].teamId));
				}
				if (FindTwoAndThree (team1, team2) [1] == null || FindTwoAndThree (team1, team2) [1].Count < 1) {
					SetThreeItem (FindTwoAndThree (team1, team2) [1], Color.black);
				} else {
					SetThreeItem (FindTwoAndThree (team1, team2) [1], FindColor (FindTwoAndThree (team1, team2) [1] [0].teamId));
				}
			}
		}
	}


	/// <summary>
	/// Summed hp of the second and third panels' teams, written only as a side effect of
	/// FindTwoAndThree.
	/// </summary>
	int team2EatCandy, team3EatCandy;
	/// <summary>
	/// 查找第一名之外的team
	/// </summary>
	/// <param name="list2"></param>
	/// <param name="list3"></param>
	/// <returns></returns>
	List< List<RecvPlayerMobaRecord>> FindTwoAndThree(List<RecvPlayerMobaRecord> list2,List<RecvPlayerMobaRecord> list3)
	{
		// Returns the two lists as [second, third] ranked by summed hp, and stores those sums in
		// team2EatCandy and team3EatCandy in the same order. An empty list2 is placed last;
		// otherwise an empty list3 is placed last; otherwise the larger sum goes first, and a tie
		// puts list3 first. Example: sums 40 and 40 give [list3, list2].
		List<List<RecvPlayerMobaRecord>> twoAndthree = new List< List<RecvPlayerMobaRecord>>();
		int eat2 = 0, eat3 = 0;//两个队的总吃糖数
		for (int i = 0; i < list2.Count; i++)
		{
			eat2 += list2[i].hp;
		}
		for (int i = 0; i < list3.Count; i++)
		{
			eat3 += list3[i].hp;
		}

		if (list2 == null || list2.Count < 1)
		{
			twoAndthree.Add(list3);
			twoAndthree.Add(list2);
			team2EatCandy = eat3;
			team3EatCandy = eat2;
			return twoAndthree;
		}

		if (list3 == null || list3.Count < 1)
		{
			twoAndthree.Add(list2);
			twoAndthree.Add(list3);
			team2EatCandy = eat2;
			team3EatCandy = eat3;
			return twoAndthree;
		}

		if (eat2 > eat3)
		{
			twoAndthree.Add(list2);
			twoAndthree.Add(list3);
			team2EatCandy = eat2;
			team3EatCandy = eat3;
			return twoAndthree;
		}

		twoAndthree.Add(list3);
		twoAndthree.Add(list2);
		team2EatCandy = eat3;
		team3EatCandy = eat2;
		return twoAndthree;

	}


	/// <summary>
	/// 根据team里面的hp来排序
	/// </summary>
	/// <param name="list"></param>
	void SortList(List<RecvPlayerMobaRecord> list)
	{
		// In-place bubble sort that swaps only when the later entry has strictly more hp, so
		// entries with equal hp keep their received order. Example: hp 5, 9, 7 becomes 9, 7, 5.
		int n = list.Count;
		for (int i = 0; i < n-1; i++)
		{
			for (int j = 0; j < n - i - 1; j++)
			{
				if(list[j].hp < list[j+1].hp)
				{
					RecvPlayerMobaRecord temp = list[j];
					list[j] = list[j + 1];
					list[j + 1] = temp;
				}
			}
		}
	}


	/// <summary>
	/// 根据teamId返回color
	/// </summary>
	/// <param name="teamId"></param>
	/// <returns></returns>
	Color FindColor(int teamId)
	{
		// Any id other than 1 or 2 maps to yellow.
		if (teamId == 1)
		{
			return red;
		}
		else if (teamId == 2)
		{
			return blue;
		}
		else
		{
			return yellow;
		}
	}

	/// <summary>
	/// Fills one row instance. It picks the bar and avatar-frame sprites by comparing itemColor
	/// with the three team colors; any other color, such as black, falls through to the yellow set.
	/// It then writes name, level, avatar, kills and deaths, and sets the bar to hp divided by
	/// candyCall.
	/// </summary>
	void SetProgressColor(GameObject a,Color itemColor,RecvPlayerMobaRecord record,int candyCall)
	{
		if (itemColor == red)
		{
			a.transform.Find("LoadProgress").Find("Progress_Left").GetComponent<Image>().sprite = redL;
			a.transform.Find("LoadProgress").Find("Progress_Center").GetComponent<Image>().sprite = redC;
			a.transform.Find("LoadProgress").Find("Progress_Right").GetComponent<Image>().sprite = redR;
			a.transform.Find("avatar_bg").GetComponent<Image>().sprite = redBg;
		}
		else if (itemColor == blue)
		{
			a.transform.Find("LoadProgress").Find("Progress_Left").GetComponent<Image>().sprite = blueL;
			a.transform.Find("LoadProgress").Find("Progress_Center").GetComponent<Image>().sprite = blueC;
			a.transform.Find("LoadProgress").Find("Progress_Right").GetComponent<Image>().sprite = blueR;
			a.transform.Find("avatar_bg").GetComponent<Image>().sprite = blueBg;

		}
		else
		{
			a.transform.Find("LoadProgress").Find("Progress_Left").GetComponent<Image>().sprite = yellowL;
			a.transform.Find("LoadProgress").Find("Progress_Center").GetComponent<Image>().sprite = yellowC;
			a.transform.Find("LoadProgress").Find("Progress_Right").GetComponent<Image>().sprite = yellowR;
			a.transform.Find("avatar_bg").GetComponent<Image>().sprite = yellowBg;
		}
		a.transform.Find("name").GetComponent<Text>().text = record.nickname;
		a.transform.Find("name").GetComponent<Text>().color = itemColor;
		a.transform.Find("level").GetComponent<Text>().color = itemColor;
		a.transform.Find("level").GetComponent<Text>().text = "Lv " + record.level;
		a.transform.Find("avatar_bg").transform.Find("avatar").GetComponent<Image>().sprite = Resources.Load 
			<Sprite>("shop/wormsmall/worm/" + ConfigManager.wormtypes[record.wormtypeId].name_en);
		a.transform.Find("kill_num_img").Find("Text").GetComponent<Text>().text = record.kill + "";
		a.transform.Find("death_num_img").Find("Text").GetComponent<Text>().text = record.death + "";

		// The local player's row gets white name and level text instead of the team color, and its
		// record is kept in myWorm.
		if(record.uid == PlayerPrefsMgr.Uid)
		{
			myWorm = record;
			a.transform.Find("name").GetComponent<Text>().color = Color.white;
			a.transform.Find("level").GetComponent<Text>().color = Color.white;
		}
		float taWinScore = GameObject.Find("MainController").GetComponent<GameController>().taWinScore;
		// Bar value is the player's share of the team's total hp, capped at 1. Example: hp 30 in a
		// team totalling 40 gives 0.75 and shows 75%.
		float value = record.hp / (float)candyCall;
		if (value > 1)
		{
			value = 1;
		}
		a.transform.Find("LoadProgress").GetComponent<LoadProgress>().ProgressValue = value;//设置进度值
		// Math.Round with no mode rounds halves to even, so a value of 0.125 shows as 12%, not
		// 13%.
		value = (float)Math.Round(value * 100);
		a.transform.Find("Text").GetComponent<Text>().text = value + "%";
	}



	/// <summary>
	/// 设置第一个面板的道具和颜色
	/// </summary>
	/// <param name="list"></param>
	/// <param name="itemColor"></param>
	void SetOneItem(List<RecvPlayerMobaRecord> list, Color itemColor)
	{
		//第一名是获胜方
		//算出一队总分
		for (int i = 0; i < list.Count; i++)
		{
			// Adds onto the field rather than a local, so the total holds because FindWinnerTeam
			// calls this once; every row's bar then uses this sum.
			this.team1EatCandy += list[i].hp;
		}

		for (int i = 0; i < list.Count; i++)
		{
			// ranking starts at 1, so this assignment only restates the default.
			if(list[i].uid == PlayerPrefsMgr.Uid)
			{
				ranking = 1;
			}
			GameObject a = GameObject.Instantiate(item);
			// Assigning parent keeps the world transform, so the local scale is reset to one
			// before the row is positioned within the panel.
			a.transform.parent = oneItem.transform;
			a.transform.localScale = Vector3.one;
			a.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -(startX + i * itemHeight));
			SetProgressColor(a, itemColor, list[i], team1EatCandy);
		}
		//设置框的高度
		oneItem.GetComponent<RectTransform>().sizeDelta = new Vector2((float)itemWidth, (float)(topViewHeight + itemHeight * list.Count));
	}

	/// <summary>
	/// Places the second panel one itemInterval below the first, so SetOneItem must have sized
	/// oneItem first; rows and height follow the same scheme, with bars measured against
	/// team2EatCandy.
	/// </summary>
	void SetTwoItem(List<RecvPlayerMobaRecord> list, Color itemColor)
	{
		twoItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(oneItem.GetComponent<RectTransform>().sizeDelta.y + itemInterval));
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].uid == PlayerPrefsMgr.Uid)
			{
				ranking = 2;
			}

			GameObject a = GameObject.Instantiate(item);
			a.transform.parent = twoItem.transform;
			a.transform.localScale = Vector3.one;
			a.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -(startX + i * itemHeight));
			SetProgressColor(a, itemColor, list[i], team2EatCandy);
		}
		// Height grows with row count. Example: topViewHeight 100, itemHeight 80 and 3 rows give
		// 340.
		twoItem.GetComponent<RectTransform>().sizeDelta = new Vector2((float)itemWidth, (float)(topViewHeight + itemHeight * list.Count));
	}

	/// <summary>
	/// Placed below both earlier panels with two gaps. Example: panel heights 340 and 260 put it at
	/// y = -(340 + 260 + 20) = -620.
	/// </summary>
	void SetThreeItem(List<RecvPlayerMobaRecord> list, Color itemColor)
	{
		threeItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(oneItem.GetComponent<RectTransform>().sizeDelta.y + twoItem.GetComponent<RectTransform>().sizeDelta.y + itemInterval * 2));
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].uid == PlayerPrefsMgr.Uid)
			{
				ranking = 3;
			}
			GameObject a = GameObject.Instantiate(item);
			a.transform.parent = threeItem.transform;
			a.transform.localScale = Vector3.one;
			a.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -(startX + i * itemHeight));
			SetProgressColor(a, itemColor, list[i], team3EatCandy);
		}
		threeItem.GetComponent<RectTransform>().sizeDelta = new Vector2((float)itemWidth, (float)(topViewHeight + itemHeight * list.Count));
	}


	public void Home()
    {
        // Plays the button sound, then delegates to GameController.Home on the MainController
        // object.
        CommonAudioMgr.Instance.PlayButton();
        GameObject.Find("MainController").GetComponent<GameController>().Home();
    }

    public void Share()
    {
		CommonAudioMgr.Instance.PlayButton();

		// When no saved share image exists under persistentDataPath/QRCode, enables DrawTest on
		// Canvas with shareType 2, the ranking as num1 and -1 as num2. Otherwise it shares
		// directly through UMShareManager with a fixed title and text, the ranking and -1.
		if (!File.Exists(Application.persistentDataPath + "/QRCode/shareImage.png"))
		{
			GameObject.Find("Canvas").GetComponent<DrawTest>().enabled = true;
			GameObject.Find("Canvas").GetComponent<DrawTest>().shareType = 2;
			GameObject.Find("Canvas").GetComponent<DrawTest>().num1 = ranking + "";
			GameObject.Find("Canvas").GetComponent<DrawTest>().num2 = -1 + "";
		}
		else
		{
			UMShareManager.Instance.GameOverShared("MOBA模式贪吃虫，快来一起开黑", "真人对战贪吃虫，虫在塔在，下波团战等你一起来", ranking + "", -1 + "");
		}

	}
}
