/*
 * Shows a two-page rules popup. Page 0 is shown first with the left arrow hidden. Right shows page
 * 1 and swaps the arrows; left does the reverse. Close plays a sound, dismisses the mask on
 * SJReadyPanel and destroys this popup. The rule array needs at least two entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class SJRuleManager : MonoBehaviour
{

    [SerializeField]
    private GameObject[] rule;

    [SerializeField]
    Button left;
    [SerializeField]
    Button right;
    [SerializeField]
    Button close;



    Sprite[] rules = new Sprite[2];

    // Use this for initialization
    void Start()
    {
        this.left.gameObject.SetActive(false);
        close.onClick.AddListener(CloseOnclick);
        right.onClick.AddListener(RightOnclick);
        left.onClick.AddListener(LeftOnclick);
    }

    void CloseOnclick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        Utils.DisappearBlackMaskPanel(GameObject.Find("SJReadyPanel").transform);
        Destroy(this.gameObject);
    }

    void LeftOnclick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        rule[0].SetActive(true);
        rule[1].SetActive(false);
        left.gameObject.SetActive(false);
        right.gameObject.SetActive(true);
    }

    void RightOnclick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        rule[1].SetActive(true);
        rule[0].SetActive(false);
        left.gameObject.SetActive(true);
        right.gameObject.SetActive(false);
    }
}
