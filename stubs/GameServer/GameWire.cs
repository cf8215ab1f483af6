// Stands in for the wire layer of the game's gate and game servers: the client's binary packets
// (src/Message.cs, src/SocketAgent.cs: 6 zero bytes + u16 length, then a type byte; 97 wraps an
// RPC) in, and the server packets that src/BaseMessageHandler.cs reads out (u48 time, then
// [u16 len][type][body] segments, 'A' for an RPC reply). All numbers are big-endian; strings are a
// u16 count of UTF-16 units then big-endian UTF-16.
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>A server packet being built: the time, then segments.</summary>
    public sealed class Pkt
    {
        readonly List<byte> b = new List<byte>();
        int seg = -1;

        public Pkt(long time) { U48(time); }

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public Pkt U8(long v) { b.Add((byte)v); return this; }
        public Pkt U16(long v) { b.Add((byte)(v >> 8)); b.Add((byte)v); return this; }
        public Pkt U24(long v) { b.Add((byte)(v >> 16)); return U16(v); }
        public Pkt U32(long v) { U16(v >> 16); return U16(v); }
        public Pkt U48(long v) { U16(v >> 32); return U32(v); }
        /// <summary>A coordinate in tenths, kept inside the u16 range.</summary>
        public Pkt Pos(float v) { return U16(Math.Clamp((int)(v * 10), 0, 65535)); }

        public Pkt Str(string s)
        {
            byte[] bytes = Encoding.BigEndianUnicode.GetBytes(s ?? "");
            U16(bytes.Length / 2);
            b.AddRange(bytes);
            return this;
        }

        public Pkt Seg(char type) { End(); seg = b.Count; U16(0); return U8(type); }
        public Pkt Rpc(int id, char type) { Seg('A'); U16(id); return U8(type); }
        public Pkt KV(string key, string value) { return Seg('k').Str(key).Str(value); }
        public bool Empty => b.Count <= 6;

        void End()
        {
            if (seg < 0) return;
            int len = b.Count - seg - 2;
            b[seg] = (byte)(len >> 8);
            b[seg + 1] = (byte)len;
            seg = -1;
        }

        public byte[] Bytes() { End(); return b.ToArray(); }
    }

    /// <summary>Reads a client packet from after its 8-byte header.</summary>
    public sealed class PktIn
    {
        readonly byte[] b;
        int p;
        public PktIn(byte[] b) { this.b = b; p = 8; }
        public int U8() { return b[p++]; }
        public int U16() { int v = b[p] << 8 | b[p + 1]; p += 2; return v; }
        public string Str()
        {
            int n = U16() * 2;
            string s = Encoding.BigEndianUnicode.GetString(b, p, n);
            p += n;
            return s;
        }

        /// <summary>Client JSON (LitJson output); a missing or wrongly typed field reads as the default.</summary>
        public static T Field<T>(JsonNode node, string name)
        {
            try { return node?[name] == null ? default : node[name].GetValue<T>(); } catch { return default; }
        }
    }

    /// <summary>One websocket peer: binary frames in, and an ordered outbox so that any thread may send.</summary>
    public sealed class WsPeer
    {
        readonly WebSocket ws;
        readonly Channel<byte[]> outbox = Channel.CreateUnbounded<byte[]>();

        public WsPeer(WebSocket ws)
        {
            this.ws = ws;
            _ = Pump();
        }

        public void Send(Pkt pkt) { if (!pkt.Empty) outbox.Writer.TryWrite(pkt.Bytes()); }
        public void Close() { outbox.Writer.TryComplete(); }

        async Task Pump()
        {
            try
            {
                await foreach (byte[] m in outbox.Reader.ReadAllAsync())
                    await ws.SendAsync(m, WebSocketMessageType.Binary, true, CancellationToken.None);
            }
            catch (Exception) { }
        }

        /// <summary>The next whole message that holds at least a type byte, or null once the peer is gone.</summary>
        public async Task<PktIn> Receive()
        {
            var buf = new byte[8192];
            var msg = new List<byte>();
            while (ws.State == WebSocketState.Open)
            {
                WebSocketReceiveResult r;
                try { r = await ws.ReceiveAsync(buf, CancellationToken.None); } catch (Exception) { return null; }
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    try { await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); } catch (Exception) { }
                    return null;
                }
                msg.AddRange(new ArraySegment<byte>(buf, 0, r.Count));
                if (!r.EndOfMessage) continue;
                if (msg.Count > 8) return new PktIn(msg.ToArray());
                msg.Clear();
            }
            return null;
        }
    }
}
