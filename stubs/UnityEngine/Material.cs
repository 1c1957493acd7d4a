// Stand-in for Unity's UnityEngine.Material: a material asset (no shader data).
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
