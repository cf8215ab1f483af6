/*
 * Sizes the Black_Top and Black_Bottom children as bars that cover the screen height beyond a 1334
 * by 750 layout.
 */
using UnityEngine;

namespace App.UIComponents.CommonUI
{
    class PhoneFitPanel : MonoBehaviour
    {
        void Start()
        {
            SetMask();
        }

        void SetMask()
        {
            transform.FindChild("Black_Top").gameObject.SetActive(true);
            transform.FindChild("Black_Bottom").gameObject.SetActive(true);

            // At 2000 by 1500, scaling to width 1334 gives height 1000.5. The 250.5 above 750 is
            // halved, so each bar is 125.25.
            transform.FindChild("Black_Top").GetComponent<RectTransform>().sizeDelta = new Vector2(1334f, (1334f / Screen.width * Screen.height - 750f) / 2f);
            transform.FindChild("Black_Bottom").GetComponent<RectTransform>().sizeDelta = new Vector2(1334f, (1334f / Screen.width * Screen.height - 750f) / 2f);
        }
    }
}
