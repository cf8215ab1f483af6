/*
 * Hides its own GameObject on Start unless the game mode is Moba.
 */
using UnityEngine;

public class RebirthBtn : MonoBehaviour {

    void Start () {
        if (ConfigManager.gameMode != GameMode.Moba) {
            gameObject.SetActive(false);
        }
    }
}
