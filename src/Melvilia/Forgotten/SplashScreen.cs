/*
 * Plays a timed splash sequence from Start: it fades the first logo image in and out, then the
 * group of other logos, then loads the next scene through ChangeScene.
 */
using System.Collections;
using Chinchillada.Foundation;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    public class SplashScreen : MonoBehaviour
    {
        [SerializeField]
        private Image melviliaLogo = null;
        [SerializeField]
        private CanvasGroup otherLogos = null;
        
        [SerializeField]
        private ChangeScene changeScene = null;
        
        [SerializeField]
        private float durationBeforeStart= 1f;
        [SerializeField]
        private float logoDuration = 2f;
        [SerializeField]
        private float fadeDuration = 0.5f;
        
        [SerializeField]
        private float timeBetweenLogos = 1f;

        [SerializeField]
        private float durationBeforeEnd = 0.5f;


        private void Start() => StartCoroutine(SplashScreenSequence());

        private IEnumerator SplashScreenSequence()
        {
            yield return new WaitForSeconds(durationBeforeStart);
            melviliaLogo.DOFade(1, fadeDuration);
            
            // Each wait includes fadeDuration, so the hold time starts when the fade ends; with
            // the defaults the logo stays fully visible for 2 s.
            yield return new WaitForSeconds(fadeDuration + logoDuration);
            melviliaLogo.DOFade(0, fadeDuration);
            
            yield return new WaitForSeconds(fadeDuration + timeBetweenLogos);
            otherLogos.DOFade(1, fadeDuration);
            
            yield return new WaitForSeconds(fadeDuration + logoDuration);
            otherLogos.DOFade(0, fadeDuration);
            
            yield return new WaitForSeconds(fadeDuration + durationBeforeEnd);
            
            // With the default values the scene loads 8.5 s after Start (1 + 2.5 + 1.5 + 2.5 + 1).
            changeScene.LoadScene();
        }
    }
}
