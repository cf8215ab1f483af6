/*
 * Plays a video full-screen over the main canvas through a MediaPlayerCtrl. StartVideo hides
 * ShopPanel, shows the layout, the close button, a black mask and a loading indicator, then loads
 * and plays the URL. OnReady clears the loading indicator and the mask, and OnEnd shows the replay
 * button. The close button reverses StartVideo and shows ShopPanel again. A separate download path
 * runs from the downmovie coroutine through creat to Playermov. It shares _www, dialog and
 * progressText with Update, which prints the download percentage into the dialog made by
 * ShowProgressDialog.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMovie : MonoBehaviour
{
    private bool isLocalVideo = true;

    private string Url_movie;

    private string Url_save;

    private FileInfo file;

    private string floderPath;

    private WWW _www;

    private GameObject dialog;

    private Text progressText;

    private bool isCanleDown;

    private string fileName;
    public GameObject videoLayout;
    public GameObject againBtn;
    public MediaPlayerCtrl scrMedia;
    public bool m_bFinish = false;
    public GameObject maskBlack;
    public GameObject closeBtn;

    private int m_iOrgWidth;
    private int m_iOrgHeight;

    string url;
    private void Update()
    {
        // The percentage shows only while a request exists and is unfinished, isLocalVideo is
        // false, and a progress text is set.
        if ((_www != null) && (!_www.isDone) && (!isLocalVideo) && (progressText != null))
        {
            // Progress runs from 0 to 1, so 0.456 gives 46 and the text "46%".
            int a = Mathf.RoundToInt(_www.progress * 100);
            progressText.text = a + "%";
        }
       

    }
    private void Start()
    {
        float scalex = 1334f / Screen.width;
        float sizex = closeBtn.GetComponent<RectTransform>().sizeDelta.x;
        float sizey = closeBtn.GetComponent<RectTransform>().sizeDelta.y;        

        float scale = GameObject.Find("MainCanvas").GetComponent<RectTransform>().localScale.x;

        // Unloads the media and hides every video element, then shows ShopPanel again, undoing
        // what StartVideo hid.
        closeBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            print("-------------close");
            scrMedia.UnLoad();
            videoLayout.SetActive(false);
            againBtn.SetActive(false);
            closeBtn.SetActive(false);
            GameObject.Find("MainCanvas").transform.Find("ShopPanel").gameObject.SetActive(true);

        });

        // Replays the current media from scrMedia and hides the replay button that OnEnd showed.
        againBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            print("-------------again");
            againBtn.SetActive(false);
            scrMedia.Play();

        });

    }

    void showMask()
    {
        maskBlack.SetActive(true);
        // Sizes the mask to the screen's pixel dimensions so it covers the whole view while
        // loading.
        maskBlack.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width,Screen.height);
    }
    public void StartVideo(string url, string name, string size)
    {
        this.url = url;
        // Both handlers are added with += on every call; nothing in the code shown removes them.
        scrMedia.OnEnd += new MediaPlayerCtrl.VideoEnd(OnEnd);
        scrMedia.OnReady += new MediaPlayerCtrl.VideoReady(OnReady);
        videoLayout.SetActive(true);
        closeBtn.SetActive(true);
        showMask();
        Utils.ShowLoading();
        // ShopPanel is looked up under MainCanvas while it is still active, so StartVideo needs it
        // to be active when called.
        GameObject.Find("MainCanvas").transform.Find("ShopPanel").gameObject.SetActive(false);
        videoLayout.SetActive(true);
        scrMedia.Load(url);
        scrMedia.Play();
    }
    private void OnReady()
    {
        Utils.CloseLoading();
        maskBlack.SetActive(false);
    }



    #region//网络视频
    void OnEnd()
    {
        m_bFinish = true;
        againBtn.SetActive(true);
        maskBlack.SetActive(false);
    }
   

    #endregion

    #region//本地视频
    System.Collections.IEnumerator downmovie()
    {

        _www = new WWW(Url_movie);

        yield return _www;

        // Once the request has been yielded it is finished, so the bytes are written to disk and
        // playback starts.
        if (_www.isDone)
        {
            print("视频加载完成");
            byte[] bytes = _www.bytes;

            creat(bytes);

        }

    }

    void creat(byte[] bytes)
    {
        // file must be set before this runs; the whole byte array is written, and the stream is
        // closed before playback starts.
        Stream sw = file.Create();

        sw.Write(bytes, 0, bytes.Length);

        sw.Close();

        sw.Dispose();
        print("--开始播放视频1");
        Playermov();

    }

    #endregion

    void Playermov()
    {
        // Removes the progress dialog first, so the download's percentage display goes away even
        // when isCanleDown then stops playback.
        if (dialog != null)
        {
            Destroy(dialog);
        }

        if (isCanleDown)
        {
            return;
        }

        print("--开始播放视频");
        downLoadUpdateLight();
        videoLayout.SetActive(true);
        
        GameObject.Find("MainCanvas").transform.Find("ShopPanel").gameObject.SetActive(false);
        
        scrMedia.Load(Url_movie);
        scrMedia.Play();

    }

    void downLoadUpdateLight()
    {
        // Looks up ShopPanel/NewSkillPanel under this component's own transform, so PlayerMovie
        // must sit on the object that parents ShopPanel.
        transform.Find("ShopPanel").Find("NewSkillPanel").GetComponent<NewSkillPanel>().SetSkillDesData();
    }


    public void ShowProgressDialog(string btnStr,string contentStr,int type,System.Action callback=null)
    {
        // The dialog becomes a child of this object, centred and at unit scale. Its Text becomes
        // progressText, which is where Update writes the download percentage.
        dialog = Instantiate(Resources.Load("Perfabs/DialogPanel")) as GameObject;
        dialog.transform.parent = transform;
        dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0f);
        dialog.transform.localScale = new Vector3(1, 1);
        dialog.transform.Find("Button").Find("Text2").GetComponent<Text>().text = btnStr;
        progressText = dialog.transform.Find("Text").GetComponent<Text>();
        progressText.text = contentStr;
       

        Button closeButton = dialog.transform.Find("btn_close").GetComponent<Button>();

        Button okButton = dialog.transform.Find("Button").GetComponent<Button>();


        // The OK button plays the click sound and runs the optional callback, but it leaves the
        // dialog open.
        okButton.onClick.AddListener(() => {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            if (callback != null)
            {
                callback();
            }
        });

        // After the dialog is destroyed, progressText compares equal to null under Unity's object
        // equality, so Update stops writing to it.
        closeButton.onClick.AddListener(() => {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            if (dialog != null)
            {
                Destroy(dialog);
            }
        
        });


    }



 
}
