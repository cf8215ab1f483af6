// Stands in for the match side of the game's servers' storage: rooms and queue (gate), running
// matches, the status that `/status` reports per uid, and the match records that `/record/` serves.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace GameServer
{
    public partial class ServerState
    {
        /// <summary>recordId → the `/record/` reply (src RecvMoba: {code, record}).</summary>
        public ConcurrentDictionary<string, string> Records = new ConcurrentDictionary<string, string>();

        /// <summary>uid → the running match as `/status` gives it (src Status: uid, key, addr, udpAddr, mapId, gameMode, teamId).</summary>
        public ConcurrentDictionary<int, string> RunningByUid = new ConcurrentDictionary<int, string>();

        /// <summary>mapId → running match.</summary>
        public ConcurrentDictionary<string, GameMatch> Matches = new ConcurrentDictionary<string, GameMatch>();

        /// <summary>The gate's rooms and queue; lock it while using it.</summary>
        public readonly GateLobby Lobby = new GateLobby();

        /// <summary>The port the host listens on; the game address handed out is ws://127.0.0.1:Port/game.</summary>
        public int Port;

        /// <summary>Match length in seconds (env GAME_MATCH_SECONDS, default 120).</summary>
        public int MatchSeconds = int.TryParse(Environment.GetEnvironmentVariable("GAME_MATCH_SECONDS"), out int s) && s > 0 ? s : 120;

        /// <summary>How long a party waits in the queue before its match is formed.</summary>
        public int QueueWaitMs = 2000;

        /// <summary>Game tick in ms (the client's intervalTime should match).</summary>
        public int TickMs = 100;

        // What the match needs from the user records (the REST side may set these).
        public Func<int, string> UserName = uid => "player" + uid;
        public Func<int, int> UserLevel = uid => 1;
        /// <summary>(uid, the user's worm id, 0 before the player chose) → wormtype id.</summary>
        public Func<int, uint, int> UserWormType = (uid, wormId) => 1;
        /// <summary>(player, the match's mode, whether the player's team won, addXp, addCandy) after a match; returns the user's xp afterwards.</summary>
        public Func<GamePlayer, byte, bool, int, int, int> CreditUser = (p, mode, won, xp, candy) => xp;

        long lastRecordId = 1000;
        public string NewRecordId() { return Interlocked.Increment(ref lastRecordId).ToString(); }
    }
}
