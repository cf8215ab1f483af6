/*
 * Fills the scroll content with itemCount (15) clones of a prefab at Start, naming them "0" to
 * "14". Each call makes the content at least 15 × the prefab's height, so the content is sized for
 * the full list from the first clone on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SJLimitTimeManager : MonoBehaviour
{

    private List<GameObject> itemList = new List<GameObject>();

    public GameObject scrollRect;
    public GameObject content;
    GameObject limit_item;

    Vector2 contentSize;
    float limit_item_height;

    int itemCount = 15;
    // Use this for initialization
    void Start()
    {
        contentSize = content.GetComponent<RectTransform>().sizeDelta;
        limit_item = Resources.Load("Perfabs/UIPerfabs/limit_time_item") as GameObject;
        limit_item_height = limit_item.GetComponent<RectTransform>().sizeDelta.y;
        for (int i = 0; i < itemCount; i++)
        {
            CreateItem("" + i);
        }

    }

    public void CreateItem(string name)
    {

        GameObject item = GameObject.Instantiate(limit_item) as GameObject;
        item.name = name;
        itemList.Add(item);
        item.transform.parent = content.transform;
        item.transform.localScale = new Vector3(1, 1, 1);

        // The size uses itemCount, not the current number of rows, so every call gives the same
        // result. A height of 80 gives 1200 unless the original content was already taller.
        if (contentSize.y <= itemCount * limit_item_height)
        {
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, itemCount * limit_item_height);
        }
        else
        {
            content.GetComponent<RectTransform>().sizeDelta = contentSize;
        }
    }
}
