/*
 * Runs the monthly sign-in panel. When enabled, it turns off the background gesture and fetches
 * the user. It then builds one grid cell for each mission whose range is "month", and labels the
 * button Close or Get depending on whether the user's last sign-in day equals today. SignIn either
 * closes the panel or posts the sign-in. On success it re-reads the user, runs any mission keyed
 * on "month_signin_count" whose threshold equals the new count, and marks that day's cell as done.
 * itemList and missionList are filled by the build step and emptied together by DeleteItem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using App.Audio;

public class SignManager : MonoBehaviour
{

	public GameObject scrollRect;
	public GameObject content;

	/// <summary>
	/// Cells are kept in creation order, so index n-1 belongs to the nth sign-in of the month.
	/// </summary>
	public List<GameObject> itemList = new List<GameObject>();
	GameObject sign_item;
	Vector2 contentSize;
	float sign_item_height;
	/// <summary>
	/// Minimum number of rows the content area is stretched to fit.
	/// </summary>
	int scroll_layer = 4;

	public Button btn_sign;
	/// <summary>
	/// Chooses what SignIn does: true closes the panel, false posts a sign-in.
	/// </summary>
	private bool isSignIn;
	List<Mission> missionList = new List<Mission>();

	void Start()
	{
		// Recorded once so CreateItem can fall back to the designed size. CreateItem also needs
		// the prefab and cell height loaded here before it runs.
		contentSize = this.content.GetComponent<RectTransform>().sizeDelta;
		sign_item = Resources.Load("Perfabs/UIperfabs/SignInItem") as GameObject;
		sign_item_height = this.content.GetComponent<GridLayoutGroup>().cellSize.y;
	}

	void OnDisable()
	{
		// 添加背景的手势识别
		GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
	}

	void OnEnable()
	{
		//设置背景为不可滑动
		GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();

		StartCoroutine(NetWorkUtils.GetUsers((response) =>
		{
			ConfigManager.user = JsonToObject.UserToObject(response).userr;
			//枚举所有数据，确定签到任务类型
			for (int i = 0; i < ConfigManager.missions.Length; i++)
			{
				if (ConfigManager.missions[i].range.Equals("month"))
				{
					missionList.Add(ConfigManager.missions[i]);
				}
			}
			for (int j = 0; j < missionList.Count; j++)
			{
				CreateItem(j, missionList[j]);
			}
			//根据最新签到时间和现在的时间，判断是否已经签到
			string temp = ConfigManager.user.innerUser.signin_last_day;
			string today = PlayerPrefsMgr.Today;
			// Plain string equality, so the stored day and PlayerPrefsMgr.Today must use the same
			// format.
			if (temp.Equals(today))
			{
				isSignIn = true;
				btn_sign.transform.FindChild("Text").GetComponent<Text>().text = Localization.Instance.Close;
			}
			else
			{
				isSignIn = false;
				btn_sign.transform.FindChild("Text").GetComponent<Text>().text = Localization.Instance.BtnTextGet;
			}
		}, PlayerPrefsMgr.Uid));

	}

	//点击领取或者关闭
	public void SignIn()
	{
		CommonAudioMgr.Instance.PlayButton();
		//更新糖果和钻石的
		if (GameObject.Find("IndexPanel") != null)
		{
			GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
		}

		// The mask is removed before branching, so it is gone even while the sign-in request is
		// pending.
		Utils.DisappearBlackMaskPanel(transform.parent);
		//关闭签到面板
		if (isSignIn)
		{
			DeleteItem();
			gameObject.SetActive(false);
			return;
		}
		//开始领取签到
		Utils.ShowLoading();
		StartCoroutine(NetWorkUtils.SignIn((response) =>
		{
			Utils.CloseLoading();
			JsonData jd = JsonMapper.ToObject(response);
			int code = (int)jd["code"];
			if (code == 200)
			{
				UserModel userm = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid);
				string keyname = "month_signin_count";
				Utils.ShowDialogCommon(Localization.Instance.SignSuccess, GameObject.Find("MainCanvas"), null);
				for (int i = 0; i < ConfigManager.missions.Length; i++)
				{
					if (ConfigManager.missions[i].param_name.Equals(keyname))
					{
						// Example: a mission with param_value 7 triggers DoTask only on the
						// sign-in that makes the month count exactly 7.
						if (ConfigManager.missions[i].param_value == userm.userr.innerUser.month_signin_count)
						{
							StartCoroutine(NetWorkUtils.DoTask(ConfigManager.missions[i].id, (ss) =>
									{
										ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
										if (GameObject.Find("IndexPanel") != null)
										{
											GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
										}
										DeleteItem();
										gameObject.SetActive(false);
									}));
						}
					}
				}

				// The count is one-based and the list is zero-based. A count of 3 marks
				// itemList[2], so the count must be between 1 and itemList.Count.
				itemList[userm.userr.innerUser.month_signin_count - 1].transform.Find("Done").gameObject.SetActive(true);
				itemList[userm.userr.innerUser.month_signin_count - 1].transform.Find("shadow_bg").gameObject.SetActive(true);

			}
			else if (code == 1020 || code == 1021)
			{
				Utils.ShowDialogCommon(Localization.Instance.AlreadySign, GameObject.Find("MainCanvas"), null);
				// On "already signed" or any other failure the panel object is destroyed, not just
				// hidden.
				Destroy(gameObject);
			}
			else
			{
				Utils.ShowDialogCommon(Localization.Instance.SignFail, GameObject.Find("MainCanvas"), null);
				Destroy(gameObject);
			}
		}));
	}

	public void CreateItem(int name, Mission mission)
	{
		GameObject item = Instantiate(sign_item);
		item.name = string.Empty + name;
		itemList.Add(item);
		item.transform.parent = content.transform;
		item.transform.localScale = new Vector3(1, 1, 1);

		if (mission.attachments[0].name.Equals("universal_shard"))
		{
			item.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/wannengsuipian");
		}
		item.transform.FindChild("Text").GetComponent<Text>().text = mission.attachments[0].number + string.Empty;
		// name is the zero-based index. With a month count of 3, cells 0 to 2 keep Done and shadow
		// visible, and later cells hide them.
		if (name >= ConfigManager.user.innerUser.month_signin_count)
		{
			item.transform.FindChild("Done").gameObject.SetActive(false);
			item.transform.FindChild("shadow_bg").gameObject.SetActive(false);
		}

		// Example: 4 rows of 100-high cells gives 4 × 124 = 496. A shorter content area is
		// stretched to 496; a taller one keeps its recorded size.
		if (contentSize.y <= scroll_layer * (sign_item_height + 24))
		{
			content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, scroll_layer * (sign_item_height + 24));
		}
		else
		{
			content.GetComponent<RectTransform>().sizeDelta = contentSize;
		}
	}

	/// <summary>
	/// Clearing both lists lets the next OnEnable rebuild from empty.
	/// </summary>
	public void DeleteItem()
	{
		for (int i = 0; i < itemList.Count; i++)
		{
			Destroy(itemList[i]);
		}
		itemList.Clear();
		missionList.Clear();
	}


}
