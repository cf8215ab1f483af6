/*
 * Paged viewer for rule images. isBasicPlay must be called before Init to pick the basic set;
 * otherwise Init picks the set by ConfigManager.gameMode. Init disables the black mask's button,
 * shows page 0 and wires the buttons. Left and right move ruleNum and hide themselves at either
 * end. Closing re-enables the mask button, reactivates the parent and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class MobaRuleManager : MonoBehaviour {
   
    private GameObject parent;
    //关闭按钮
    [SerializeField]
    private Button closeBtn;
    //左滑
    [SerializeField]
    private Button leftBtn;
    //右滑
    [SerializeField]
    private Button rightBtn;
    //规则图片
    public Image imgView;
    //moba规则图集
    public List<Sprite> mobaSprits;
    //最普通模式规则图集
    public List<Sprite> normalSprits;
    //塔防模式规则图集
    public List<Sprite> taSprites;
    //当前使用的规则图集
    public List<Sprite> nowSprtes;
    //基础规则图集
    public List<Sprite> basicSprites;

    /// <summary>
    /// Index of the page being shown within nowSprtes.
    /// </summary>
    private int ruleNum = 0;
    
    private bool isBasic = false;

    /// <summary>
    /// Page count. If no branch in Init matches, it stays 2 and nowSprtes keeps its inspector
    /// value.
    /// </summary>
    private int claCount = 2;

    //使用基础规则图集
    public void isBasicPlay()
    {
        isBasic = true;
    }

    public void Init(GameObject parent)
    {
        // Turns off the mask's button while the rules are open, so clicks on the mask do nothing;
        // CloseOnclick turns it back on.
        if (GameObject.Find("BlackMask(Clone)") != null && GameObject.Find("BlackMask(Clone)").GetComponent<Button>() != null)
        {
            GameObject.Find("BlackMask(Clone)").GetComponent<Button>().enabled = false;
        }
        if (isBasic)
        {
            claCount = basicSprites.Count;
            nowSprtes = basicSprites;
        }
        else if (ConfigManager.gameMode == GameMode.Normal)
        {
            claCount = normalSprits.Count;
            nowSprtes = normalSprits;
        }
        else if (ConfigManager.gameMode == GameMode.Moba)
        {
            claCount = mobaSprits.Count;
            nowSprtes = mobaSprits;
        }
        else if (ConfigManager.gameMode == GameMode.TA)
        {
            claCount = taSprites.Count;
            nowSprtes = taSprites;
        }

        imgView.sprite = nowSprtes[0];
        this.parent = parent;
        // Page 0 is first, so there is nothing to go back to.
        leftBtn.gameObject.SetActive(false);
        leftBtn.onClick.AddListener(LeftOnclick);
        rightBtn.onClick.AddListener(RightOnclick);
        closeBtn.onClick.AddListener(CloseOnclick);
    }

    //左滑
    void LeftOnclick()
    {
        // Leaving the last page makes forward navigation possible again.
        if (ruleNum == (claCount - 1))
        {
            rightBtn.gameObject.SetActive(true);
        }
        ruleNum--;
        imgView.sprite = nowSprtes[ruleNum];
        if (ruleNum == 0)
        {
            leftBtn.gameObject.SetActive(false);        
        }
    }

    //右滑
    void RightOnclick()
    {
        if (ruleNum == 0)
        {
            leftBtn.gameObject.SetActive(true);
        }
        ruleNum++;
        imgView.sprite = nowSprtes[ruleNum];
        // On reaching the last page, the right button hides, so ruleNum never passes claCount - 1.
        if (ruleNum == (claCount - 1))
        {
            rightBtn.gameObject.SetActive(false);
        }
    }

    void CloseOnclick()
    {
        if (GameObject.Find("BlackMask(Clone)") != null && GameObject.Find("BlackMask(Clone)").GetComponent<Button>() != null)
        {
            GameObject.Find("BlackMask(Clone)").GetComponent<Button>().enabled = true;
        }
        parent.SetActive(true);
        Destroy(gameObject);
    }
}
