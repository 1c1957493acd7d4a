// Stand-in for Unity's UnityEngine.Camera: a 60-degree perspective camera over the fixed-size Screen.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float FieldOfView = 60f;

        // The first live camera tagged "MainCamera"; one is created when there is none.
        public static Camera main
        {
            get
            {
                // Unity returns null when no such camera exists; this stub instead creates and
                // returns a new one.
                Camera found = FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
                if (found != null)
                {
                    return found;
                }
                GameObject go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                return go.AddComponent<Camera>();
            }
        }

        [field: SerializeField]
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        private float TanHalfFov => (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
        private float Aspect => Screen.width * rect.width / (Screen.height * rect.height);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float vx = (pos.x / Screen.width - rect.x) / rect.width;
            float vy = (pos.y / Screen.height - rect.y) / rect.height;
            Vector3 local = new Vector3((vx * 2f - 1f) * TanHalfFov * Aspect, (vy * 2f - 1f) * TanHalfFov, 1f);
            // Unity starts the ray on the near clip plane; this stub starts it at the camera's
            // position.
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(local.z) < 1e-6f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            float vx = (local.x / (local.z * TanHalfFov * Aspect) + 1f) / 2f;
            float vy = (local.y / (local.z * TanHalfFov) + 1f) / 2f;
            return new Vector3(vx, vy, local.z);
        }
    }
}
