/*
 * Fades a UI Image from its current alpha to transparent, one step per frame, and then destroys
 * the object. It logs an error instead if no Image is attached.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class FadeIn : MonoBehaviour
    {
        public float fadeInSpeed = 0.01f;

        private void Start()
        {
            var fadeInImage = GetComponent<Image>();
            if (fadeInImage == null)
            {
                Debug.LogError("Please specify fade in object that contains an image component.");
            }
            else
            {
                StartCoroutine(FadeInCoroutine(fadeInImage));
            }
        }

        private IEnumerator FadeInCoroutine(Image fadeInImage)
        {
            var alpha = fadeInImage.color.a;
            // Each pass reads the current alpha again and subtracts fadeInSpeed: from full opacity
            // at 0.01, the fade takes about 100 frames.
            while (alpha > 0)
            {
                alpha = fadeInImage.color.a;
                alpha -= fadeInSpeed;

                fadeInImage.color = new Color(fadeInImage.color.r, fadeInImage.color.g, fadeInImage.color.b, alpha);
                yield return new WaitForEndOfFrame();
            }

            // The whole GameObject is removed, not just this component.
            Destroy(gameObject);
        }
    }
}
