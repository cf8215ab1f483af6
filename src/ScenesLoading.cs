/*
 * Resizes its RectTransform to 1334x750, sets scale 1 and places it at the anchor origin, except
 * on the object named GameLoading, which keeps its layout.
 */
using UnityEngine;

public class ScenesLoading : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (transform.name != "GameLoading")
        {
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(1334, 750);
            this.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
    }
}
