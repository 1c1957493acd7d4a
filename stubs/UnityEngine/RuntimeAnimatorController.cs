// Stand-in for Unity's UnityEngine.RuntimeAnimatorController: an animator controller asset, reduced to what its clips do
// in time: each state's clip lasts ClipLength seconds and ends with the animation events named in EndEvents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public float ClipLength = 0.5f;

        public List<string> EndEvents = new List<string>();
    }
}
