/*
 * Holds a flag's id and type, and in Awake caches the scene's MapFlagManager and MiniMap, found by
 * object name.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
    public uint id;
    public int type;
    private Vector3 target;
    private MapFlagManager manager;
    private MiniMap map;
    private float lastTime;


    void Awake()
    {
        manager = GameObject.Find("MapFlagManager").GetComponent<MapFlagManager>();
        map = GameObject.Find("MiniMap").GetComponent<MiniMap>();
    }
}
