// Stand-in for UnityEngine.AudioListener: the global volume and pause flag (no sound is played).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        static AudioListener() => Engine.Resetting += () =>
        {
            volume = 1f;
            pause = false;
        };

        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
