/// <summary>
/// Decides teammates: two objects count as teammates only when both team ids are nonzero and equal.
/// </summary>
public class TeamManager {

	BaseObject owner;
	public ushort teamId = 0;

	public TeamManager(BaseObject owner)
	{
		this.owner = owner;
	}

	public bool IsTeammate(IBaseTeamObject otherObject)
	{
		return this.teamId > 0 && otherObject.TeamManager.teamId > 0 && this.teamId == otherObject.TeamManager.teamId;
	}
}
