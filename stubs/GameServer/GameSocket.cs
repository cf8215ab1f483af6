// Stands in for the game's game server connection (src/GameRpc.cs, src/OnlineGameController.cs):
// the "ping" RPC (clock sync: the reply's value is the server time in ms), NewPlayer (109) with the
// ticket the gate handed out, "deleteStatus", and the match input that GameMatch applies.
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public static class GameSocket
    {
        public static async Task Serve(WebSocket ws, ServerState state)
        {
            var peer = new WsPeer(ws);
            GameMatch match = null;
            GamePlayer me = null;
            try
            {
                PktIn m;
                while ((m = await peer.Receive()) != null)
                {
                    int type = m.U8(), rpc = -1;
                    if (type == 97) { rpc = m.U16(); type = m.U8(); }
                    try
                    {
                        if (type == 107)
                        {
                            string key = m.Str();
                            if (key == "deleteStatus" && me != null) state.RunningByUid.TryRemove(me.Uid, out _);
                            if (rpc >= 0) peer.Send(new Pkt(Pkt.Now).Rpc(rpc, 'k').Str("200").Str(Pkt.Now.ToString()));
                        }
                        else if (type == 109)
                        {
                            JsonNode p = JsonNode.Parse(m.Str());
                            string mapId = PktIn.Field<string>(p, "mapId"), key = PktIn.Field<string>(p, "key");
                            GameMatch found = mapId == null ? null : state.Matches.GetValueOrDefault(mapId);
                            GamePlayer slot = null;
                            if (found != null) lock (found) slot = found.Ticket(key);
                            if (slot == null || slot.Uid != PktIn.Field<int>(p, "uid"))
                            {
                                state.RunningByUid.TryRemove(PktIn.Field<int>(p, "uid"), out _);
                                peer.Send(new Pkt(Pkt.Now).KV("errorConnect", "no such match"));
                                continue;
                            }
                            if (match != null) lock (match) match.Leave(me, peer);
                            match = found;
                            me = slot;
                            lock (match) match.Join(me, peer, PktIn.Field<string>(p, "name"));
                        }
                        else if (match != null) lock (match) match.Input(me, type, m);
                    }
                    catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is System.Text.Json.JsonException)
                    {
                        peer.Send(new Pkt(Pkt.Now).KV("error", "bad packet " + type));
                    }
                }
            }
            finally
            {
                if (match != null) lock (match) match.Leave(me, peer);
                peer.Close();
            }
        }
    }
}
