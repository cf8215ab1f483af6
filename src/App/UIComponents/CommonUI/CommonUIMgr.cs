/*
 * Gives the rest of the app one place to show shared UI: an alert, a short floating message, a
 * confirm dialog and a scene-loading screen. Each call clones a prefab set in the inspector under
 * uiContainer, fills in the text and passes the caller's callbacks on. From then on the panels
 * handle their own lifetime. Instance is only set between this component's Awake and OnDestroy.
 */
using UnityEngine;
using System;

namespace App.UIComponents.CommonUI
{
    class CommonUIMgr : MonoBehaviour
    {
        [SerializeField]
        GameObject alertGameObject;
        [SerializeField]
        GameObject floatInfoGameObject;
        [SerializeField]
        GameObject confirmGameObject;
        [SerializeField]
        GameObject sceneLoadingGameObject;
        [SerializeField]
        GameObject uiContainer;

        /// <summary>
        /// The last floating message created, kept so that the next FloatInfo call can remove it
        /// and replace it.
        /// </summary>
        GameObject beforeFloatInfoGameObject;

        public static CommonUIMgr Instance;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private T InstantiateAndGetComponent<T>(GameObject prefab)
        {
            GameObject go = Instantiate(prefab);
            // worldPositionStays is false, so the clone keeps its prefab-local layout inside the
            // container instead of its world placement.
            go.transform.SetParent(uiContainer.transform, false);

            return go.GetComponent<T>();
        }

        public void Alert(string msg, Action closeCallback)
        {
            var panel = InstantiateAndGetComponent<AlertPanel>(alertGameObject);

            panel.SetContent(msg);
            panel.BindCloseBtn(closeCallback);
        }

        public void FloatInfo(string msg)
        {
            Destroy(beforeFloatInfoGameObject);

            var panel = InstantiateAndGetComponent<FloatInfoPanel>(floatInfoGameObject);

            panel.SetContent(msg);

            beforeFloatInfoGameObject = panel.gameObject;
        }

        public void Confirm(string msg, Action confirmCallback, Action cancelCallback)
        {
            var panel = InstantiateAndGetComponent<ConfirmPanel>(confirmGameObject);

            panel.SetContent(msg);
            panel.BindConfirmBtn(confirmCallback);
            panel.BindCancelBtn(cancelCallback);
        }

        public void SceneLoading(string SceneName)
        {
            var panel = InstantiateAndGetComponent<SceneLoadingPanel>(sceneLoadingGameObject);
            StartCoroutine(panel.LoadScene(SceneName));
        }
    }
}
