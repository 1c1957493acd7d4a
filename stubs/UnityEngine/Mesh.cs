// Stand-in for Unity's UnityEngine.Mesh (with MeshTopology): vertices, uvs, indices and computed normals.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum MeshTopology
    {
        Triangles = 0,
        Quads = 2,
        Lines = 3,
        LineStrip = 4,
        Points = 5
    }

    public sealed class Mesh : Object
    {
        private Vector3[] vertices = new Vector3[0];
        private Vector3[] normalArray = new Vector3[0];
        private readonly Dictionary<int, Vector2[]> uvChannels = new Dictionary<int, Vector2[]>();
        private readonly Dictionary<int, int[]> submeshIndices = new Dictionary<int, int[]>();
        private readonly Dictionary<int, MeshTopology> submeshTopology = new Dictionary<int, MeshTopology>();

        public Vector3[] normals
        {
            get => (Vector3[])normalArray.Clone();
            set => normalArray = value == null ? new Vector3[0] : (Vector3[])value.Clone();
        }

        public void SetVertices(List<Vector3> inVertices)
        {
            vertices = inVertices.ToArray();
        }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            uvChannels[channel] = uvs.ToArray();
        }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            // Unity checks indices against the vertex count when they are set; here they are
            // stored unchecked, so a bad index may only throw later in RecalculateNormals.
            submeshIndices[submesh] = (int[])indices.Clone();
            submeshTopology[submesh] = topology;
        }

        // Each vertex normal is the area-weighted sum of the faces around it.
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[vertices.Length];
            foreach (KeyValuePair<int, int[]> pair in submeshIndices)
            {
                if (submeshTopology[pair.Key] != MeshTopology.Triangles)
                {
                    continue;
                }
                int[] indices = pair.Value;
                for (int i = 0; i + 2 < indices.Length; i += 3)
                {
                    int a = indices[i];
                    int b = indices[i + 1];
                    int c = indices[i + 2];
                    Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                    sums[a] += face;
                    sums[b] += face;
                    sums[c] += face;
                }
            }
            for (int i = 0; i < sums.Length; i++)
            {
                sums[i].Normalize();
            }
            normalArray = sums;
        }
    }
}
