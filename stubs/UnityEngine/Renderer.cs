// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer: drawing settings, kept as state.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private MaterialPropertyBlock propertyBlock;

        [field: SerializeField]
        public bool enabled { get; set; } = true;

        [field: SerializeField]
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        [field: SerializeField]
        public Material sharedMaterial { get; set; }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.Clear();
            if (propertyBlock != null)
            {
                properties.CopyFrom(propertyBlock);
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                propertyBlock = null;
                return;
            }
            propertyBlock = new MaterialPropertyBlock();
            propertyBlock.CopyFrom(properties);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
