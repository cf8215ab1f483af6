/*
 * A matchmaking stress test across game modes. After loading the API URL and configs, a coroutine
 * draws a random number every 0.1 s. Depending on the draw, it either queues one client alone or
 * starts a room of one to three clients that join by room id and then queue together. Each client
 * adds its received key, made of mode, map and team, to dic, the text lists the keys in order, and
 * the client object is destroyed. countText shows successes over clients created and is refreshed
 * every frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class QueueTest : MonoBehaviour
{
    public GameObject simpleTestUser;
    public Text text;
    public Text countText;
    private Dictionary<string , int> dic = new Dictionary<string , int>();
    private int uid = 1;
    private int roomId = 1;
    private GameMode[] gameModes=new GameMode[3]{GameMode.Normal, GameMode.TA, GameMode.Moba};
    private int createCount = 0;
    private int successCount = 0;

    IEnumerator Start()
    {
        yield return StartCoroutine(ResLoader.RefreshApiUrl());
        yield return StartCoroutine(ResLoader.LoadConfigsAsyn());
        StartCoroutine(begin());
    }
    
    void Update()
    {
        RefreshCount();
    }

    public IEnumerator begin()
    {
        while (true)
        {
            // A draw of 0 matches no case, so that tick creates nothing.
            int a = UnityEngine.Random.Range(0, 11);
            switch (a)
            {
                    case 1:
                    CreateUser(GameMode.Normal);
                    break;
                    case 2:
                    CreateUser(GameMode.TA);
                    break;
                    case 3:
                    CreateUser(GameMode.Moba);
                    break;
                    case 4:
                    // Each room gets the current roomId before the increment, so the rooms this
                    // component starts get distinct ids.
                    StartCoroutine(CreateUsers(GameMode.Normal,1,roomId++));
                    break;
                    case 5:
                    StartCoroutine(CreateUsers(GameMode.Normal,2,roomId++));
                    break;
                    case 6:
                    StartCoroutine(CreateUsers(GameMode.Moba,1,roomId++));
                    break;
                    case 7:
                    StartCoroutine(CreateUsers(GameMode.Moba,2,roomId++));
                    break;
                    case 8:
                    StartCoroutine(CreateUsers(GameMode.Moba,3,roomId++));
                    break;
                    case 9:
                    StartCoroutine(CreateUsers(GameMode.TA,1,roomId++));
                    break;
                    case 10:
                    StartCoroutine(CreateUsers(GameMode.TA,2,roomId++));
                    break;
                    case 11:
                    StartCoroutine(CreateUsers(GameMode.TA,3,roomId++));
                    break;
            }
             yield return new WaitForSeconds(.1f);
        }
    }

    public void RefreshCount()
    {
        countText.text = successCount + "/" + createCount;
    }
    
    public void show()
    {
        text.text = string.Empty;
        // Keys are sorted as strings, so the lines group by mode name and then by map text.
        var sortedDict =
            from entry in dic orderby entry.Key ascending select entry;

        foreach (var i in sortedDict)
        {
            text.text += i.Key + ":" + i.Value;
            text.text += "\n";
        }
        successCount++;
    }

    public void CreateUser(GameMode _gameMode)
    {
        // createCount counts clients, not requests, so a room of three adds 3 in CreateUsers.
        createCount++;

        var newplayer = new SendNewPlayer()
        {
            token = "dontcheck", 
            uid = uid++,
            gameMode = (byte)_gameMode,
        };

        var roomController = Instantiate<GameObject>(simpleTestUser).GetComponent<RoomController>();

        roomController.OnRecvQueueKey = OnRecvQueueKey =>
        {
            // Joining mode, map and team means clients sent to different teams of one map are
            // counted separately.
            var key = OnRecvQueueKey.gameMode +"/"+ OnRecvQueueKey.mapId + "/" + OnRecvQueueKey.teamId;
            if (dic.ContainsKey(key))
            {
                dic[key]++;
            }
            else
            {
                dic[key] = 1;
            }
            show();
            Destroy(roomController.gameObject);
        };

        roomController.roomRpc.SingleQueueBegin(newplayer);
    }

    public IEnumerator CreateUsers(GameMode _gameMode , int number , int roomId)
    {
        for (int i = 0; i < number; ++i)
        {
            createCount++;
            var player = new SendNewPlayer()
            {
                token = "dontcheck", 
                uid = uid++,
                roomId = roomId.ToString(),
                gameMode = (byte)_gameMode,
            };

            var roomController = Instantiate<GameObject>(simpleTestUser).GetComponent<RoomController>();

            roomController.OnRecvQueueKey = OnRecvQueueKey =>
            {
                var key = OnRecvQueueKey.gameMode +"/"+ OnRecvQueueKey.mapId + "/" + OnRecvQueueKey.teamId;
                if (dic.ContainsKey(key))
                {
                    dic[key]++;
                }
                else
                {
                    dic[key] = 1;
                }
                show();
                Destroy(roomController.gameObject);
            };

            var rr = roomController.roomRpc.RequestJoinRoom(player);
            // The coroutine waits on each join request before creating the next client, so the
            // members join one after another.
            yield return rr.Wait(0);
            // Only the last member calls QueueBegin, after all earlier members have joined, so the
            // queue is started once per room.
            if (i == number - 1)
            {
                roomController.roomRpc.QueueBegin();
            }
        }
    }
}
