// Stand-in for Unity's UnityEngine.Gyroscope: a gyroscope that never turns.
namespace UnityEngine
{
    public class Gyroscope
    {
        internal Gyroscope()
        {
        }

        public bool enabled { get; set; }
        public Vector3 rotationRateUnbiased => Vector3.zero;
    }
}
