/*
 * Makes a group of buttons act as a single choice. The clicked button scales to 1.2 and turns
 * white. Every button in othersButton scales back to 1 and is tinted grey. WarriorButton starts
 * out selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SelectInterface : MonoBehaviour {

    /// <summary>
    /// 其他按钮
    /// </summary>
    [SerializeField]
    private List<GameObject> othersButton;

    void Awake()
    {
        this.GetComponent<Button>().onClick.AddListener(Onclik);
    }

	// Use this for initialization
	void Start () {
        if (this.GetComponent<Button>().name.Equals("WarriorButton"))
        {
            this.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            this.GetComponent<Button>().image.color = Color.white;
        }
        else
        {
            this.gameObject.GetComponent<Button>().image.color = new Color(225 / 255f, 225 / 255f, 225 / 255f, 1);
        }
    }

    /// <summary>
    /// 点击方法
    /// </summary>
    private void Onclik()
    {
        foreach (GameObject other in othersButton)
        {
            iTween.ScaleTo(other, new Vector3(1f, 1f, 1f),1f);
            other.GetComponent<Button>().image.color = new Color(225 / 255f, 225 / 255f, 225 / 255f, 1);
            // Sibling order sets drawing order, so later siblings draw on top; GreedinessButton
            // goes to the bottom and WarriorButton to the top.
            if (other.GetComponent<Button>().name.Equals("GreedinessButton"))
            {
                other.transform.SetAsFirstSibling();
            }
            else if (other.GetComponent<Button>().name.Equals("WarriorButton"))
            {
                other.transform.SetAsLastSibling();
            }
        }

        iTween.ScaleTo(this.gameObject, new Vector3(1.2f, 1.2f,1),1f);
        this.GetComponent<Button>().image.color = Color.white;

        // This runs after the loop, so the clicked button ends up on top even after WarriorButton
        // was moved last.
        this.transform.SetAsLastSibling();

    }

}
