// Stand-in for Unity's UnityEngine.SystemInfo: a device without a gyroscope.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsGyroscope => false;
    }
}
