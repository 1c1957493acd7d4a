// Stand-in for Unity's UnityEngine.Application: the player's facts, its data folder and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The environment variable that points the data folder elsewhere.</summary>
        public const string DataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        public static bool isPlaying => true;

        public static bool isEditor => false;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static string version { get; set; } = "1.0";

        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Bang");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Unity opens the address in the system's browser; this stub only logs it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Unity ends the player here; the stub only raises EngineLoop.QuitRequested.
        /// </summary>
        public static void Quit() => EngineLoop.QuitRequested = true;
    }
}
