using UnityEngine;

/// <summary>
/// Holds per-entry data only; Start and Update do nothing.
/// </summary>
public class RolesListItem : MonoBehaviour {

    public int index;

    public Wormtype wormType;

    public float lastTime;

    public int currentPromptImageIndex = 1;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
	
	}
}
