// Stand-in for Unity's UnityEngine.LayerMask: a layer bit mask, and layer names mapped to stable indices.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers; other names get the next free user layer (8 to 31) on first use.
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 }
        };

        private static int nextUserLayer = 8;

        [SerializeField]
        private int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (layers)
            {
                // Unity returns -1 for a name that is not set up as a layer, but here such a name
                // is given a layer, so only an empty name or a full table gives -1.
                if (!layers.TryGetValue(layerName, out int layer))
                {
                    if (nextUserLayer > 31)
                    {
                        return -1;
                    }
                    layer = nextUserLayer++;
                    layers.Add(layerName, layer);
                }
                return layer;
            }
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
