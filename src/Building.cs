/// <summary>
/// Holds a building's game-side state, filled from RecvBuilding data, with its own team and skill
/// managers built in the constructor. Fill merges a partial update: a field that is zero keeps its
/// current value, so Fill can never set those fields to zero. Hp is the exception, because it is
/// checked against null, so an hp of 0 is applied and can take a building to zero. The value
/// getters give every name the neutral answer.
/// </summary>
public class Building : BaseObject,IBaseTeamObject, IBaseSkillObject
{
    public uint attackDistance;
    public uint maxHp;

    public Building()
    {
        TeamManager = new TeamManager(this);
        SkillManager = new SkillManager(this);
    }

    public SkillManager SkillManager { get; set; }
    public TeamManager TeamManager { get; set; }

    public BuildingType BuildingType { get; set; }

    // Buildings have no stats of their own: ratios are 1 and flags are off.
    public float GetValueByName(ValueName name)
    {
        return 1;
    }

    public bool GetBoolValueByName(ValueName name)
    {
        return false;
    }

    public void Fill(RecvBuilding buildingData)
    {
        if (buildingData.id != 0)
        {
            Id = buildingData.id;
        }
        if (buildingData.x != 0)
        {
            X = buildingData.x;
        }
        if (buildingData.y != 0)
        {
            Y = buildingData.y;
        }
        if (buildingData.hp != null)
        {
            Hp = (uint)buildingData.hp;
        }
        if (buildingData.maxHp != 0)
        {
            maxHp = buildingData.maxHp;
        }
        if (buildingData.attackDistance != 0)
        {
            attackDistance = buildingData.attackDistance;
        }
        if (buildingData.width != 0)
        {
            NodeWidth = buildingData.width;
        }
        if (buildingData.buildingType != 0)
        {
            BuildingType = buildingData.buildingType;
        }
        if (buildingData.teamId != 0)
        {
            TeamManager.teamId = buildingData.teamId;
        }
    }
}
