/*
 * Steps through a fixed guide in which step indexes GuidanceImage and each button shows only the
 * image at that index. Pressing Next past step 4 resets Time.timeScale to 1 and destroys the
 * guide. Previous hides its own button once step is back at 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StandaloneGameGuidance : MonoBehaviour {
    private int step;
    [SerializeField]
    private Button lastStep;
    [SerializeField]
    private Button nextStep;

    [SerializeField]
    private GameObject[] GuidanceImage;

    private List<Sprite> stepImage = new List<Sprite>();

    void Start()
    {
        lastStep.onClick.AddListener(LastStepOnclick);
        nextStep.onClick.AddListener(NextStepOnclik);
        lastStep.gameObject.SetActive(false);
    }
    private void NextStepOnclik()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        step++;
        // Steps 0 to 4 map to images, so the guide expects five entries in GuidanceImage.
        if (step <= 4)
        {
            for (int i = 0; i < GuidanceImage.Length; i++)
            {
                if (i == step)
                {
                    GuidanceImage[i].SetActive(true);
                }
                else
                {
                    GuidanceImage[i].SetActive(false);
                }

            }
        }

        // The sixth Next press, step 5, ends the guide.
        if(step > 4)
        {
            Time.timeScale = 1;
            Destroy(this.gameObject);
        }

        // Still runs after Destroy on the same click, because Unity destroys the object at the end
        // of the frame.
        lastStep.gameObject.SetActive(true);
    }

    private void LastStepOnclick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // Keeps step from going below 0.
        if (step >= 1)
        {
            step--;
            for (int i = 0; i < GuidanceImage.Length; i++)
            {
                if (i == step)
                {
                    GuidanceImage[i].SetActive(true);
                }
                else
                {
                    GuidanceImage[i].SetActive(false);
                }
            }
        }

        if (step == 0)
            lastStep.gameObject.SetActive(false);
    }
}
