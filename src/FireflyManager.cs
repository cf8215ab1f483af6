/*
 * Gives BaseManager the Perfabs/Firefly prefab through AwakeInit and an instantiate count of 10.
 */
using UnityEngine;

public class FireflyManager : BaseManager<Firefly> {
    protected override void AwakeInit() {
        prefab = ResourcesLoader.Load("Perfabs/Firefly");
    }
    protected override int GetInstantiateN() {
        return 10;
    }
}
