/*
 * A behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class TaMap : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
