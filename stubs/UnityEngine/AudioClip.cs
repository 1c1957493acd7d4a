// Stand-in for Unity's UnityEngine.AudioClip: a sound asset (no sample data).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
