using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// One music event played in sections: the first step starts it, each later step raises its
    /// section parameter by one.
    /// </summary>
    public class MusicSequencer : MonoBehaviour
    {
        [SerializeField] [EventRef] private string musicRef;
        [SerializeField] private string sectionParameter = "Section";

        private EventInstance music;
        private int section;

        public void StepForwards()
        {
            if (!music.isValid())
            {
                section = 0;
                music = RuntimeManager.CreateInstance(musicRef);
                RuntimeManager.AttachInstanceToGameObject(music, transform, null);
                music.start();
            }
            else section++;

            music.setParameterByName(sectionParameter, section);
        }

        public void MusicStop()
        {
            music.stop(STOP_MODE.ALLOWFADEOUT);
            music.release();
        }
    }
}
