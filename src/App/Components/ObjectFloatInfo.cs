/*
 * Makes copies of a prototype TextMesh under this object that rise, fade out and are destroyed
 * after two seconds; each copy has its own coroutine and DOTween tweens.
 */
using UnityEngine;
using App.Native;
using System.Collections;
using DG.Tweening;

namespace App.Components
{
    public class ObjectFloatInfo : MonoBehaviour
    {
        [SerializeField]        //文字预制体
        private TextMesh prototypeTxt;

        [SerializeField]
        private int moveDis = 30;        //文字浮动的距离

        void Awake()
        {
            // Set once on the prototype, so every copy made from it gets the same sorting layer.
            prototypeTxt.GetComponent<MeshRenderer>().sortingLayerName = "float";
        }

        IEnumerator Animation(TextMesh textMesh)
        {
            Transform contentTxtTransform = textMesh.transform;
            // Moves the text up by moveDis local units, linearly over 2 seconds, e.g. y 0 to 30
            // with the default; the two-argument Vector3 sets z to 0.
            DOTween.To(() => contentTxtTransform.localPosition, (value) => contentTxtTransform.localPosition = value, 
                new Vector3(contentTxtTransform.localPosition.x, contentTxtTransform.localPosition.y + moveDis), 2).SetEase(Ease.Linear);


            yield return new WaitForSeconds(1);

            // The fade starts at the 1-second mark and lasts 1 second, so it ends with the rise at
            // about 2 seconds, when the object is destroyed.
            DOTween.To(() => textMesh.color, (value) => textMesh.color = value, new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0), 1);

            yield return new WaitForSeconds(1);
            Destroy(textMesh.gameObject);
        }

        public void CreateContent(string content)
        {
            TextMesh textMesh = GameObject.Instantiate(prototypeTxt);
            // Activated because the copy takes the prototype's active state; SetParent with false
            // keeps its local position, not its world position.
            textMesh.gameObject.SetActive(true);
            textMesh.transform.SetParent(transform, false);
            textMesh.text = content;

            StartCoroutine(Animation(textMesh));
        }
    }
}
