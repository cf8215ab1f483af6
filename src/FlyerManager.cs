/*
 * Gives BaseManager the Perfabs/Flyer prefab through AwakeInit and an instantiate count of 10.
 */
using UnityEngine;

public class FlyerManager : BaseManager<Flyer>{
    protected override void AwakeInit() {
        prefab = ResourcesLoader.Load("Perfabs/Flyer");
    }
    protected override int GetInstantiateN() {
        return 10;
    }
}
