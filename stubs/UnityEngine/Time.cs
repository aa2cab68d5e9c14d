// Stand-in for UnityEngine.Time: the values the frame in Engine.cs sets.
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.TimeNow;
        public static float deltaTime => Engine.DeltaTime;
        public static float unscaledDeltaTime => Engine.UnscaledDeltaTime;
        public static float timeSinceLevelLoad => (float)(Engine.TimeNow - Engine.LevelLoadTime);
        public static int frameCount => Engine.FrameCount;
        public static float timeScale { get => Engine.TimeScale; set => Engine.TimeScale = value; }
    }
}
