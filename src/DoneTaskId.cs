/// <summary>
/// Ids of the tasks already done; null when none.
/// </summary>
public struct DoneTaskId
{
    public int[] alreadyCompletedMissionsId;
}
