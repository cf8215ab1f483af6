/*
 * Points the generic manager at the Building prefab and returns 10 from GetInstantiateN.
 */
using UnityEngine;

public class BuildingManager : BaseManager<Building>
{
    protected override void AwakeInit()
    {
        prefab = ResourcesLoader.Load("Perfabs/Building");
    }

    protected override int GetInstantiateN()
    {
        return 10;
    }
}
