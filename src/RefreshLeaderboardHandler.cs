/// <summary>
/// Callback signature taking the worms array used to refresh a leaderboard.
/// </summary>
public delegate void RefreshLeaderboardHandler(RecvWorm[] worms);
