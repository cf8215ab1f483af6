/*
 * Runs one server connection as a Unity coroutine. It tries a list of addresses, then pumps
 * received messages to OnMessage until the connection drops. TryLink gives each attempt 2000 ms
 * before closing it and moving to the next address, and gives up after 10000 ms. Messages sent
 * before the link is up are framed and queued in buffers, and LinkAgent flushes them right after
 * OnLinked fires. Close raises OnClose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public delegate void OnMessageHandler(byte[] buffer);

/*
* socket契约类
*/
public class SocketAgent : MonoBehaviour
{
	private SocketInterface socket;
	private long pauseTime;
	private List<byte[]> buffers = new List<byte[]>();
	/// <summary>
	/// Starts far in the past so the first TryLink pass attempts a link at once.
	/// </summary>
	public long linkBeginTime = -99999;

	public event EventHandler OnLinked;
	public event OnMessageHandler OnMessage;
	public event Action OnClose;
	Dictionary<int, int> downCounter = new Dictionary<int, int>();
	Dictionary<int, int> upCounter = new Dictionary<int, int>();

	public void LinkToGateServer()
	{
		StartCoroutine(LinkAgent(ConfigManager.serverGate));
	}

	public void LinkToGameServer()
	{
		StartCoroutine(LinkAgent(new string[] { ConfigManager.gameAddr }));
	}

	//连接goAgent
	public IEnumerator LinkAgent(string[] server_list)
	{
		yield return TryLink(server_list);

		if (socket.IsConnected())
		{
			Helps.Print("Linked");
			OnLinked(this, EventArgs.Empty);
            // Queued messages go out in the order they were sent, and then the queue is emptied.
            if (buffers.Count > 0)
            {
                for (int i = 0; i < buffers.Count; i++)
                {
                    socket.Send(buffers[i]);
                }
                buffers.RemoveRange(0, buffers.Count);
            }

			while (socket.IsConnected())
			{
                // Every message already queued is handed on within the same frame; the coroutine
                // yields one frame only when the queue is empty.
                byte[] buffer = socket.Recv();
				if (socket.error != null)
				{
					Debug.LogError("Error: " + socket.error);
				}
                if (buffer != null)
				{
                    OnMessage (buffer);
				} else
                {
					yield return 0;
                }
			}
            Close();
            if (socket.error != null)
			{
				print("socket.error" + socket.error);
			}
		}
	}

	void count(string type, int n)
	{
		if (type == "down")
		{
			if (downCounter.ContainsKey((int) Time.time))
			{
				downCounter[(int) Time.time] += n;
			} else
			{
				downCounter.Add((int) Time.time, n);
			}
		}

		if (type == "up")
		{
			if (upCounter.ContainsKey((int) Time.time))
			{
				upCounter[(int) Time.time] += n;
			} else
			{
				upCounter.Add((int) Time.time, n);
			}
		}

	}

	void OnDestroy()
	{
		if (socket != null)
		{
			socket.Close();
		}
	}

	IEnumerator TryLink(string[] server_list)
	{
		int server_i = 0;
		long tryLinkBeginTime = Helps.GetTimeStamp();
		while (socket == null || !socket.IsConnected())
		{
			// Every 2000 ms without a connection, the current socket is closed and the next
			// address is tried, wrapping to the first. On the first pass socket is null, so
			// server_i stays 0.
			if (Helps.GetTimeStamp() - linkBeginTime > 2000)
			{
				if (socket != null)
				{
					socket.Close();
					server_i++;
					if (server_i >= server_list.Length)
					{
						server_i = 0;
					}
				}
				linkBeginTime = Helps.GetTimeStamp();
                Link(server_list[server_i]);
            }
            // After 10000 ms the attempt is abandoned; LinkAgent then finds the socket not
            // connected and skips reading.
            if (Helps.GetTimeStamp() - tryLinkBeginTime > 10000)
            {
                Close();
                break;
            }
			yield return 0;
		}
	}

    public bool IsConnected()
    {
        if (socket == null)
        {
            return false;
        }
        return socket.IsConnected();
    }
	void Link(string url)
	{
		socket = new WebSocket(url);
		socket.Connect();
        Helps.Print("Link to :" + url);
	}

	public void Send(Message message)
	{
		// The header at offset 0 is rewritten in place: a 48-bit zero, then the message's total
		// length as 16 bits.
		message.SetOffset(0);
		message.WriteUInt48(0);
		message.WriteUInt16((ushort) message.GetLength());

		if (socket != null && socket.IsConnected())
        {
			socket.Send(message.GetContent());
		} else
		{
			// Without a live socket the framed bytes wait in buffers until LinkAgent flushes them
			// after the next successful link.
			buffers.Add(message.GetContent());
		}
    }

    public void Close()
    {
        socket.Close();
        if (OnClose != null)
        {
            //如果不为空，则触发事件
            OnClose();
        }
    }

	public void Clear()
	{
		// Drops all queued incoming messages.
		socket.Clear();
	}
}
