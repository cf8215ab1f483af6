/*
 * Test harness for room queueing. After the API URL is refreshed and configs are loaded, c1 to c3
 * put one to three simulated players into a fresh random room. Each player instantiates its own
 * RoomController and joins, and the last one begins the queue. When a queue key arrives, its map
 * (plus team in Moba mode) is counted in dic, the tally is shown and that player's object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class mobaTest : MonoBehaviour
{
    public GameObject simpleTestUser;
    public Text text;

    //Map (and team) to player count
    private Dictionary<string, int> dic = new Dictionary<string, int>();
    /// <summary>
    /// Incremented per player, so ids stay unique across rooms.
    /// </summary>
    private int uid = 1;
    private GameMode gameMode = GameMode.Moba;

    IEnumerator Start()
    {
        yield return StartCoroutine(ResLoader.RefreshApiUrl());
        yield return StartCoroutine(ResLoader.LoadConfigsAsyn());
    }

    public void c1()
    {
        StartCoroutine(CreateRoom(1));
    }

    public void c2()
    {
        StartCoroutine(CreateRoom(2));
    }

    public void c3()
    {
        StartCoroutine(CreateRoom(3));
    }

    public void show()
    {
        text.text = string.Empty;
        foreach (KeyValuePair<string, int> pair in dic)
        {
            text.text += pair.Key + ":" + pair.Value;
            text.text += "\n";
        }
    }

    public IEnumerator CreateRoom(int n)
    {
        // Integer Range excludes its maximum, so room ids run from 1 to 999998.
        string roomId = UnityEngine.Random.Range(1, 999999).ToString();
        for (int i = 0; i < n; i++)
        {
            // Yielding the nested iterator runs each join in turn; begin is true only for the last
            // player, for example i = 2 when n = 3.
            yield return CreateUser(roomId, i == n - 1);
        }
    }

    public IEnumerator CreateUser(string roomId = "", bool begin = false)
    {
        SendNewPlayer player = new SendNewPlayer();
        player.token = "dontcheck";
        player.uid = uid++;
        player.gameMode = (byte)gameMode;
        player.roomId = roomId;

        RoomController roomController = Instantiate(simpleTestUser).GetComponent<RoomController>();
        roomController.OnRecvQueueKey = (RecvQueueKey queueKey) =>
        {
            string key;
            if (gameMode == GameMode.Moba)
            {
                key = queueKey.mapId + "/" + queueKey.teamId;
            }
            else
            {
                key = queueKey.mapId;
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
            Destroy(roomController.gameObject);
        };

        RpcRequest rr = roomController.roomRpc.RequestJoinRoom(player);
        yield return rr.Wait(0);
        if (begin)
        {
            roomController.roomRpc.QueueBegin();
        }
    }
}
