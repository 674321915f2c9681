// Stand-in for the Unity engine (UnityEngine): Application (settings, OpenURL and Quit recorded for the host). Not the engine; just enough for the scripts.
namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string version => "1.0";
        public static string identifier { get; set; } = "com.example.game";
        public static RuntimePlatform platform { get; } = RuntimePlatform.LinuxPlayer;

        /// <summary>Host: set by Quit.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>Host: the last URL given to OpenURL.</summary>
        public static string LastOpenedURL { get; set; }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }
    }
}
