/*
 * Shows a short message that slides and fades in, stays about 2.5 seconds, then fades out and
 * destroys itself with no action from the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

namespace App.UIComponents.CommonUI
{
    public class FloatInfoPanel : MonoBehaviour
    {
        [SerializeField]
        Text contentTxt;
        [SerializeField]
        int moveDis = 30;
        [SerializeField]
        CanvasGroup canvasGroup;

        void Awake()
        {
            StartCoroutine(DelayDesdory());
        }

        IEnumerator DelayDesdory()
        {
            var rt = gameObject.GetComponent<RectTransform>();

            // The getter gives the start value and the end value is the current position, so the
            // panel rises by moveDis into place: with y 0 and moveDis 30 it starts at -30 and ends
            // at 0.
            DOTween.To(() => { return new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y - moveDis); }
                    , value => { rt.anchoredPosition = value; }
                    , rt.anchoredPosition, 0.5f);
            // Fades in from 0 up to the alpha the CanvasGroup already had.
            DOTween.To(() => { return 0f; }
                    , value => { canvasGroup.alpha = value; }
                    , canvasGroup.alpha, 0.3f);

            yield return new WaitForSeconds(2.5f);

            DOTween.To(() => { return canvasGroup.alpha; }
                    , value => { canvasGroup.alpha = value; }, 0, 0.3f);

            yield return new WaitForSeconds(0.5f);

            Destroy(gameObject);
        }

        public void SetContent(string content)
        {
            contentTxt.text = content;
        }
    }
}
