/*
 * Shows the player's selectable avatars as a grid, highlights the chosen one and sends the choice
 * to the server. Start keeps wormtypes that are visible and not of race 5, and works out how many
 * rows of five they fill. Init reads the grid's cell and spacing sizes, then CreateScroll builds
 * one item per kept type. The static avatarString holds the current pick; each click rewrites it
 * and rebuilds every item so the highlight moves. ConfirmModifyAvatar sends the pick and, on
 * success, reloads the user and refreshes the index panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using App.Audio;

public class ChangerAvatarPanel : MonoBehaviour {

	public ScrollRect scroll;
	public GameObject content;
	List<GameObject> itemList = new List<GameObject>(); 

	/// <summary>
	/// Start seeds this from the user's saved avatar, and item click handlers and
	/// ConfirmModifyAvatar read and write it.
	/// </summary>
	public static string avatarString;

	private List<Wormtype> availableAvatarType;
	private int avatarLines;

	// Use this for initialization
	void Start () {

		avatarString = ConfigManager.user.avatar;

		availableAvatarType = new List<Wormtype> ();

		foreach (Wormtype type in ConfigManager.wormtypes.Values) {

			if(type.visible == 1 && type.wormrace_id != 5){
				availableAvatarType.Add(type);
			}

		}

		// Rows are the ceiling of count / 5, e.g. 12 types gives 12 % 5 = 2, so 12 / 5 + 1 = 3
		// rows, while 10 types gives exactly 2.
		count = availableAvatarType.Count;
		if(count % 5 == 0){
			avatarLines = availableAvatarType.Count / 5;
		}else{
			avatarLines = availableAvatarType.Count / 5 + 1;
		}
		
		Init ();

	}

	private float item_height;
	private GameObject item;
	private Vector2 contentSize;

	private float line_space_height; //GridLayout Group 布局行间距
	private int count;

	//初始化content填充item需要的参数
	public void Init(){
		contentSize = content.GetComponent<RectTransform> ().sizeDelta;
		item = Resources.Load("Perfabs/UIPerfabs/ChangeAvatarItem") as GameObject;
		item_height = content.GetComponent<GridLayoutGroup> ().cellSize.y;
		line_space_height = content.GetComponent<GridLayoutGroup> ().spacing.y;
		CreateScroll ();
	}

	//创建Content及Item
	private void CreateScroll(){

		// Rebuilding removes the old items before new ones are made, so repeated clicks do not
		// stack copies.
		for(int i=0; i<content.transform.GetChildCount(); i++){
			Destroy(itemList[i]);
		}
		itemList.Clear();
		for(int i=0;i<count;i++){
			GameObject goItem = Instantiate(item) as GameObject;
			itemList.Add(goItem);
			CreateItem(goItem,availableAvatarType[i]);
		}
	}
	public void CreateItem(GameObject goItem,Wormtype type){
		goItem.transform.SetParent(content.transform);
		goItem.name = type.name_en;
		
		// Only the item whose name matches the current pick shows its yellow_bg highlight.
		if(type.name_en.Equals(avatarString)){
			
			goItem.transform.FindChild("yellow_bg").gameObject.SetActive(true);
			
		}
		
		goItem.transform.localScale = new Vector3(1, 1, 1);
		// The icon goes on the item's second child, loaded by the type's English name.
		goItem.transform.GetChild (1).GetComponent<Image> ().sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/"+type.name_en);
		
		
		// Each click stores this item's name as the pick and rebuilds the whole grid to move the
		// highlight.
		goItem.transform.GetComponent<Button>().onClick.AddListener(delegate(){
			CommonAudioMgr.Instance.PlayButton ();
			avatarString = goItem.name;
			CreateScroll();
		});

		// Content grows to rows * (cell + spacing) once that reaches its starting height, e.g. 3
		// rows of 100 plus 20 gives 360, which replaces a 300 height; otherwise the starting size
		// is kept.
		if(contentSize.y <= (item_height + line_space_height) * avatarLines){
			content.GetComponent<RectTransform> ().sizeDelta = new Vector2 (contentSize.x,avatarLines * (line_space_height + item_height));
		}else{
			content.GetComponent<RectTransform> ().sizeDelta = contentSize;
		}
	}

	/*确认更换头像*/
	public void ConfirmModifyAvatar(){
		CommonAudioMgr.Instance.PlayButton ();
		// The confirm button stays disabled until the server replies, which blocks repeat
		// requests.
		transform.FindChild("ModifyButton").GetComponent<Button> ().enabled = false;
		Utils.ShowLoading ();
		StartCoroutine (NetWorkUtils.ChangeAvatar (avatarString, new NetWorkUtils.NetworkCompletion ((string response) => {
			JsonData serverMessage = JsonMapper.ToObject(response);
			Utils.CloseLoading ();
			int code = (int)serverMessage["code"];
			// Only code 200 counts as success, and any other code shows the failure dialog.
			if(code == 200){
				ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
				if(GameObject.Find("IndexPanel") != null){
					GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
				}
				this.gameObject.SetActive(false);
				Utils.ShowDialogCommon(Localization.Instance.ChangeSuccess,GameObject.Find("MainCanvas"),null);
			}else{
				Utils.ShowDialogCommon(Localization.Instance.ChangeFail,GameObject.Find("MainCanvas"),null);
			}
			// Whatever the outcome, the button is re-enabled and the panel is closed.
			transform.FindChild("ModifyButton").GetComponent<Button>().enabled = true;
			RemoveBlack();
		})));
	}

	/*关闭更换头像面板*/
	public void CloseModifyAvatarPanelAction(){
		CommonAudioMgr.Instance.PlayButton ();
		RemoveBlack();
	}

	/// <summary>
	/// Removes the mask on the grandparent, hides the parent and this panel, and shows the parent's
	/// "Panel" child again.
	/// </summary>
	public void RemoveBlack(){
		Utils.DisappearBlackMaskPanel (transform.parent.parent);
		transform.parent.gameObject.SetActive (false);
		this.gameObject.SetActive (false);
		transform.parent.Find ("Panel").gameObject.SetActive (true);
	}

}
