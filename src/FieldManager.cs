/*
 * Gives BaseManager the Perfabs/Field prefab through AwakeInit and an instantiate count of 10.
 */
using UnityEngine;

public class FieldManager : BaseManager<Field>{
    protected override void AwakeInit() {
        prefab = ResourcesLoader.Load("Perfabs/Field");
    }
    protected override int GetInstantiateN() {
        return 10;
    }
}
