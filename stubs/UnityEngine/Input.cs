// Stand-in for Unity's UnityEngine.Input: no keys or buttons pressed, no touches, mouse at the origin.
namespace UnityEngine
{
    public static class Input
    {
        private static readonly Gyroscope gyroscope = new Gyroscope();

        public static Vector3 mousePosition => Vector3.zero;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static Gyroscope gyro => gyroscope;
        public static DeviceOrientation deviceOrientation => DeviceOrientation.Unknown;

        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;

        public static Touch GetTouch(int index) => default;
    }
}
