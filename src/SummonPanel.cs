/*
 * Pages one Image through the stepImage sprites with previous and next buttons. Once the last
 * sprite is showing, Next destroys the panel and asks ShopPanel to show its move-finger hint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SummonPanel : MonoBehaviour
{
    private int step;
    [SerializeField]
    private Button lastStep;
    [SerializeField]
    private Button nextStep;
    public Image img;

    [SerializeField]
    public List<Sprite> stepImage = new List<Sprite>();

    void Start()
    {
        lastStep.onClick.AddListener(LastStepOnclick);
        nextStep.onClick.AddListener(NextStepOnclik);
        lastStep.gameObject.SetActive(false);
    }
    private void NextStepOnclik()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // Example with three sprites: Next moves step from 0 to 1 and from 1 to 2; the third press
        // closes the panel.
        if (step < stepImage.Count - 1)
        {
            step++;
            img.sprite = stepImage[step];
            lastStep.gameObject.SetActive(true);
        }
        else
        {
            Destroy(this.gameObject);
            
            // The object named "ShopPanel" must exist with a ShopPanel component, or GetComponent
            // is called on null.
            GameObject.Find("ShopPanel").GetComponent<ShopPanel>().ShowMoveFinger();
        }
        
    }

    private void LastStepOnclick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        if(step > 0)
        {
            step--;
            img.sprite = stepImage[step];
        }
        if (step == 0)
            lastStep.gameObject.SetActive(false);
    }
}
