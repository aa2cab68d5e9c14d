// Stand-in for UnityEngine.Time: the values the frame in Engine.cs sets.
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.TimeNow;
        public static double timeAsDouble => Engine.TimeNow;
        public static float deltaTime => Engine.DeltaTime;
        public static float smoothDeltaTime => Engine.DeltaTime;
        public static float unscaledTime => (float)Engine.UnscaledTimeNow;
        public static float unscaledDeltaTime => Engine.UnscaledDeltaTime;
        public static float realtimeSinceStartup => (float)Engine.UnscaledTimeNow;
        public static float timeSinceLevelLoad => (float)(Engine.TimeNow - Engine.LevelLoadTime);
        public static float fixedTime => (float)Engine.FixedTimeNow;
        public static float fixedUnscaledDeltaTime => Engine.FixedDeltaTime;
        public static int frameCount => Engine.FrameCount;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get => Engine.TimeScale; set => Engine.TimeScale = value; }
        public static float fixedDeltaTime { get => Engine.FixedDeltaTime; set => Engine.FixedDeltaTime = value; }
    }
}
