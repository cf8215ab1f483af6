/*
 * Runs the invite-code panel. It has two tabs: entering a friend's code and showing the user's own
 * code. On enable, ConfigManager decides whether the entry form or the "already invited" view
 * shows, and fills in the bonus texts. SubmitCode sends the typed code. On code 200 it reloads the
 * user into ConfigManager.user and refreshes the index header, otherwise it shows the server's
 * msg. CopyCode shares through UMShareManager once the share image exists, and otherwise enables
 * DrawTest to produce it.
 */
using UnityEngine;
using UnityEngine.UI;
using App.UIComponents.CommonUI;
using LitJson;
using DG.Tweening;
public class VisitorCode : MonoBehaviour {

   public Sprite normalBtn;
   public Sprite pressBtn;

   public Button btn1;
   public Button btn2;
   public GameObject view1;
   public GameObject view2;
   public Text textCode;

   public GameObject inviteView;
   public GameObject alreadyView;
   public GameObject inviteView2;
   public Text inviteCount;
   public Text myCode;

   public Text invite_limit;
   public Text invite_bonus;
   public Text invitee_bonus;

   /// <summary>
   /// Filled by InputCode as the user types and read by SubmitCode. Starting empty makes an
   /// untouched field fail the empty-code check.
   /// </summary>
   string invite_code = string.Empty;

   void Start () {
       myCode.text = PlayerPrefsMgr.Uid + string.Empty;
       
   }

    private void OnEnable()
    {

        // A positive invite_code means a code was already entered, so the form is replaced by the
        // done view.
        if (ConfigManager.user.invite_code > 0)
        {
            inviteView2.SetActive(false);
            alreadyView.SetActive(true);
        }
        else
        {
            inviteView2.SetActive(true);
            alreadyView.SetActive(false);
        }

        invite_limit.text = "邀请好友可获得（最多" + ConfigManager.inviterBonusLimit + "次）";
        invite_bonus.text =   ConfigManager.inviterBonus;
        inviteCount.text = "已邀请"+ ConfigManager.user.innerUser.invite_count+"个人";
        invitee_bonus.text = ConfigManager.inviteeNonus;

    }

    //输入邀请码
    public void InputVisitorCode() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        view1.SetActive(true);
        view2.SetActive(false);
        btn1.transform.GetComponent<Image>().sprite = pressBtn;
        btn2.transform.GetComponent<Image>().sprite = normalBtn;
    }
    //我的访问码
    public void MyVisitorCode() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        view1.SetActive(false);
        view2.SetActive(true);
        btn2.transform.GetComponent<Image>().sprite = pressBtn;
        btn1.transform.GetComponent<Image>().sprite = normalBtn;

    }
    public void InputCode(string str) {
        invite_code = str;
    }
    //提交访问码
    public void SubmitCode() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();

        if (invite_code.Length<=0)
        {
            Utils.ShowDialogCommon("邀请码不能为空！", GameObject.Find("MainCanvas"));
            return;
        }

        Utils.ShowLoading();

        StartCoroutine(NetWorkUtils.SubmitVisiterCode(invite_code, (string response) =>
        {
            JsonData submitCode = JsonMapper.ToObject(response);

            // The loading indicator is closed before the code is read, so it goes away on both
            // success and error replies.
            Utils.CloseLoading();

           int code=  (int)submitCode["code"];
            if (code == 200)
            {
                inviteView2.SetActive(false);
                alreadyView.SetActive(true);

                Utils.ShowDialogCommon("填写邀请码成功，已获得"+ConfigManager.inviteeNonus+"糖果！", GameObject.Find("MainCanvas"));

                // The user is fetched again so that ConfigManager and the header show the bonus
                // the server just granted.
                UserModel sessionConfig = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid);

                ConfigManager.user = sessionConfig.userr;

                GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
            }
            else
            {
                //提示错误
                string msg = (string)submitCode["msg"];
                Utils.ShowDialogCommon(msg, GameObject.Find("MainCanvas"));
            }


        }));
    }

    //拷贝邀请码
    public void CopyCode() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
       

        // The share image is checked at QRCode/indexShare.png under persistentDataPath. If it is
        // missing, DrawTest is enabled with shareType 1, and the share panel opens only once the
        // file exists.
        if (!System.IO.File.Exists(Application.persistentDataPath+"/QRCode/indexShare.png"))
        {
            print("--------------------不存在");
            GameObject.Find("MainCanvas").GetComponent<DrawTest>().enabled = true;
            GameObject.Find("MainCanvas").GetComponent<DrawTest>().shareType = 1;

        }
        else {
            print("--------------------存在");
            UMShareManager.Instance.OpenSharePanelWithContent("MOBA模式贪吃虫，快来一起开黑", "真人对战贪吃虫，虫在塔在，下波团战等你一起来");
        }
    }

    public void Close() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // The mask was added on the grandparent, so it is removed there. Both this view and its
        // parent are then hidden.
        Utils.DisappearBlackMaskPanel(transform.parent.parent);
        gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
        transform.parent.Find("Panel").gameObject.SetActive(true);
    }

}
