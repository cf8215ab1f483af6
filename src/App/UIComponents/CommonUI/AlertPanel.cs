/*
 * Shows a text popup whose close button destroys the panel; callers can set the text and add more
 * close handlers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace App.UIComponents.CommonUI
{
    public class AlertPanel : MonoBehaviour
    {
        [SerializeField]
        private Text contentTxt;      //内容文本

        [SerializeField]
        private Button closeBtn;       //关闭按钮

        void Awake()
        {
            BindCloseBtn(() =>
            {
                Destroy(gameObject);
            });
        }

        /// <summary>
        /// 设置内容
        /// </summary>
        public void SetContent(string content)
        {
            contentTxt.text = content;
        }

        /// <summary>
        /// 绑定关闭按钮回调
        /// </summary>
        public void BindCloseBtn(System.Action callback)
        {
            // Each call adds a listener and does not replace one, so extra callbacks run in
            // addition to the self-destroy bound in Awake.
            closeBtn.onClick.AddListener(() =>
            {
                callback();
            });
        }

    }
}
