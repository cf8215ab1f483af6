/*
 * Shows a row of lamp objects as a count: setting LampCount turns on the first LampCount lamps in
 * list order and turns off the rest. For example, a count of 2 with 5 lamps turns on lamps 0 and
 * 1.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FeedLimitHandle : MonoBehaviour {
    public List<GameObject> lampArray;


    private int lampCount=0;
    public int LampCount {
        get
        {
            return lampCount;
        }
        set
        {
            lampCount = value;
            lampHandle(value);
        }
    }
	// Use this for initialization
	void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The count comes from the lampCount field, which the setter assigns just before it calls this
    /// method.
    /// </summary>
    void lampHandle(int count)
    {
        int i = 0;
        foreach(GameObject item in lampArray)
        {
            if(i < lampCount)
            {
                item.SetActive(true);
            }
            else
            {
                item.SetActive(false);
            }
            i++;
        }
    }
}
