/*
 * A confirm dialog with message text and two buttons; either button closes the dialog and also
 * runs any callback bound to it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace App.UIComponents.CommonUI
{
    public class ConfirmPanel : MonoBehaviour
    {
        [SerializeField]
        Text contentTxt;
        [SerializeField]
        Button confirmBtn;
        [SerializeField]
        Button cancelBtn;

        void Awake()
        {
            // This runs on instantiation, before CommonUIMgr binds its callbacks. Destroy is
            // deferred to the end of the frame, so a caller's listener added later still fires on
            // the same click.
            BindConfirmBtn(() => { Destroy(gameObject); });
            BindCancelBtn(() => { Destroy(gameObject); });
        }

        public void SetContent(string content)
        {
            contentTxt.text = content;
        }

        public void BindConfirmBtn(Action callback)
        {
            // A null callback is skipped, and the button then only closes the dialog.
            if (callback != null)
            {
                confirmBtn.onClick.AddListener(() => { callback(); });
            }
        }
        public void BindCancelBtn(Action callback)
        {
            if (callback != null)
            {
                cancelBtn.onClick.AddListener(() => { callback(); });
            }
        }
    }
}
