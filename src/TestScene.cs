/*
 * Exposes OnAlert, OnFloatInfo and OnConfirm as public methods whose bodies do nothing.
 */
using UnityEngine;

public class TestScene : MonoBehaviour
{
    public void OnAlert()
    {
    }

    public void OnFloatInfo()
    {
    }

    public void OnConfirm()
    {
    }
}
