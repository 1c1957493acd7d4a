// Stand-in for Unity's UnityEngine.Input: no buttons pressed, no touches, mouse at the origin; a key that the user
// releases (ReleaseKey) is up for one frame.
namespace UnityEngine
{
    public static class Input
    {
        private static readonly Gyroscope gyroscope = new Gyroscope();
        private static readonly System.Collections.Generic.HashSet<KeyCode> keysUp = new System.Collections.Generic.HashSet<KeyCode>();

        public static Vector3 mousePosition => Vector3.zero;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static Gyroscope gyro => gyroscope;
        public static DeviceOrientation deviceOrientation => DeviceOrientation.Unknown;

        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        /// <summary>The user lets the key go: GetKeyUp tells it during the next frame.</summary>
        public static void ReleaseKey(KeyCode key) => keysUp.Add(key);

        internal static void EndFrame() => keysUp.Clear();

        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;

        public static Touch GetTouch(int index) => default;
    }
}
