/*
 * Adapts a WebSocketSharp client to a polling interface. Library events update a connected flag
 * and the last error, and the raw bytes of each incoming message are queued until Recv takes them.
 * Connect and Send return without waiting, so callers check IsConnected and poll Recv, which
 * returns null when nothing is waiting.
 */
using System;
using System.Collections.Generic;
using WebSocketSharp;

namespace SimpleFrame.Network
{
    public class WebSocket : SocketInterface
    {
        private Uri mUrl;
        private WebSocketSharp.WebSocket m_Socket;
        private bool m_IsConnected = false;
        private Queue<byte[]> m_Messages = new Queue<byte[]>();
        private string m_Error = null;

        public string error
        {
            get
            {
                return m_Error;
            }
        }

        public WebSocket(string url)
        {
            mUrl = new Uri(url);
            string protocol = mUrl.Scheme;
            // Uri lowercases the scheme, so WS and ws both pass; any other scheme, such as http,
            // throws ArgumentException.
            if (!protocol.Equals("ws") && !protocol.Equals("wss"))
                throw new ArgumentException("Unsupported protocol: " + protocol);

            m_Socket = new WebSocketSharp.WebSocket(mUrl.ToString());
            m_Socket.OnOpen += (sender, e) =>
            {
                m_IsConnected = true;
            };

            m_Socket.OnClose += (sender, e) =>
            {
                m_IsConnected = false;
            };

            m_Socket.OnError += (sender, e) =>
            {
                m_IsConnected = false;
                // Keeps only the most recent error text; nothing here clears it.
                m_Error = e.Message;
            };

            m_Socket.OnMessage += (sender, e) =>
            {
                // The queue is shared with Recv and Clear on the caller's side, so every access
                // takes this lock.
                lock (m_Messages)
                {
                    m_Messages.Enqueue(e.RawData);
                }
            };
        }

        public void Connect()
        {
            m_Socket.ConnectAsync();
        }

        public byte[] Recv()
        {
            lock (m_Messages)
            {
                if (m_Messages.Count == 0)
                    return null;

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
            m_Socket.SendAsync(buffer, null);
        }

        public void Close()
        {
            m_Socket.Close();
        }

        public bool IsConnected()
        {
            return m_IsConnected;
        }
    }
}
