/*
 * Sets the sibling Text to the value of the Localization.Instance property named by textName, once
 * in Start and read through reflection. A name with no matching property leaves the text
 * unchanged.
 */
using UnityEngine;
using System.Reflection;

public class TextLocalization : MonoBehaviour {

    public string textName;

    // Use this for initialization
    void Start ()
    {
        TextLocalizationChange();
    }

    void TextLocalizationChange()
    {
        System.Type type = Localization.Instance.GetType();
        // GetProperty matches only public properties and is case-sensitive, so textName must match
        // the property name exactly.
        PropertyInfo prop = type.GetProperty(textName);
        if (prop != null)
        {
            Debug.Log(prop.GetValue(Localization.Instance, null).ToString());
            (GetComponent<UnityEngine.UI.Text>()).text = prop.GetValue(Localization.Instance, null).ToString();
        }
    }


}
