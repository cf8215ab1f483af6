/*
 * Runs a prize draw paid in candy or diamonds, one or ten pulls at a time. A buy button sets the
 * draw type, the count and the icon to bounce. GetBox then checks the balance, locks drawing with
 * isClick and bounces the icon until StartRequest calls the server 1.5 seconds later. A successful
 * reply shows either the single-prize panel or items spawned one by one, and some of those items
 * later swap their picture through queued ChangeView calls. The close listener that unlocks
 * drawing is added only after the last reveal or swap.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Choujiang : MonoBehaviour
{
	private string type;
	private int number;
	public GameObject ShowGoods;
	public GameObject OneGoodsPanel;
	public GameObject TenGoodsPanel;
	private GameObject item;
	public GameObject scrollRect;
	public GameObject content;
	public Text candyOneText;
	public Text candyTenText;
	public Text diamondOneText;
	public Text diamondTenText;
	public Text candyText;
	public Text diamondText;
	public GameObject candyIcon;
	public GameObject diamondIcon;
	private GameObject targetTransform;
	/// <summary>
	/// Index into changeViews and boxAttachs of the next entry ChangeView will swap; the two lists
	/// stay parallel.
	/// </summary>
	private int changePostion = 0;
	/// <summary>
	/// True from a passed balance check until the result panel is closed or the server rejects the
	/// draw, which blocks overlapping draws.
	/// </summary>
	private bool isClick;
	private List<GameObject> changeViews = new List<GameObject> ();
	private List<BoxAttachs> boxAttachs = new List<BoxAttachs> ();
	public List<Sprite> starsIcon;
	public GameObject chouJiangRule;
	public Button closeRule;
	public Button openRule;
	// Use this for initialization
	void Start ()
	{
		item = Resources.Load ("Perfabs/BoxItem")as GameObject;

		candyOneText.text = ConfigManager.candyOne + "";
		candyTenText.text = ConfigManager.candyTen + "";
		diamondOneText.text = ConfigManager.diamondOne + "";
		diamondTenText.text = ConfigManager.diamondTen + "";
		closeRule.onClick.AddListener (delegate {
			App.Audio.CommonAudioMgr.Instance.PlayButton ();
			chouJiangRule.SetActive (false);
		});
		openRule.onClick.AddListener (delegate {
			App.Audio.CommonAudioMgr.Instance.PlayButton ();
			chouJiangRule.SetActive (true);
		});
	}

	void OnEnable ()
	{
		// Disables background swiping on the index screen while this panel is open; OnDisable
		// restores it.
		GameObject.Find ("IndexPanel").transform.Find ("BackgroundLayer").Find ("Background_1").GetComponent<FingerEvent> ().RemoveGesture ();
		diamondText.text = ConfigManager.user.gold_balance + "";
		candyText.text = ConfigManager.user.balance + "";
	}

	void OnDisable ()
	{
		GameObject.Find ("IndexPanel").transform.Find ("BackgroundLayer").Find ("Background_1").GetComponent<FingerEvent> ().AddGesture ();
	}

	public void Back ()
	{
		App.Audio.CommonAudioMgr.Instance.PlayButton ();
		gameObject.SetActive (false);
	}

	public void CandyOne ()
	{
		App.Audio.CommonAudioMgr.Instance.PlayButton ();
		type = "normal";
		number = 1;
		targetTransform = candyIcon;
		GetBox ();
	}

	public void CandyTen ()
	{
		App.Audio.CommonAudioMgr.Instance.PlayButton ();
		type = "normal";
		number = 10;
		targetTransform = candyIcon;
		GetBox ();
	}

	public void DiamondOne ()
	{
		App.Audio.CommonAudioMgr.Instance.PlayButton ();
		type = "adv"; 
		number = 1;
		targetTransform = diamondIcon;
		GetBox ();
	}

	public void DiamondTen ()
	{
		App.Audio.CommonAudioMgr.Instance.PlayButton ();
		type = "adv";
		number = 10;
		targetTransform = diamondIcon;
		GetBox ();
	}

	public void CloseShowPanel ()
	{
		App.Audio.CommonAudioMgr.Instance.PlayButton ();
		ShowGoods.SetActive (false);
		// Clears the close listener so the next draw can add a fresh one.
		ShowGoods.GetComponent<Button> ().onClick.RemoveAllListeners ();
		OneGoodsPanel.SetActive (false);	
		TenGoodsPanel.SetActive (false);
		// Resets the single-prize panel to zero scale so the scale tween in CheckItemType pops it
		// in again next time.
		OneGoodsPanel.transform.localScale = new Vector2 (0f, 0f);

		// Destroy is deferred to the end of the frame, so the child count stays fixed and the loop
		// visits each child.
		for (int i = 0; i < content.transform.childCount; i++) {

			Destroy (content.transform.GetChild (i).gameObject);
		}
	}

	private void GetBox ()
	{
		// Ignores taps while a draw is in progress.
		if (isClick) {
			return;
		}
		ClearChangeView ();
		if (type.Equals ("normal")) {
			if (number == 1) {
				if (ConfigManager.user.balance < ConfigManager.candyOne) {
					Utils.ShowDialogCommon ("糖果不足！", GameObject.Find ("MainCanvas"), null);
					return;
				}
			} else {
				// Any count other than 1 is priced as ten.
				if (ConfigManager.user.balance < ConfigManager.candyTen) {
					Utils.ShowDialogCommon ("糖果不足！", GameObject.Find ("MainCanvas"), null);
					return;
				}
			}
		} else {
			if (number == 1) {
				if (ConfigManager.user.gold_balance < ConfigManager.diamondOne) {
					Utils.ShowDialogCommon ("钻石不足！", GameObject.Find ("MainCanvas"), null);
					return;
				}
			} else {
				if (ConfigManager.user.gold_balance < ConfigManager.diamondTen) {
					Utils.ShowDialogCommon ("钻石不足！", GameObject.Find ("MainCanvas"), null);
					return;
				}
			}
		}
		isClick = true;
		// EnableJump fires at 0.1 and 0.9 seconds, and StartRequest at 1.5 seconds cancels the
		// repeat, so the icon bounces twice before the request.
		InvokeRepeating ("EnableJump", 0.1f, 0.8f);
		Invoke ("StartRequest", 1.5f);

	}

	public void StartRequest ()
	{


		// CancelInvoke with no arguments stops every pending Invoke on this component, which ends
		// the EnableJump repeat.
		CancelInvoke ();
		StartCoroutine (NetWorkUtils.OpenBox (type, number, (response) => {
			print ("-----------------抽奖:" + response);
			OpenBox obj = JSON.Parse<OpenBox> (response);
			if (obj.code == 200) {
				// One attachment goes to the single panel; any other count is revealed item by
				// item in the ten panel.
				if (obj.attachments.Length == 1) {
					ShowGoods.SetActive (true);
					OneGoodsPanel.SetActive (true);
					SetOneGoods (obj.attachments [0]);
				} else {
					ShowGoods.SetActive (true);
					TenGoodsPanel.SetActive (true);
					StartCoroutine (XunHuan (obj));

				}
				// Refreshes balances after any successful draw; isClick stays true until the close
				// listener runs.
				UpdateUserInfo ();
			} else {
				// A rejected draw unlocks at once and shows the msg field of the server reply.
				isClick = false;
				LitJson.JsonData responseJson = LitJson.JsonMapper.ToObject (response);
				string msg = (string)responseJson ["msg"];

				Utils.ShowDialogCommon (msg, GameObject.Find ("MainCanvas"), null);
			}
		}));
	}

	public void CreateItem (int index, BoxAttachs box)
	{
		GameObject go = GameObject.Instantiate (item);
		go.transform.parent = content.transform;
		go.name = index + "";
		CheckItemType (go, box, index);
		// With no items queued for a swap, the tenth item (index 9) is the last reveal, so it adds
		// the close listener; otherwise the final ChangeView does.
		if (index == 9 && changeViews.Count == 0) {
			AddCloseListener ();
		}

	}

	private void CheckItemType (GameObject a, BoxAttachs box, int index)
	{
		App.Audio.CommonAudioMgr.Instance.PlayReward ();
		// The first five characters of the prize name pick the branch; names starting with wormt
		// are treated as worms.
		string typeStr = box.name.Substring (0, 5);
		if (typeStr.Equals ("wormt")) {
			// Splitting at most once on '_' keeps everything after the first underscore, so a name
			// like x_7 gives key 7 into wormtypes.
			string[] str = box.name.Split (new char[] { '_' }, 2);
			string mark = str [1];
			string name_en = ConfigManager.wormtypes [int.Parse (mark)].name_en;
			int star_levle = ConfigManager.wormtypes [int.Parse (mark)].star_level; 
			a.transform.Find ("IconBg").Find ("Icon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("shop/wormsmall/worm/" + name_en);
			a.transform.Find ("StarIcon").gameObject.SetActive (true);
			a.transform.Find ("StarIcon").GetComponent<Image> ().sprite = starsIcon [star_levle - 1];

		} else {		
			// A prize with a from entry first shows that worm, then is queued for ChangeView to
			// swap it to the resource named by the prize.
			if (box.from != null) {
				string[] str = box.from.name.Split (new char[] { '_' }, 2);
				string mark = str [1];

				string name_en = ConfigManager.wormtypes [int.Parse (mark)].name_en;
				int star_levle = ConfigManager.wormtypes [int.Parse (mark)].star_level;
				a.transform.Find ("IconBg").Find ("Icon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("shop/wormsmall/worm/" + name_en);
				changeViews.Add (a);
				boxAttachs.Add (box);
				// ChangeView handles entries in list order, whichever delayed call fires. In the
				// ten panel, where items spawn 0.3 seconds apart, the call for item 9 lands about
				// 3.7 seconds after the first spawn and the call for item 0 about 5.5 seconds
				// after.
				Invoke ("ChangeView", 0.5f + 0.5f * (10 - index));
				a.transform.Find ("StarIcon").gameObject.SetActive (true);
				a.transform.Find ("StarIcon").GetComponent<Image> ().sprite = starsIcon [star_levle - 1];
			} else {		
				a.transform.Find ("Text").GetComponent<Text> ().text = "X " + box.number;
				// There is no break, so the last resourcetypes entry whose strid matches wins;
				// with no match the prefab's icon is kept.
				for (int i = 0, k = ConfigManager.resourcetypes.Length; i < k; i++) {
					if (ConfigManager.resourcetypes [i].strid.Equals (box.name)) {
						a.transform.Find ("IconBg").Find ("Icon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("backpack/" + ConfigManager.resourcetypes [i].name_en);
					}
				}
			}
		}
		Hashtable ht = new Hashtable ();
		ht.Add ("easeType", iTween.EaseType.easeOutBounce);
		ht.Add ("time", 0.2f);
		ht.Add ("loopType", "none");
		ht.Add ("scale", new Vector3 (1, 1));
		iTween.ScaleTo (a, ht);
	}

	private void AddCloseListener ()
	{
		ShowGoods.GetComponent<Button> ().onClick.AddListener (delegate {
			CloseShowPanel ();
			isClick = false;
		});
	}

	public void ChangeView ()
	{

		// Works on changeViews[changePostion], not on the item whose Invoke fired, turning its
		// icon into the matching resource and showing its count.
		GameObject a = changeViews [changePostion].transform.Find ("IconBg").Find ("Icon").gameObject;
		changeViews [changePostion].transform.Find ("Text").GetComponent<Text> ().text = "X " + boxAttachs [changePostion].number;
		changeViews [changePostion].transform.Find ("StarIcon").gameObject.SetActive (false);
		for (int i = 0, k = ConfigManager.resourcetypes.Length; i < k; i++) {
			if (ConfigManager.resourcetypes [i].strid.Equals (boxAttachs [changePostion].name)) {
				a.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("backpack/" + ConfigManager.resourcetypes [i].name_en);
				Hashtable ht = new Hashtable ();
				ht.Add ("easeType", iTween.EaseType.easeOutBounce);
				ht.Add ("time", 0.2f);
				ht.Add ("loopType", "none");
				ht.Add ("scale", new Vector3 (0, 0));
				iTween.ScaleTo (changeViews [changePostion], ht);
				// Hashtable.Add throws on an existing key, so scale is removed before it is added
				// again; the second tween waits 0.2 seconds for the shrink to finish.
				ht.Add ("delay", 0.2f);
				ht.Remove ("scale");
				ht.Add ("scale", new Vector3 (1, 1));
				iTween.ScaleTo (changeViews [changePostion], ht);

			}
		}
		// Once the last queued swap runs, the panel can be closed and drawing unlocked.
		if (changePostion + 1 == changeViews.Count) {
			AddCloseListener ();
		}
		changePostion++;

	}

	private void SetOneGoods (BoxAttachs box)
	{
		// Index 1 makes any queued swap fire after 0.5 + 0.5 × 9 = 5 seconds.
		CheckItemType (OneGoodsPanel, box, 1);
		AddCloseListener ();
	}

	private void UpdateUserInfo ()
	{
		StartCoroutine (NetWorkUtils.GetUsers ((response) => {
			UserModel user = JsonToObject.UserToObject (response);
			if (user.userr != null && string.IsNullOrEmpty (user.userr.avatar)) {
				foreach (var item in ConfigManager.wormtypes.Values) {
					if (item.visible == 1) {
						user.userr.avatar = item.name_en;
						break;
					}
				}
			}
			ConfigManager.user = user.userr;
			GameObject.Find ("IndexPanel").GetComponent<NewIndexManager>().DidPruchaseCrystal(); //刷新IndexPanel
			diamondText.text = ConfigManager.user.gold_balance + "";
			candyText.text = ConfigManager.user.balance + "";
			
		}, PlayerPrefsMgr.Uid));
	}

	void EnableJump ()
	{
		// Five tweens of 0.1 seconds each, delayed 0, 0.1, 0.2, 0.3 and 0.4 seconds, squash and
		// stretch the icon and settle it at scale 1.
		Hashtable ht = new Hashtable ();
		ht.Add ("easeType", iTween.EaseType.easeOutBounce);
		ht.Add ("time", 0.1f);
		ht.Add ("loopType", "none");
		ht.Add ("scale", new Vector3 (0.9f, 1.1f, 1));
		iTween.ScaleTo (targetTransform, ht);

		ht.Add ("delay", 0.1f);
		ht.Remove ("scale");
		ht.Add ("scale", new Vector3 (1.1f, 0.9f, 1));
		iTween.ScaleTo (targetTransform, ht);

		ht.Remove ("delay");
		ht.Add ("delay", 0.2f);
		ht.Remove ("scale");
		ht.Add ("scale", new Vector3 (0.91f, 1f, 1));
		iTween.ScaleTo (targetTransform, ht);

		ht.Remove ("delay");
		ht.Add ("delay", 0.3f);
		ht.Remove ("scale");
		ht.Add ("scale", new Vector3 (1f, 0.91f, 1));
		iTween.ScaleTo (targetTransform, ht);

		ht.Remove ("delay");
		ht.Add ("delay", 0.4f);
		ht.Remove ("scale");
		ht.Add ("scale", new Vector3 (1f, 1f, 1));
		iTween.ScaleTo (targetTransform, ht);
	}

	private void ClearChangeView ()
	{
		changeViews.Clear ();
		boxAttachs.Clear ();
		changePostion = 0;
	}

	IEnumerator XunHuan (OpenBox box)
	{
		// Spawns one item every 0.3 seconds and calls GetMyWorms after the last one.
		for (int i = 0; i < box.attachments.Length; i++) {
			
			CreateItem (i, box.attachments [i]);
			if (i == box.attachments.Length - 1) {
				NetWorkUtils.GetMyWorms ();
			}
			yield return new WaitForSeconds (0.3f);
		}
	}
}
