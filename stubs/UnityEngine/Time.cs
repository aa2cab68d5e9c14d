// Stand-in for UnityEngine.Time: the values the frame in Engine.cs sets.
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.TimeNow;
        public static float deltaTime => Engine.DeltaTime;
        public static float unscaledTime => (float)Engine.UnscaledTimeNow;
        public static float unscaledDeltaTime => Engine.UnscaledDeltaTime;
        public static float realtimeSinceStartup => (float)Engine.UnscaledTimeNow;
        public static float timeSinceLevelLoad => (float)(Engine.TimeNow - Engine.LevelLoadTime);
        public static int frameCount => Engine.FrameCount;
        public static float timeScale { get => Engine.TimeScale; set => Engine.TimeScale = value; }
        public static float fixedDeltaTime { get => Engine.FixedDeltaTime; set => Engine.FixedDeltaTime = value; }
    }
}
