/*
 * A load test for single matchmaking. After refreshing the API URL and loading configs, it spawns
 * one test client per frame, and each client queues in Normal mode with a new uid. When a client
 * receives its queue key, the key is counted in dic, the text lists every key's total, and the
 * client object is destroyed. countText shows successes against seconds elapsed since the first
 * success.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QueueSpeedTest : MonoBehaviour
{
    public GameObject simpleTestUser;
    public Text text;
    public Text countText;
    private Dictionary<string , int> dic = new Dictionary<string , int>();
    private int uid = 1;
    private GameMode gameMode = GameMode.Normal;
    private int successCount = 0;
    private float beginTime;

    IEnumerator Start()
    {
        yield return StartCoroutine(ResLoader.RefreshApiUrl());
        yield return StartCoroutine(ResLoader.LoadConfigsAsyn());
        StartCoroutine(begin());
    }

    public IEnumerator begin()
    {
        while (true)
        {
            CreateUser();
            // yield return 0 resumes on the next frame, so one client is created per frame with no
            // end.
            yield return 0;
        }
    }

    public void RefreshCount()
    {
        countText.text = successCount + "/" + ((int)(Time.time - beginTime)).ToString();
    }

    public void show()
    {
        text.text = string.Empty;
        foreach (var i in dic)
        {
            text.text += i.Key + ":" + i.Value;
            text.text += "\n";
        }

        // The clock starts at the first success, so time spent before any match is left out of the
        // rate.
        if (successCount == 0)
        {
            beginTime = Time.time;
        }

        successCount++;
        // The count text refreshes every 20 successes; for example, 40 successes 10 s after the
        // first reads "40/10".
        if (successCount % 20 == 0)
        {
            RefreshCount();
        }
    }

    public void CreateUser()
    {
        var newplayer = new SendNewPlayer()
        {
            token = "dontcheck", 
            uid = uid++,
            gameMode = (byte)gameMode,
        };

        var roomController = Instantiate<GameObject>(simpleTestUser).GetComponent<RoomController>();

        roomController.OnRecvQueueKey = OnRecvQueueKey =>
        {
            string key="";
            // In Moba the key includes the team, so counts are split per team; in other modes they
            // are counted per map only.
            if (gameMode == GameMode.Moba)
            {
                key=OnRecvQueueKey.mapId + "/" + OnRecvQueueKey.teamId;
            }
            else
            {
                key=OnRecvQueueKey.mapId;
            }
            
            if (dic.ContainsKey(key))
            {
                dic[key]++;
            }
            else
            {
                dic[key] = 1;
            }
            show();
            // Destroying the client after its key arrives keeps the number of live test clients
            // bounded by pending replies.
            Destroy(roomController.gameObject);
        };

        roomController.roomRpc.SingleQueueBegin(newplayer);
    }
}
