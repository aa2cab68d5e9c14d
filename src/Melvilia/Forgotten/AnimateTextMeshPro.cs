/*
 * Fades a TextMeshPro label's face dilation from -1 up to the value its font material had at
 * Start, over lerpDuration seconds. Update changes nothing until startLerping is set true, and it
 * stops writing once timeElapsed reaches lerpDuration.
 */
#nullable enable

using UnityEngine;
using TMPro;


namespace Melvilia.Forgotten 
{ 
    public class AnimateTextMeshPro : MonoBehaviour
    {
        public TextMeshProUGUI? tmp;
        public float lerpDuration = 5f;
        private float timeElapsed = 0;

        private float startValue = -1f;
        private float endValue;
        private float valueToLerp;
        public bool startLerping = false;

        void Start()
        {
            endValue = tmp!.fontMaterial.GetFloat(ShaderUtilities.ID_FaceDilate);

        }
        void Update()
        {
            if (startLerping == true)
            {
                // The last write samples with t below 1, and nothing sets endValue afterwards, so
                // the dilation can stop just short of it.
                if (timeElapsed < lerpDuration)
                {
                    valueToLerp = Mathf.Lerp(startValue, endValue, timeElapsed / lerpDuration);
                    timeElapsed += Time.deltaTime;
                    tmp!.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, valueToLerp);
                }
            }
        }
    }

}
