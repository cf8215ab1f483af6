// Stands in for the game's room (gate) server: the key-value RPCs of src/RoomRpc.cs (joinRoom,
// quitRoom, queueBegin, singleQueueBegin, queueCancel) answered with the key-values that
// src/RoomMessageHandler.cs handles (roomInfo, roomQueueBegin, roomQueueFail, queueKey). Rooms are
// kept in memory; a queued party gets a match after a short wait, with the other parties of the
// same mode that fit, filled with bots by the match.
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class GateMember
    {
        public WsPeer Peer;
        public int Uid;
        public byte Mode = 1;
        public GateRoom Room;
        public GateParty Party;
    }

    public sealed class GateRoom
    {
        public string Id;
        public byte Mode;
        public int Max;
        public List<GateMember> Members = new List<GateMember>();
    }

    public sealed class GateParty
    {
        public byte Mode;
        public List<GateMember> Members;
    }

    public sealed class GateLobby
    {
        public Dictionary<string, GateRoom> Rooms = new Dictionary<string, GateRoom>();
        public List<GateParty> Queue = new List<GateParty>();
        public int LastRoomId = 1000;
    }

    public static class GateSocket
    {
        public static async Task Serve(WebSocket ws, ServerState state)
        {
            var me = new GateMember { Peer = new WsPeer(ws) };
            try
            {
                PktIn m;
                while ((m = await me.Peer.Receive()) != null)
                {
                    int type = m.U8(), rpc = -1;
                    if (type == 97) { rpc = m.U16(); type = m.U8(); }
                    if (type != 107) continue;
                    string key = m.Str(), value = m.Str();
                    lock (state.Lobby) Handle(state, me, key, value, rpc);
                }
            }
            finally
            {
                lock (state.Lobby) { Cancel(state, me); LeaveRoom(state, me); }
                me.Peer.Close();
            }
        }

        static void Handle(ServerState state, GateMember me, string key, string value, int rpc)
        {
            GateLobby lobby = state.Lobby;
            string fail = null;
            JsonNode p = null;
            try { p = JsonNode.Parse(value) as JsonObject; } catch (JsonException) { }
            if (p != null)
            {
                me.Uid = PktIn.Field<int>(p, "uid");
                me.Mode = PktIn.Field<byte>(p, "gameMode");
            }
            switch (key)
            {
                case "joinRoom":
                    string roomId = PktIn.Field<string>(p, "roomId")?.Trim();
                    GateRoom room;
                    if (string.IsNullOrEmpty(roomId))
                    {
                        room = new GateRoom { Id = (++lobby.LastRoomId).ToString(), Mode = me.Mode, Max = me.Mode == 3 ? 5 : me.Mode == 4 ? 3 : 2 };
                        lobby.Rooms[room.Id] = room;
                    }
                    else if (!lobby.Rooms.TryGetValue(roomId, out room)) fail = "unknown room";
                    else if (room.Members.Count >= room.Max && me.Room != room) fail = "room full";
                    else if (room.Members.Any(x => x.Party != null)) fail = "room is queuing";
                    if (fail == null && me.Room != room)
                    {
                        Cancel(state, me);
                        LeaveRoom(state, me);
                        room.Members.Add(me);
                        me.Room = room;
                    }
                    if (fail == null) SendRoomInfo(state, me.Room);
                    break;
                case "quitRoom":
                    Cancel(state, me);
                    LeaveRoom(state, me);
                    break;
                case "queueBegin":
                    if (me.Room == null) fail = "not in a room";
                    else if (me.Party == null) Enqueue(state, me.Room.Members, me.Room.Mode);
                    break;
                case "singleQueueBegin":
                    Cancel(state, me);
                    LeaveRoom(state, me);
                    Enqueue(state, new List<GateMember> { me }, me.Mode);
                    break;
                case "queueCancel":
                    Cancel(state, me);
                    break;
            }
            var pk = new Pkt(Pkt.Now);
            if (rpc >= 0) pk.Rpc(rpc, 'k').Str(fail == null ? "200" : "400").Str(fail ?? "");
            else if (fail != null) pk.KV("roomQueueFail", fail);
            me.Peer.Send(pk);
        }

        static void SendRoomInfo(ServerState state, GateRoom room)
        {
            string json = JsonSerializer.Serialize(new
            {
                roomInfo = new { id = room.Id, maxPlayers = room.Max, gameMode = (int)room.Mode },
                playersInfo = room.Members.Select(x => new { uid = x.Uid, name = state.UserName(x.Uid), level = state.UserLevel(x.Uid), avatar = "" }),
            });
            foreach (GateMember x in room.Members) x.Peer.Send(new Pkt(Pkt.Now).KV("roomInfo", json));
        }

        static void LeaveRoom(ServerState state, GateMember me)
        {
            GateRoom room = me.Room;
            if (room == null) return;
            room.Members.Remove(me);
            me.Room = null;
            if (room.Members.Count == 0) state.Lobby.Rooms.Remove(room.Id);
            else SendRoomInfo(state, room);
        }

        static void Enqueue(ServerState state, List<GateMember> members, byte mode)
        {
            var party = new GateParty { Mode = mode, Members = members.ToList() };
            state.Lobby.Queue.Add(party);
            foreach (GateMember x in party.Members)
            {
                x.Party = party;
                x.Peer.Send(new Pkt(Pkt.Now).KV("roomQueueBegin", ""));
            }
            Task.Delay(state.QueueWaitMs).ContinueWith(_ => { lock (state.Lobby) FormMatch(state, party); });
        }

        /// <summary>Takes a party out of the queue; its members hear roomQueueFail.</summary>
        static void Cancel(ServerState state, GateMember me)
        {
            GateParty party = me.Party;
            if (party == null) return;
            state.Lobby.Queue.Remove(party);
            foreach (GateMember x in party.Members)
            {
                x.Party = null;
                x.Peer.Send(new Pkt(Pkt.Now).KV("roomQueueFail", "queue cancelled"));
            }
        }

        /// <summary>
        /// The first party and every later party of its mode that fits make one match: MOBA two teams
        /// of 5, TA three teams of 3, Normal one team for each party (up to 8).
        /// </summary>
        static void FormMatch(ServerState state, GateParty first)
        {
            GateLobby lobby = state.Lobby;
            if (!lobby.Queue.Contains(first)) return;
            byte mode = first.Mode;
            int teamSize = mode == 3 ? 5 : mode == 4 ? 3 : 2, teamCount = mode == 3 ? 2 : mode == 4 ? 3 : 8;
            var teams = Enumerable.Range(0, teamCount).Select(_ => new List<GateMember>()).ToList();
            foreach (GateParty party in lobby.Queue.Where(x => x.Mode == mode).ToList())
            {
                List<GateMember> team = teams.OrderBy(t => t.Count).First();
                if (team.Count + party.Members.Count > teamSize) continue;
                team.AddRange(party.Members);
                lobby.Queue.Remove(party);
                foreach (GateMember x in party.Members) x.Party = null;
            }
            var match = new GameMatch(state, mode, mode == 3 || mode == 4 ? teamCount : teams.Count(t => t.Count > 0), teamSize);
            var tickets = new List<(GateMember, GamePlayer)>();
            for (int i = 0; i < teams.Count; i++)
                foreach (GateMember x in teams[i]) tickets.Add((x, match.AddPlayer(x.Uid, state.UserName(x.Uid), i + 1, false)));
            match.Start();
            string addr = "ws://127.0.0.1:" + state.Port + "/game";
            foreach ((GateMember x, GamePlayer p) in tickets)
            {
                var ticket = new { addr, udpAddr = "", key = p.Key, mapId = match.MapId, gameMode = (int)mode, teamId = p.TeamId };
                state.RunningByUid[x.Uid] = JsonSerializer.Serialize(new { uid = x.Uid, ticket.addr, ticket.udpAddr, ticket.key, ticket.mapId, ticket.gameMode, ticket.teamId });
                x.Peer.Send(new Pkt(Pkt.Now).KV("queueKey", JsonSerializer.Serialize(ticket)));
            }
        }
    }
}
