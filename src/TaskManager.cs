/*
 * Runs the task panel, which has two tabs: daily missions in content and achievement ("all")
 * missions in content2. Start fetches the user and then the completed mission ids. InitTask
 * filters ConfigManager.missions by dropping completed, hidden, "signs_"-prefixed and monthly
 * ones, splits the rest by range with claimable missions first, and rebuilds the tab chosen by
 * updateType. Each cell's progress is the user's value divided by param_value. That value is the
 * user level, or an int property of innerUser found by reflection under param_name. A claimable
 * cell's button calls DoTask, then getDoneTask, which rebuilds the list so the claimed mission
 * drops out. Achievement cells are otherwise built only when their tab is first opened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Reflection;
using System;
using System.Linq;
using App.Audio;

public class TaskManager : MonoBehaviour
{

	public GameObject scrollRect;
	public GameObject content;
	/// <summary>
	/// Daily cells, in the same order as dayMisssion.
	/// </summary>
	public List<GameObject> itemList = new List<GameObject>();
	GameObject task_item;
	Vector2 contentSize;
	float task_item_height;

	public GameObject scrollRect2;
	public GameObject content2;
	/// <summary>
	/// Achievement cells, in the same order as allMisssion.
	/// </summary>
	public List<GameObject> itemList2 = new List<GameObject>();
	GameObject task_item2;
	Vector2 contentSize2;
	float task_item_height2;

	public Button btn1;
	public Button btn2;
	public Button btn_close;

	List<Mission> dayMisssion = new List<Mission>();
	/// <summary>
	/// Holds daily missions that are not yet claimable, so they can be appended after the claimable
	/// ones.
	/// </summary>
	List<Mission> tempDayMisssion = new List<Mission>();
	List<Mission> allMisssion = new List<Mission>();
	/// <summary>
	/// Holds not-yet-claimable achievements that passed the prerequisite check, appended after the
	/// claimable ones.
	/// </summary>
	List<Mission> tempAllMisssion = new List<Mission>();
	private DoneTaskId doneTaskId;
	/// <summary>
	/// Becomes true once AllBtnClick has built cells from a non-empty list, so reopening the tab
	/// does not duplicate them.
	/// </summary>
	bool isFirstAllMission = false;
	//提醒红点
	public GameObject achievement;
	//红点背景
	public GameObject achievementBack;
	//判断有无红点_用于每次进来进行选择显示
	private bool isDayMission = false;
	/// <summary>
	/// Set in InitTask when any claimable mission of that range exists; read only to pick the tab
	/// to show.
	/// </summary>
	private bool isAllMission = false;
	public Sprite normalBtn;
	public Sprite pressBtn;
	private int updateType = 1;

	void Awake()
	{
		// Must run before any cell is created, because it loads the prefab and records the content
		// sizes.
		InitScrollView();
		scrollRect2.SetActive(false);
	}
	void OnEnable()
	{
		GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
	}
	void OnDisable()
	{

		GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();

	}
	// Use this for initialization


	void Start()
	{
		//获取所有数据，每日任务和成就任务都有
		//用于找出完成的任务ID
		CLearList();
		// The user is fetched first because InitTask reads the user's fields through reflection.
		// getDoneTask(1) then builds the daily tab.
		StartCoroutine(NetWorkUtils.GetUsers((res) =>
		{
			ConfigManager.user = JsonToObject.UserToObject(res).userr;
			getDoneTask(1);
		}, PlayerPrefsMgr.Uid));


		btn1.onClick.AddListener(() =>
		{
			CommonAudioMgr.Instance.PlayButton();
			DayBtnClick();
		});
		btn2.onClick.AddListener(() =>
		{
			CommonAudioMgr.Instance.PlayButton();
			AllBtnClick();
		});

	}
	//打开每日任务
	void DayBtnClick()
	{
		scrollRect2.SetActive(false);
		scrollRect.SetActive(true);
		// The active tab's button gets normalBtn and the inactive one gets pressBtn.
		btn2.transform.GetComponent<Image>().sprite = pressBtn;
		btn1.transform.GetComponent<Image>().sprite = normalBtn;
	}
	//打开成就任务
	void AllBtnClick()
	{
		if (!isFirstAllMission)
		{
			for (int i = 0; i < allMisssion.Count; i++)
			{
				CreateItem2(i, allMisssion[i]);
			}
		}
		// If the list was empty, the flag stays false so a later open tries to build the cells
		// again.
		isFirstAllMission = allMisssion.Count > 0;
		scrollRect.SetActive(false);
		scrollRect2.SetActive(true);
		btn1.transform.GetComponent<Image>().sprite = pressBtn;
		btn2.transform.GetComponent<Image>().sprite = normalBtn;
	}
	//清除所有的原数据，用于重用
	public void CLearList()
	{
		dayMisssion.Clear();
		tempDayMisssion.Clear();
		allMisssion.Clear();
		tempAllMisssion.Clear();
	}

	//获取今日已经完成的任务ID
	public void getDoneTask(int updateType)
	{
		// updateType passes straight through to InitTask: 1 rebuilds the daily tab, any other
		// value rebuilds the achievement tab.
		StartCoroutine(NetWorkUtils.GetDoneTask((response) =>
		{
			doneTaskId = JSON.Parse<DoneTaskId>(response);
			InitTask(updateType);
		}));
	}
	//根据ID将任务全部判断后，添加到list中
	public void InitTask(int updateType)
	{
		// Clearing first keeps repeated refreshes from piling up missions.
		CLearList();
		for (int i = 0; i < ConfigManager.missions.Length; i++)
		{
			int alreadyCompletedMissions = 0;
			if (doneTaskId.alreadyCompletedMissionsId != null)
			{
				alreadyCompletedMissions = doneTaskId.alreadyCompletedMissionsId.Length;
			}
			bool isContain = false;
			for (int j = 0; j < alreadyCompletedMissions; j++)
			{
				if (doneTaskId.alreadyCompletedMissionsId[j] == ConfigManager.missions[i].id)
				{
					isContain = true;
					break;
				}
			}
			//已经完成的删掉
			if (isContain)
			{
				continue;
			}

			//是签到任务的 删掉；
			string signin_judge = ConfigManager.missions[i].param_name;
			string signin = string.Empty;
			// Only names longer than six characters are tested. "signs_7" yields "signs_" and is
			// skipped, while a name of exactly six characters leaves signin empty.
			if (signin_judge.Length > 6)
			{
				signin = signin_judge.Substring(0, 6);
			}
			if (ConfigManager.missions[i].display == 0 || signin.Equals("signs_")
				|| ConfigManager.missions[i].range.Equals("month"))
			{
				continue;
			}

			int userparam = 0;
			float paramCompare = 0;
			if (ConfigManager.missions[i].param_name.Equals("user_level"))
			{
				userparam = ConfigManager.user.level;
			}
			else
			{
				// The property is looked up by name on innerUser's runtime type and its value is
				// cast to int.
				PropertyInfo info = ConfigManager.user.innerUser.GetType().GetProperty(ConfigManager.missions[i].param_name);
				userparam = (int)info.GetValue(ConfigManager.user.innerUser, null);
			}
			// Example: 3 of 5 gives 0.6, so the mission is not claimable; 5 of 5 gives 1, so it is
			// claimable.
			paramCompare = ((float)userparam / (float)ConfigManager.missions[i].param_value);

			//全部任务和每日任务分开显示
			if (ConfigManager.missions[i].range.Equals("day"))
			{
				//满足条件并可以领取的
				if (paramCompare >= 1)
				{
					dayMisssion.Add(ConfigManager.missions[i]);
					//只要有一个可完成的满足条件就把红标打开
					isDayMission = true;
				}
				else
				{
					tempDayMisssion.Add(ConfigManager.missions[i]);
				}
			}
			else if (ConfigManager.missions[i].range.Equals("all"))
			{
				if (paramCompare >= 1)
				{
					allMisssion.Add(ConfigManager.missions[i]);
					isAllMission = true;
				}
				else
				{
					// A not-yet-claimable achievement is listed only if it has no prerequisite
					// (before_id 0) or its prerequisite id is in the completed list.
					// FirstOrDefault returns 0 when the id is absent, so the > 0 test counts on
					// ids being positive.
					if (ConfigManager.missions[i].before_id == 0 || (doneTaskId.alreadyCompletedMissionsId != null && doneTaskId.alreadyCompletedMissionsId.FirstOrDefault(j => j == ConfigManager.missions[i].before_id) > 0))
						tempAllMisssion.Add(ConfigManager.missions[i]);
				}
			}
		}
		// Claimable missions come first, followed by the rest.
		dayMisssion.AddRange(tempDayMisssion);
		allMisssion.AddRange(tempAllMisssion);
		//如果全部任务有红点，当天任务为0 ，则显示任务任务
		if (isAllMission && !isDayMission)
		{
			// This may build the achievement cells and switch tabs before the rebuild below runs.
			AllBtnClick();
		}
		//否则显示每日任务
		if (updateType == 1)
		{
			for (int i = 0; i < content.transform.childCount; i++)
			{
				Destroy(itemList[i]);
			}
			itemList.Clear();
			for (int i = 0; i < dayMisssion.Count; i++)
			{
				CreateItem(i, dayMisssion[i]);
			}
		}
		else
		{
			for (int i = 0; i < content2.transform.childCount; i++)
			{
				Destroy(itemList2[i]);
			}
			itemList2.Clear();
			// Rebuilding here does not touch isFirstAllMission.
			for (int i = 0; i < allMisssion.Count; i++)
			{
				CreateItem2(i, allMisssion[i]);
			}
		}

	}

	public void InitScrollView()
	{
		// Both lists start at the same anchored offset.
		content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -315);
		content2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -315);

		contentSize = this.content.GetComponent<RectTransform>().sizeDelta;
		// Both tabs use the same prefab.
		task_item = Resources.Load("Perfabs/UIPerfabs/task_item") as GameObject;
		task_item_height = task_item.GetComponent<RectTransform>().sizeDelta.y;


		contentSize2 = this.content2.GetComponent<RectTransform>().sizeDelta;
		task_item2 = Resources.Load("Perfabs/UIPerfabs/task_item") as GameObject;
		task_item_height2 = task_item2.GetComponent<RectTransform>().sizeDelta.y;
	}
	public void CreateItem(int name, Mission mission)
	{
		GameObject item = Instantiate(task_item);
		item.name = string.Empty + name;
		itemList.Add(item);
		item.transform.parent = this.content.transform;
		item.transform.localScale = new Vector3(1, 1, 1);

		item.transform.Find("title").GetComponent<Text>().text = mission.title;
		item.transform.Find("content").GetComponent<Text>().text = mission.content;

		//按钮
		var button = item.transform.Find("Button").GetComponent<Button>();
		var candy = item.transform.Find("candy").gameObject;
		var diamond = item.transform.Find("diamond").gameObject;


		//参数
		int userparam = ConfigManager.user.level;
		if (!mission.param_name.Equals("user_level"))
		{
			PropertyInfo info = ConfigManager.user.innerUser.GetType().GetProperty(mission.param_name);
			userparam = (int)info.GetValue(ConfigManager.user.innerUser, null);
		}
		float paramCompare = ((float)userparam / (float)mission.param_value);
		if (paramCompare >= 1)
		{
			// Only the bar is clamped. The label still shows the raw value, for example "7/5".
			paramCompare = 1;
			// Only claimable cells get a listener; other cells hide the button. Capturing mission
			// ties the claim to this cell.
			button.onClick.AddListener(() =>
			{
				// The claim uses the mission this cell was built for, so it does not depend on
				// the current order of dayMisssion.
				CommonAudioMgr.Instance.PlayButton();
				Utils.ShowLoading();	//显示加载页面

				StartCoroutine(NetWorkUtils.DoTask(mission.id, (response) =>
				  {
					  Utils.CloseLoading();	//关闭加载页面
					  JsonData jd = JsonMapper.ToObject(response);
					  int code = (int)jd["code"];
					  //更新首页数据
					  if (GameObject.Find("IndexPanel") != null)
					  {
						  GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
					  }

					  if (code == 200)
					  {
						  GameObject.Find("MainCanvas").GetComponent<Utils>().ShowTaskDialog("领取成功！", gameObject);
						  // After a successful claim, the user is re-read, the home panel is
						  // refreshed, and the daily tab is rebuilt.
						  ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
						  GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().CheckDoneTask();
						  if (GameObject.Find("IndexPanel") != null)
						  {
							  GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
						  }
						  getDoneTask(1);
					  }
					  else
					  {
						  Utils.ShowDialogCommon(Localization.Instance.GetFail, GameObject.Find("MainCanvas"));

					  }
				  }));

			});
		}
		else
		{
			button.gameObject.SetActive(false);
		}
		item.transform.Find("LoadProgress").GetComponent<LoadProgress>().ProgressValue = paramCompare;
		item.transform.Find("LoadProgress").FindChild("Text").GetComponent<Text>().text = userparam + "/" + mission.param_value;
		//糖果和钻石
		if (mission.attachments.Length == 1)
		{
			candy.SetActive(false);
			diamond.SetActive(true);
			diamond.transform.FindChild("Text").GetComponent<Text>().text = "×" + mission.attachments[0].number;
			if (mission.attachments[0].name.Equals("candy"))
			{
				diamond.GetComponent<Image>().sprite = Resources.Load<Sprite>("taskUI/tangguo");
			}
			else if (mission.attachments[0].name.Equals("diamond"))
			{
				diamond.GetComponent<Image>().sprite = Resources.Load<Sprite>("taskUI/shuijing");
			}
			else
			{
				diamond.GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/wannengsuipian");
			}
		}
		else if (mission.attachments.Length == 2)
		{
			candy.SetActive(true);
			diamond.SetActive(true);
			candy.transform.FindChild("Text").GetComponent<Text>().text = "×" + mission.attachments[0].number;
			diamond.transform.FindChild("Text").GetComponent<Text>().text = "×" + mission.attachments[1].number;

			if (mission.attachments[0].name.Equals("candy"))
			{
				candy.GetComponent<Image>().sprite = Resources.Load<Sprite>("taskUI/tangguo");
			}
			else if (mission.attachments[0].name.Equals("diamond"))
			{
				candy.GetComponent<Image>().sprite = Resources.Load<Sprite>("taskUI/shuijing");
			}
			else
			{
				candy.GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/wannengsuipian");
			}

			if (mission.attachments[1].name.Equals("candy"))
			{
				diamond.GetComponent<Image>().sprite = Resources.Load<Sprite>("taskUI/tangguo");
			}
			else if (mission.attachments[1].name.Equals("diamond"))
			{
				diamond.GetComponent<Image>().sprite = Resources.Load<Sprite>("taskUI/shuijing");
			}
			else
			{
				diamond.GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/wannengsuipian");
			}
		}
		else
		{
			candy.SetActive(false);
			diamond.SetActive(false);
		}

		AgainRefreshHeight();
	}
	//刷新高度
	public void AgainRefreshHeight()
	{
		// Example: items 100 high and 6 missions give a threshold of 600. A content height of 600
		// or less is set to 6 × 115 = 690. This uses the full mission count, not the cells built
		// so far, so every call gives the same result.
		if (contentSize.y <= task_item_height * dayMisssion.Count)
		{
			content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, dayMisssion.Count * (task_item_height + 15));
		}
		else
		{
			content.GetComponent<RectTransform>().sizeDelta = contentSize;
		}
	}
	public void CreateItem2(int name, Mission mission)
	{
		GameObject item = Instantiate(task_item2);
		item.name = string.Empty + name;
		itemList2.Add(item);
		item.transform.parent = this.content2.transform;
		item.transform.localScale = new Vector3(1, 1, 1);

		item.transform.Find("title").GetComponent<Text>().text = mission.title;
		item.transform.Find("content").GetComponent<Text>().text = mission.content;

		//按钮
		var button = item.transform.Find("Button").GetComponent<Button>();
		var candy = item.transform.Find("candy").gameObject;
		var diamond = item.transform.Find("diamond").gameObject;


		//参数
		int userparam = 0;
		float paramCompare = 0;
		if (mission.param_name.Equals("user_level"))
		{
			userparam = ConfigManager.user.level;
		}
		else
		{
			PropertyInfo info = ConfigManager.user.innerUser.GetType().GetProperty(mission.param_name);
			userparam = (int)info.GetValue(ConfigManager.user.innerUser, null);
		}
		paramCompare = ((float)userparam / (float)mission.param_value);
		if (paramCompare >= 1)
		{
			paramCompare = 1;
			button.onClick.AddListener(() =>
			{
				Utils.ShowLoading();	//显示加载页面
				CommonAudioMgr.Instance.PlayButton();
				StartCoroutine(NetWorkUtils.DoTask(mission.id, (response) =>
				{
					Utils.CloseLoading();	//关闭加载页面
					JsonData jd = JsonMapper.ToObject(response);
					int code = (int)jd["code"];
					if (code == 200)
					{
						//更新页面数据
						getDoneTask(2);

						// The mask, backing and badge are each moved to last sibling so they draw
						// on top. The badge is then scaled to 4 over one second.
						Utils.AppearBlackMaskPanel(this.transform);
						this.achievementBack.SetActive(true);
						this.achievement.SetActive(true);
						achievementBack.transform.SetAsLastSibling();
						iTween.ScaleTo(achievement, new Vector2(4.0f, 4.0f), 1.0f);
						achievement.transform.SetAsLastSibling();

						StartCoroutine(achievementButtonOnclick());

						ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
						GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().CheckDoneTask();

						if (GameObject.Find("IndexPanel") != null)
						{
							GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
						}
					}
					else
					{
						string msg = (string)jd["msg"];
						Utils.ShowDialogCommon(Localization.Instance.GetFail, GameObject.Find("MainCanvas"));
					}

				}));
			});
		}
		else
		{
			button.gameObject.SetActive(false);
		}

		item.transform.Find("LoadProgress").FindChild("Text").GetComponent<Text>().text = userparam + "/" + mission.param_value;
		item.transform.Find("LoadProgress").GetComponent<LoadProgress>().ProgressValue = paramCompare;
		//糖果和钻石
		for (int i = 0; i < mission.attachments.Length; i++)
		{
			print("--------------------attachementS:" + mission.attachments[i].name);
			if (mission.attachments[i].name.Equals("candy"))
			{
				candy.SetActive(true);
				candy.transform.FindChild("Text").GetComponent<Text>().text = "×" + mission.attachments[i].number;
			}
			else
			{
				diamond.SetActive(true);
				diamond.transform.FindChild("Text").GetComponent<Text>().text = "×" + mission.attachments[i].number;

				if (mission.attachments[i].name.Equals("universal_shard"))
				{
					diamond.GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/wannengsuipian");
				}
			}
		}


		AgainRefreshHeight2();
	}
	public void AgainRefreshHeight2()
	{
		if (contentSize2.y <= task_item_height2 * allMisssion.Count)
		{
			content2.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize2.x, allMisssion.Count * (task_item_height2 + 15));
		}
		else
		{
			content2.GetComponent<RectTransform>().sizeDelta = contentSize2;
		}
	}

	/// <summary>
	/// Hides the panel instead of destroying it; OnDisable then restores the background gesture.
	/// </summary>
	public void CloseButtonAction()
	{
		CommonAudioMgr.Instance.PlayButton();
		Utils.DisappearBlackMaskPanel(transform.parent);
		transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Waits one frame, then attaches the dismiss handler. The handler resets the badge scale to 0
	/// so the next ScaleTo grows it from nothing.
	/// </summary>
	private IEnumerator achievementButtonOnclick()
	{
		yield return 1;
		achievement.GetComponent<Button>().onClick.AddListener(() =>
		{
			Utils.DisappearBlackMaskPanel(transform);
			achievementBack.SetActive(false);
			achievement.transform.localScale = new Vector2(0.0f, 0.0f);
			achievement.gameObject.SetActive(false);
		});
	}


}
