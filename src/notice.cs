/*
 * Defines a notice record: id, scene, title, image, content, visibility and new flags, and a
 * creation time string.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;




public struct notice
{
    public int id;
    public string sence;
    public string title;
    public string img;
    public string content;
    public int visible;
    public int isnew;
    public string created_at;
}
