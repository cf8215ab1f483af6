/*
 * Fills and switches a three-tab detail view (hero description, skill description, battle match)
 * for one worm at a given star level. The three Set*Data methods read the stored worm and the
 * ConfigManager tables and write into child objects that they look up by name. SetWormDetailData
 * must run first, because every fill reads worm and nowStar. Each tab click records its tab in
 * position, highlights its button, shows one content panel and refills it. SetDefaultData later
 * reapplies whichever tab position holds. The two video play buttons read url1 and url2, which
 * only SetSkillDesData sets, so the skill tab has to be filled before a play button has a URL.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NewSkillPanel : MonoBehaviour
{
    public Sprite btnNormalBg;
    public Sprite btnPressBg;
    public GameObject leftNavPanel;
    public GameObject rightContentPanel;
    private Button btnHeroDes;
    private Button btnSkillDes;
    private Button btnBattleMatch;
    public GameObject heroPanel;
    public GameObject skillPanel;
    public GameObject battleMatchPanel;
    private Wormtype worm;
    public Image propertyImg;
    /// <summary>
    /// Current tab: 1 is hero, 2 is skill, 3 is battle match. SetDefaultData treats any value other
    /// than 1 or 2 as the battle tab.
    /// </summary>
    private int position = 1;
    /// <summary>
    /// One-based star level. The code reads index nowStar - 1 in both the star sprite array and
    /// ConfigManager.wormStarLevels, so star 3 reads index 2, and 0 throws.
    /// </summary>
    public int nowStar;

    private string url1;
    private string url2;
    private string movieName1;
    private string movieName2;
    private string size1;
    private string size2;
    public Sprite videoCoverGray;
    public Sprite videoCoverLight;


    void Start()
    {
        btnHeroDes = leftNavPanel.transform.Find("HeroDes").GetComponent<Button>();
        btnSkillDes = leftNavPanel.transform.Find("SkillDes").GetComponent<Button>();
        btnBattleMatch = leftNavPanel.transform.Find("BattleMatch").GetComponent<Button>();
        // The listeners read url1 and url2 through the instance when clicked, so each click uses
        // the URL from the most recent SetSkillDesData call rather than a value captured here.
        skillPanel.transform.Find("skill1").transform.Find("video1").Find("play1").GetComponent<Button>().onClick.AddListener(() =>
        {
            GameObject.Find("MainCanvas").GetComponent<PlayerMovie>().StartVideo(url1, movieName1, size1);
        });
        skillPanel.transform.Find("skill2").transform.Find("video2").Find("play2").GetComponent<Button>().onClick.AddListener(() =>
        {
            GameObject.Find("MainCanvas").GetComponent<PlayerMovie>().StartVideo(url2, movieName2, size2);
        });
    }
    

    public void SetWormDetailData(Wormtype worm,int nowStar)
    {        
        // The worm is only stored here; only the hero tab is filled right away, and the other tabs
        // are filled when clicked or through SetDefaultData.
        this.worm = worm;
        this.nowStar = nowStar;
        SetHeroDesData();
    }

    public void OpenPanel()
    {
        // Grows the y scale of both panels to 1 over 0.2 seconds with linear easing; ClosePanel
        // runs the same tween down to 0.
        iTween.ScaleTo(leftNavPanel, iTween.Hash("easeType", iTween.EaseType.linear, "time", 0.2f, "loopType", "none", "y", 1));
        iTween.ScaleTo(rightContentPanel, iTween.Hash("easeType", iTween.EaseType.linear, "time", 0.2f, "loopType", "none", "y", 1));
    }

    public void ClosePanel()
    {
        iTween.ScaleTo(leftNavPanel, iTween.Hash("easeType", iTween.EaseType.linear, "time", 0.2f, "loopType", "none", "y", 0));
        iTween.ScaleTo(rightContentPanel, iTween.Hash("easeType", iTween.EaseType.linear, "time", 0.2f, "loopType", "none", "y", 0));

        // Returns the visuals to the hero tab but leaves position as it was, so a later
        // SetDefaultData can show the last clicked tab instead.
        SetBtnBg(btnHeroDes, btnSkillDes, btnBattleMatch);       
        SetContentActive(heroPanel, skillPanel, battleMatchPanel);        
        SetHeroDesData();
    }

    public void HeroDesClick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        position = 1;
        SetBtnBg(btnHeroDes, btnSkillDes, btnBattleMatch);
        SetContentActive(heroPanel, skillPanel, battleMatchPanel);
        SetHeroDesData();
    }

    public void SkillDesClick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        position = 2;
        SetBtnBg(btnSkillDes, btnHeroDes, btnBattleMatch);
        SetContentActive(skillPanel, heroPanel, battleMatchPanel);
        SetSkillDesData();
    }

    public void BattleMatchClick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        position = 3;
        SetBtnBg(btnBattleMatch, btnSkillDes, btnHeroDes);
        SetContentActive(battleMatchPanel, skillPanel, heroPanel);
        SetBattleMatchData();
    }

    /// <summary>
    /// The first argument is the highlighted button: it gets the pressed sprite at full alpha, and
    /// the other two get the normal sprite at alpha 0.3.
    /// </summary>
    void SetBtnBg(Button press,Button normal1,Button normal2)
    {
        press.GetComponent<Image>().sprite = btnPressBg;
        press.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
        normal1.GetComponent<Image>().sprite = btnNormalBg;
        normal1.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
        normal2.GetComponent<Image>().sprite = btnNormalBg;
        normal2.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
    }

    /// <summary>
    /// Shows exactly one of the three content panels; callers pass the panel to show first.
    /// </summary>
    void SetContentActive(GameObject showPanel,GameObject hidePanel1,GameObject hidePanel2)
    {
        showPanel.SetActive(true);
        hidePanel1.SetActive(false);
        hidePanel2.SetActive(false);
    }


    public void SetDefaultData()
    {
        // Fills the content before activating its panel, which is the reverse of the order used by
        // the click handlers.
        if(position==1)
        {
            SetHeroDesData();
            SetContentActive(heroPanel, skillPanel, battleMatchPanel);
        }
        else if(position==2)
        {
            SetSkillDesData();
            SetContentActive(skillPanel, heroPanel, battleMatchPanel);
        }
        else
        {
            SetBattleMatchData();
            SetContentActive(battleMatchPanel, skillPanel, heroPanel);
        }
    }

    void SetHeroDesData()
    {
        heroPanel.transform.Find("WormIcon").Find("WormName").GetComponent<Text>().text = worm.name_zh;
        // The worm's race id must appear in ConfigManager.wormraces; otherwise FirstOrDefault
        // returns null and reading name_zh throws.
        heroPanel.transform.Find("WormIcon").Find("WormType").GetComponent<Text>().text = ConfigManager.wormraces.FirstOrDefault(i => i.id.Equals(worm.wormrace_id)).name_zh;
        // The icon path is built from the race id, for example race 3 loads
        // "shop/summon_raceIcon3".
        heroPanel.transform.Find("WormIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/summon_raceIcon" + worm.wormrace_id);
        heroPanel.transform.Find("WromCharacter").Find("Content").GetComponent<Text>().text = worm.details_cn.features;
        heroPanel.transform.Find("BattleSkill").Find("Content").GetComponent<Text>().text = worm.details_cn.tips;        
        // The star sprite comes from the ShopPanel found in the scene, so that object must exist
        // and be active when the hero tab is filled.
        heroPanel.transform.Find("Property").GetComponent<Image>().sprite = GameObject.Find("ShopPanel").GetComponent<ShopPanel>().stars[nowStar - 1];

        heroPanel.transform.Find("Property").Find("ChuShi").Find("Text").GetComponent<Text>().text = ConfigManager.wormStarLevels[nowStar - 1].birth_hp + "";        
        heroPanel.transform.Find("Property").Find("Fuhuo").Find("Text").GetComponent<Text>().text = ConfigManager.wormStarLevels[nowStar - 1].rebirth_per+"%";

        // An empty values_url hides the property image; any other value shows it and starts an
        // asynchronous load into it. The value must not be null, because Equals is called on it.
        if (!worm.values_url.Equals(string.Empty))
        {
            propertyImg.gameObject.SetActive(true);
            AsyncWebImage.Instance.SetAsyncImage(worm.values_url, propertyImg);
        }            
        else
        {
            propertyImg.gameObject.SetActive(false);
        }
           

        // Each race id from 1 to 5 gets a fixed colour written as 0–255 channels divided by 255f
        // (254 / 255f ≈ 0.996). Any other id keeps whatever colour the text already had.
        if (worm.wormrace_id == 1)
        {
            heroPanel.transform.Find("WormIcon").Find("WormType").GetComponent<Text>().color = new Color(254 / 255f, 194 / 255f, 48 / 255f, 1);
        }
        else if (worm.wormrace_id == 2)
        {
            heroPanel.transform.Find("WormIcon").Find("WormType").GetComponent<Text>().color = new Color(60 / 255f, 171 / 255f, 239 / 255f, 1);
        }
        else if (worm.wormrace_id == 3)
        {
            heroPanel.transform.Find("WormIcon").Find("WormType").GetComponent<Text>().color = new Color(249 / 255f, 61 / 255f, 61 / 255f, 1);
        }
        else if (worm.wormrace_id == 4)
        {
            heroPanel.transform.Find("WormIcon").Find("WormType").GetComponent<Text>().color = new Color(168 / 255f, 83 / 255f, 234 / 255f, 1);
        }
        else if (worm.wormrace_id == 5)
        {
            heroPanel.transform.Find("WormIcon").Find("WormType").GetComponent<Text>().color = new Color(165 / 255f, 226 / 255f, 77 / 255f, 1);
        }
    }

    public void SetSkillDesData()
    {
        // Scans every item type and matches the worm's two skill ids. Because of the else-if, when
        // both ids are equal only slot 1 is filled. A slot with no match keeps its earlier text,
        // icon and URL.
        foreach (var item in ConfigManager.itemtypes)
        {
            if (item.id.Equals(worm.itemtype_1_id))
            {
                // Skill icons load from "SkillUI/" followed by the item id.
                skillPanel.transform.Find("skill1").Find("WhiteCircleBg").Find("SkillIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillUI/" + item.id);
                skillPanel.transform.Find("skill1").transform.Find("SkillName").GetComponent<Text>().text = item.name_zh;
                skillPanel.transform.Find("skill1").transform.Find("SkillDes1").GetComponent<Text>().text = item.introduction_zh;
                // Kept for the play1 button set up in Start.
                url1 = item.video_url;
            }
            else if (item.id.Equals(worm.itemtype_2_id))
            {
                skillPanel.transform.Find("skill2").Find("WhiteCircleBg").Find("SkillIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillUI/" + item.id);
                skillPanel.transform.Find("skill2").transform.Find("SkillName").GetComponent<Text>().text = item.name_zh;
                skillPanel.transform.Find("skill2").transform.Find("SkillDes1").GetComponent<Text>().text = item.introduction_zh;
                url2 = item.video_url;
            }
        }
    }

    void SetBattleMatchData()
    {
        // Needs at least two match entries, and each matched wormtypeId needs a skin; otherwise
        // the index or the read of head throws.
        battleMatchPanel.transform.Find("Battle1").Find("Avatar").GetComponent<Image>().sprite = ConfigManager.skins.Values.FirstOrDefault(j => j.wormtype_id == worm.details_cn.match[0].wormtypeId).head;
        battleMatchPanel.transform.Find("Battle2").Find("Avatar").GetComponent<Image>().sprite = ConfigManager.skins.Values.FirstOrDefault(j => j.wormtype_id == worm.details_cn.match[1].wormtypeId).head;

        battleMatchPanel.transform.Find("Battle1").Find("Infomation").Find("SkillDes").GetComponent<Text>().text = worm.details_cn.match[0].info;        
        battleMatchPanel.transform.Find("Battle2").Find("Infomation").Find("SkillDes").GetComponent<Text>().text = worm.details_cn.match[1].info;

        // Uses the same else-if scan as the skill tab: an item whose id equals both match item ids
        // fills only Battle1.
        foreach (var item in ConfigManager.itemtypes)
        {
            if(item.id.Equals(worm.details_cn.match[0].itemtypeId))
            {
                battleMatchPanel.transform.Find("Battle1").Find("Infomation").Find("IconBg").Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillUI/" + item.id);
                battleMatchPanel.transform.Find("Battle1").Find("Infomation").Find("SkillName").GetComponent<Text>().text = item.name_zh;
                // ConfigManager.wormtypes is enumerated as key/value pairs. If no value has this
                // id, FirstOrDefault returns a default pair whose Value is null, and reading
                // name_zh throws.
                battleMatchPanel.transform.Find("Battle1").Find("Infomation").Find("Text").GetComponent<Text>().text = ConfigManager.wormtypes.FirstOrDefault(j => j.Value.id == worm.details_cn.match[0].wormtypeId).Value.name_zh;
            }
            else if(item.id.Equals(worm.details_cn.match[1].itemtypeId))
            {
                battleMatchPanel.transform.Find("Battle2").Find("Infomation").Find("IconBg").Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillUI/" + item.id);
                battleMatchPanel.transform.Find("Battle2").Find("Infomation").Find("SkillName").GetComponent<Text>().text = item.name_zh;
                battleMatchPanel.transform.Find("Battle2").Find("Infomation").Find("Text").GetComponent<Text>().text = ConfigManager.wormtypes.FirstOrDefault(j => j.Value.id == worm.details_cn.match[1].wormtypeId).Value.name_zh;
            }
        }
    }
}
