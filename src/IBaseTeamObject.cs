/// <summary>
/// A unit that belongs to a team.
/// </summary>
public interface IBaseTeamObject
{
    TeamManager TeamManager { get; }
}
