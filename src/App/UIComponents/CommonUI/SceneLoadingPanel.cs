/*
 * Runs a scene change behind a door-style transition. LoadScene first closes the two doors over a
 * mask that fades in, then loads the scene asynchronously. After that the doors open again, the
 * mask fades out, and the panel zooms and destroys itself. A fan image spins throughout, and Start
 * records the doors' starting positions, which the opening animation returns them to.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace App.UIComponents.CommonUI
{
    class SceneLoadingPanel : MonoBehaviour
    {
        [SerializeField]
        GameObject fan;
        [SerializeField]
        Image mask;
        [SerializeField]
        Image leftDoor;
        [SerializeField]
        Image rightDoor;

        Vector2 leftDoorInitPosition;
        Vector2 rightDoorInitPosition;

        float fanspeed = 500;

        #region 加载界面进画内容

        void Start()
        {
            leftDoorInitPosition = leftDoor.rectTransform.anchoredPosition;
            rightDoorInitPosition = rightDoor.rectTransform.anchoredPosition;

            FanCartoon();
        }

        void FanCartoon()
        {
            // Each loop adds another 180 degrees over 0.6 seconds with a linear ease, and -1 loops
            // makes it repeat indefinitely at a steady rate.
            fan.transform.DORotate(new Vector3(0, 0, 180), 0.6f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        }

        IEnumerator StarOpenCartoon()
        {
            var leftDoorRT = leftDoor.rectTransform;
            var rightDoorRT = rightDoor.rectTransform;

            DOTween.To(() => { return leftDoorRT.anchoredPosition; }
                , value => { leftDoorRT.anchoredPosition = value; }, leftDoorInitPosition, 0.5f);
            DOTween.To(() => { return rightDoorRT.anchoredPosition; }
                , value => { rightDoorRT.anchoredPosition = value; }, rightDoorInitPosition, 0.5f);

            // The mask is set to opaque white first so the fade starts from full cover.
            // CrossFadeAlpha acts on the canvas renderer and ignores time scale.
            mask.color = new Color(1, 1, 1, 1);
            mask.CrossFadeAlpha(0, 1, true);

            yield return new WaitForSeconds(0.2f);

            yield return new WaitForSeconds(0.3f);

            gameObject.transform.DOScale(new Vector3(3, 3, 1), 0.5f);

            yield return new WaitForSeconds(0.5f);

            Destroy(gameObject);
        }

        #endregion

        #region 加载界面出画内容

        IEnumerator StarCloseCartoon()
        {
            var leftDoorRT = leftDoor.rectTransform;
            var rightDoorRT = rightDoor.rectTransform;

            DOTween.To(() => { return leftDoorRT.anchoredPosition; }
                , value => { leftDoorRT.anchoredPosition = value; }, new Vector2(0, 0), 0.5f);
            DOTween.To(() => { return rightDoorRT.anchoredPosition; }
                , value => { rightDoorRT.anchoredPosition = value; }, new Vector2(0, 0), 0.5f);
            // Resets the renderer alpha to 0 so the mask fades from clear to opaque over the same
            // 0.5 seconds as the doors.
            mask.canvasRenderer.SetAlpha(0);
            mask.CrossFadeAlpha(1, 0.5f, true);

            yield return new WaitForSeconds(0.5f);
        }

        #endregion

        public IEnumerator LoadScene(string scene)
        {
            yield return StartCoroutine(StarCloseCartoon());

            AsyncOperation op = SceneManager.LoadSceneAsync(scene);
            op.allowSceneActivation = true;

            // Holds the closed doors for at least one second, then waits for the async load to
            // finish before opening.
            yield return new WaitForSeconds(1);
            yield return op;

            StartCoroutine(StarOpenCartoon());
        }
    }
}
