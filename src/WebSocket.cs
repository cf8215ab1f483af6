/*
 * Adapts a WebSocketSharp client to the polling SocketInterface that SocketAgent uses. The
 * library's callbacks set the connected flag and the last error. They also append each received
 * payload to a queue that Recv and Clear drain under the same lock. Connect runs on a thread-pool
 * task, so it returns before the connection opens and callers poll IsConnected.
 */
using System;
using System.Collections.Generic;

/*
* websocket实现类
*/
public class WebSocket : SocketInterface
{
    private Uri mUrl;
    private WebSocketSharp.WebSocket m_Socket;
    private bool m_IsConnected;
    private string m_Error;
    private Queue<byte[]> m_Messages = new Queue<byte[]>();

    public WebSocket(string url)
    {
        mUrl = new Uri(url);
        string protocol = mUrl.Scheme;
        // Only ws and wss schemes are accepted; any other scheme throws before a client is built.
        if (!protocol.Equals("ws") && !protocol.Equals("wss"))
            throw new ArgumentException("Unsupported protocol: " + protocol);

        m_Socket = new WebSocketSharp.WebSocket(mUrl.ToString());
        m_Socket.OnOpen += (sender, e) => m_IsConnected = true;

        m_Socket.OnClose += (sender, e) => m_IsConnected = false;

        m_Socket.OnError += (sender, e) =>
        {
            m_IsConnected = false;
            m_Error = e.Message;
        };

        m_Socket.OnMessage += (sender, e) =>
        {
            // The lock guards the queue because library callbacks may run off the main thread
            // while the coroutine polls Recv.
            lock (m_Messages)
            {
                m_Messages.Enqueue(e.RawData);
            }
        };
    }

    public void Connect()
    {
        System.Threading.Tasks.Task.Run(() => m_Socket.Connect());
    }

    public byte[] Recv()
    {
        lock (m_Messages)
        {
            // Null means no message is waiting; SocketAgent yields a frame when it gets null.
            if (m_Messages.Count == 0)
            {
                return null;
            }
            return m_Messages.Dequeue();
        }
    }

    public void Clear()
    {
        // Drops all queued messages; an empty queue is left as it is.
        lock (m_Messages)
        {
            m_Messages.Clear();
        }
    }

    public void Send(byte[] buffer)
    {
        m_Socket.Send(buffer);
    }

    public void Close()
    {
        m_Socket.Close();
    }

    public bool IsConnected()
    {
        return m_IsConnected;
    }

    public string error
    {
        get { return m_Error; }
    }
}
