// Stand-in for the Unity engine (UnityEngine): Time, advanced by EngineHost.RunFrame. Not the engine; just enough for the scripts.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;   // scaled seconds, kept in double so waits compare exactly

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)s_time;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            s_time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            s_time = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
