/*
 * Bridges Yarn dialogue commands to the DitherClipRunner on this object. Each command forwards a
 * clip name, along with either a numeric duration or a duration name and a curve name, to one of
 * the runner's CrossFade overloads.
 */
using Chinchillada.Foundation;
using JetBrains.Annotations;
using UnityEngine;
using Yarn.Unity;

namespace Forgotten
{
    public class DitherYarnCommands : ChinchilladaBehaviour
    {
        #region Fields

        [SerializeField]
        [FindComponent]
        private DitherClipRunner clipRunner;

        #endregion

        
        #region Methods

        [UsedImplicitly]
        [YarnCommand("playFade")]
        public void PlayFade(string clipName, float duration, string curvesName)
        {
            // The float duration selects the CrossFade overload that takes a number instead of a
            // duration name.
            clipRunner.CrossFade(clipName, duration, curvesName);
        }
        
        /// <summary>
        /// Same command name as the three-argument overload; passes empty duration and curve names
        /// to the runner.
        /// </summary>
        [UsedImplicitly]
        [YarnCommand("playFade")]
        public void PlayFade(string clipName)
        {
            clipRunner.CrossFade(clipName, "", "");
        }

        [UsedImplicitly]
        [YarnCommand("playDitherClip")]
        public void PlayDitherClip(string clipName, string durationName, string curvesName)
        {
            Debug.LogWarning("playiong dither clip from yarn");
            // A false result from CrossFade is reported with the runner's object as context, so
            // that object can be selected from the console.
            if (!clipRunner.CrossFade(clipName, durationName, curvesName))
                Debug.LogWarning($"Tried to play ditherClip: {clipName}, but couldn't find it on this DitherClipRunner.",
                    clipRunner.gameObject);
        }
        #endregion
    }
}
