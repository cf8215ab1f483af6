/*
 * Runs the end-of-match screen. SetView chooses the view for the game mode, sets the win or lose
 * icon, plays its sound and scales the icon up, then calls SetData one second later. SetData
 * fetches the match record and sets level. After that, Update counts the level text up by one per
 * frame, then counts the candy text up to the player's total. When the count is done, addBtn turns
 * this object into a button that opens the finish panel for the mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinOrFail : MonoBehaviour
{
    [SerializeField]
    private Sprite hongshengli;
    [SerializeField]
    private Sprite lanshengli;
    [SerializeField]
    private Sprite shibai;
    [SerializeField]
    private LevelSlider levelSlider;
    [SerializeField]
    private Image jiantou;
    [SerializeField]
    private Text levelText;
	[SerializeField]
	private Text candyText;

    public GameObject showImg;
    public static int winner; //1红2蓝
    RecvPlayerMobaRecord user;
    public RecvMobaRecord record;
    /// <summary>
    /// Level 0 keeps Update idle until SetData stores a level, because nowLevel starts at 1.
    /// </summary>
    int level = 0;

    public GameObject mobaView;
    public GameObject taView;
    public Text taCandyText;

    public Sprite normalOver;


    public static long recordId;
    private int nowLevel = 1;
    private int nowCandy;
    private float time;
    private bool isChangeCandyNum;
    int num = 0;

    private float Changetime;

    /// <summary>
    /// The count animation doesn't start until more than one second after Changetime.
    /// </summary>
    private float flag = 0.5f;
    Color alph;

    public void SetView()
    {
        if (ConfigManager.gameMode == GameMode.Moba)
        {
            mobaView.SetActive(true);
            taView.SetActive(false);
            MobaGameOver();
        }
        else if (ConfigManager.gameMode == GameMode.TA)
        {
            mobaView.SetActive(false);
            taView.SetActive(true);
            TaGameOver();
        }
        else if (ConfigManager.gameMode == GameMode.Normal)
        {
            mobaView.SetActive(false);
            taView.SetActive(true);
            NormalGameOver();
        }
        Invoke("SetData", 1);
    }
    
    private void TaGameOver()
    {
        // In TA mode a win only needs the winner to match the player's team, and it always shows
        // the blue sprite.
        if (winner == ConfigManager.gameTeamId)
        {
            AudioClip clip1 = Resources.Load<AudioClip>("sound/victory");
            App.Audio.AudioMgr.Instance.PlaySound(clip1, null); //音效
            showImg.transform.Find("icon").GetComponent<Image>().sprite = lanshengli;
        }
        else
        {
            AudioClip clip2 = Resources.Load<AudioClip>("sound/defeat");
            App.Audio.AudioMgr.Instance.PlaySound(clip2, null); //音效
            showImg.transform.Find("icon").GetComponent<Image>().sprite = shibai;
        }
        iTween.ScaleTo(showImg, new Vector3(7, 7, 1), 2);
    }

    private void NormalGameOver()
    {
        AudioClip clip1 = Resources.Load<AudioClip>("sound/victory");
        App.Audio.AudioMgr.Instance.PlaySound(clip1, null); //音效
        showImg.transform.Find("icon").GetComponent<Image>().sprite = normalOver;
        iTween.ScaleTo(showImg, new Vector3(7, 7, 1), 2);
    }

    public void MobaGameOver()
    {
        // In Moba mode the red or blue victory sprite follows the player's team. Every other case,
        // including winner 0, shows defeat.
        if (ConfigManager.gameTeamId == 1 && winner == 1)
        {
            AudioClip clip1 = Resources.Load<AudioClip>("sound/victory");
            App.Audio.AudioMgr.Instance.PlaySound(clip1, null); //音效
            showImg.transform.Find("icon").GetComponent<Image>().sprite = hongshengli;
        }
        else if (ConfigManager.gameTeamId == 2 && winner == 2)
        {
            AudioClip clip1 = Resources.Load<AudioClip>("sound/victory");
            App.Audio.AudioMgr.Instance.PlaySound(clip1, null); //音效
            showImg.transform.Find("icon").GetComponent<Image>().sprite = lanshengli;
        }
        else
        {
            AudioClip clip1 = Resources.Load<AudioClip>("sound/defeat");
            App.Audio.AudioMgr.Instance.PlaySound(clip1, null); //音效
            showImg.transform.Find("icon").GetComponent<Image>().sprite = shibai;
        }
        iTween.ScaleTo(showImg, new Vector3(7, 7, 1), 2);  
    }

    void SetData()
    {
        
        StartCoroutine(NetWorkUtils.GetGameOver((response) =>
        {
            RecvMoba recvMoba = JSON.Parse<RecvMoba>(response);
            // A response code other than 200 leaves level at 0, so the counting in Update never
            // starts and no button is added.
            if (recvMoba.code != 200)
            {
                return;
            }
            record = recvMoba.record;
            foreach (var item in record.user_data)
            {
                if (item.uid == ConfigManager.user.uid)
                {
                    user = item;
                }
            }
            // The level is sqrt(100 + xp) truncated, minus 9. For example, xp 300 gives 20 - 9 =
            // 11, and xp 0 gives 1.
            level = (int)Mathf.Pow(100 + user.xp, 0.5f) - 9;
            if (ConfigManager.gameMode == GameMode.Moba)
            {
                levelText.text = " 本局等级 " + 1;
                candyText.text = " 糖果 " + 0;
            }
            else if (ConfigManager.gameMode == GameMode.TA)
            {
                taCandyText.text = "糖果 0";
            }
            // The one-second delay in Update is measured from this moment.
            Changetime = Time.time;
            // The xp is added at once if the slider is active in the hierarchy; otherwise
            // DelayAddXp is called.
            if (levelSlider.gameObject.activeInHierarchy)
            {
                levelSlider.AddXp(user.addXp);
            }
            else
            {
                levelSlider.DelayAddXp(user.addXp);
            }
           
        }));
    }
    public void addBtn()
    {
        // If a Button is already present, the method returns, so repeated calls add neither a
        // second button nor a second listener.
        if (gameObject.GetComponent<Button>() != null)
        {
            return;
        }
        gameObject.AddComponent<Button>();
        Button btn = gameObject.GetComponent<Button>();
		btn.onClick.AddListener (delegate{
			
			// A click hides this screen and then opens the finish panel for the current mode.
			gameObject.SetActive (false);
            if (ConfigManager.gameMode == GameMode.Moba)
            {
                ShowGameOver();
            }
            else if (ConfigManager.gameMode == GameMode.TA)
            {
                ShowTaClear();
            }
            else if (ConfigManager.gameMode == GameMode.Normal)
            {
                ShowNormalOver();
            }
		});
    }
	public static void ShowGameOver()//展示排行榜
	{
        Object _panelObject = Resources.Load("Perfabs/GameFinishPanel") as GameObject;
		_panelObject.name = "GameFinishPanel";
		GameObject taPanelObject = (GameObject)Instantiate (_panelObject);
		taPanelObject.transform.SetParent (GameObject.Find ("Canvas").transform);
		taPanelObject.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		taPanelObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
	}
    public void ShowTaClear()//展示排行榜
    {
        Object _panelObject = Resources.Load("Perfabs/TaFinishPanel") as GameObject;
        _panelObject.name = "TaFinishPanel";
        // The record is stored in the panel's static field before the panel is instantiated.
        TaFinishPanel.taRecord = record;
        GameObject taPanelObject = (GameObject)Instantiate(_panelObject);
        taPanelObject.transform.SetParent(GameObject.Find("Canvas").transform);
        taPanelObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        taPanelObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
    public void ShowNormalOver()//展示排行榜
    {
        Object _panelObject = Resources.Load("Perfabs/NormalGameFinishPanel") as GameObject;
        _panelObject.name = "NormalGameFinishPanel";
        NormalGameFinishPanel.normalRecord = record;
        GameObject taPanelObject = (GameObject)Instantiate(_panelObject);
        taPanelObject.transform.SetParent(GameObject.Find("Canvas").transform);
        taPanelObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        taPanelObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
    void Update()
    {
        if (Time.time - Changetime > 1)
        {     
            // The level goes up by one step per frame until it equals level. Only then does the
            // candy count start.
            if (nowLevel < level)
            {
                nowLevel++;
				levelText.text = " 本局等级 " + nowLevel;
            }
            else if (nowLevel == level)
            {
                    int a = user.candy;
                    // The step is a share of the total per frame. For example, a total of 200 at a
                    // deltaTime of 0.016 gives 3 a frame, while 50 gives 0, which becomes the full
                    // 50 in one jump.
                    int change = (int)((a) * Time.deltaTime);
                    if (change == 0)
                    {
                        change = a;
                    }
                    if (nowCandy + change <= a)
                    {

                        nowCandy = nowCandy + change;
                    }
                    else
                    {
                        nowCandy = a;
                    }
					candyText.text =  " 糖果 " + nowCandy;
					taCandyText.text = " 糖果 " + nowCandy;
                    // num makes sure the button is scheduled only once, even though this branch
                    // keeps running on every later frame.
                    if (nowCandy == a && num == 0)
                    {
                        Invoke("addBtn", 0.2f);
                        num++;
                    }      
            }
        }
    }

    int GetIntegerDigit(int num)
    {
        int i = 0;
        while (num > 0)
        {
            if (num % 10 == 0)
            {
                num++;
            }
            num /= 10;
            i++;
        }
        return i;
    }
    int[] GetNumChange(int i, int[] intGroup)
    {
        int[] str = new int[i];
        for (int j = 0; j < str.Length; j++)
        {
            string a = intGroup.ToString()[str.Length - 1 - j].ToString();

            if (str[j] < int.Parse(a))
            {
                str[j]++;
            }
        }
        return str;
    }
}
