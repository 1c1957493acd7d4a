// Stand-in for Unity's UnityEngine.MaterialPropertyBlock: per-renderer material overrides (colours by name).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void Clear()
        {
            colors.Clear();
        }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            foreach (KeyValuePair<string, Color> pair in other.colors)
            {
                colors[pair.Key] = pair.Value;
            }
        }
    }
}
