/*
 * Builds meshes for one slice of a disc cut into countSlice equal sectors. GenerateSlice returns a
 * ring-sector mesh whose gaps to neighbouring slices have a fixed arc length, with inset edge
 * rings and side walls of a given thickness; AngleParameters turns each ring's radius and arc
 * lengths into angles and vertex positions. GenerateSliceOld builds a flat sector and places
 * rotated copies under a "Slices" object. Triangulate, with Area, Snip and InsideTriangle, is an
 * ear-clipping triangulation of a 2D polygon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//http://graphics.cs.ucdavis.edu/GraphicsNotes/Regular-Extrusion-Tiling/Regular-Extrusion-Tiling-1.html
public static class SliceGenerator
{

    public class AngleParameters
    {
        public float Radius;
        public float Angle;

        public float AngleSpace;

        public float AngleEdge;

        public float InnerAngleMin;

        public bool IsEdge;

        public AngleParameters(int countSlice, float radius, float lengthSpace, float lengthEdge, int countVertex, bool isEdge)
        {
            this.Radius = radius;
            this.IsEdge = isEdge;

            float AngleBySlice = 2 * Mathf.PI / countSlice;
            // Dividing an arc length by the radius gives its angle, so the gap has the same width
            // on every ring.
            AngleSpace = lengthSpace / Radius;
            AngleEdge = lengthEdge / Radius;

            // A gap is removed on each side, plus an edge margin on each side for inset rings.
            // With countSlice 4, radius 2, lengthSpace 0.1 and no edge, this gives 1.571 − 0.1 =
            // 1.471 rad.
            Angle = AngleBySlice - AngleSpace * 2 - (isEdge ? AngleEdge * 2 : 0);
            InnerAngleMin = Angle / countVertex;
        }

        public Vector3 ComputeVertex(float i, float z)
        {
            // Index 0 and index countVertex are the two ends of the arc, after the leading gap and
            // margin.
            float angle = i * InnerAngleMin + AngleSpace + (IsEdge ? AngleEdge : 0);

            return new Vector3(Radius * Mathf.Cos(angle), Radius * Mathf.Sin(angle), z);
        }
    }



    public static Mesh GenerateSlice(int countSlice, float radiusCenter, float radiusExtern, float lengthSpace, float lengthEdge, float angleMin, float thickness, Material material)
    {
        // The outer ring is built with a single step only to measure its angle; its real step
        // count comes from angleMin.
        AngleParameters extern_ap_center = new AngleParameters(countSlice, radiusExtern, lengthSpace, lengthEdge, 1, false);

        // The step count is truncated: an angle of 1.471 rad with angleMin 0.1 gives 14 steps of
        // about 0.105 rad.
        int countVertexOnAngleExtern = (int)(extern_ap_center.Angle / angleMin);
        extern_ap_center.InnerAngleMin = extern_ap_center.Angle / countVertexOnAngleExtern;

        // All rings share the step count, so vertex i lines up across rings. The edge rings sit
        // lengthEdge inside the inner and outer radii and start AngleEdge further in.
        AngleParameters center = new AngleParameters(countSlice, radiusCenter, lengthSpace, lengthEdge, countVertexOnAngleExtern, false);
        AngleParameters center_edge = new AngleParameters(countSlice, radiusCenter + lengthEdge, lengthSpace, lengthEdge, countVertexOnAngleExtern, true);

        AngleParameters extern_edge = new AngleParameters(countSlice, radiusExtern - lengthEdge, lengthSpace, lengthEdge, countVertexOnAngleExtern, true);

        List<Vector3> vertices = new List<Vector3>();
        List<int> indices = new List<int>();

        //Wall


        List<Vector2> uvs = new List<Vector2>();

        // Each step adds eight vertices: inner, outer, inner edge and outer edge at z 0 for the
        // face, then inner and outer at z 0 and at thickness for the walls. Repeated positions are
        // separate vertices, so RecalculateNormals does not blend normals between the face and the
        // walls.
        for (int i = 0; i <= countVertexOnAngleExtern; ++i)
        {
            float iFloat = (float)i;

            Vector3 vertCenter = center.ComputeVertex(iFloat, 0);
            Vector3 vertExtern_ap_center = extern_ap_center.ComputeVertex(iFloat, 0);


            Vector3 vertCenter_edge = center_edge.ComputeVertex(iFloat, 0);
            Vector3 vertExtern_edge = extern_edge.ComputeVertex(iFloat, 0);

            Vector3 vertInversedCenter = center.ComputeVertex(iFloat, thickness);
            Vector3 vertInversedExtern_ap_center = extern_ap_center.ComputeVertex(iFloat, thickness);

            // UVs are (0,0) on the inner and outer points at z 0 and (1,1) on the edge points and
            // at thickness, giving each band a 0 to 1 ramp.
            Vector2 uvCenter = new Vector2(0, 0);
            Vector2 uvExtern = new Vector2(0, 0);

            Vector2 uvCenter1 = new Vector2(1, 1);
            Vector2 uvExtern1 = new Vector2(1, 1);

            Vector2 uvCenterB = new Vector2(1, 1);
            Vector2 uvExternB = new Vector2(1, 1);

            // These four leading vertices feed the start wall and shift every later index by 4, so
            // vertex k of step i has index 4 + 8i + k.
            if (i == 0)
            {
                vertices.Add(vertCenter);
                vertices.Add(vertExtern_ap_center);

                vertices.Add(vertInversedCenter);
                vertices.Add(vertInversedExtern_ap_center);

                uvs.Add(uvCenter);
                uvs.Add(uvExtern);
                uvs.Add(uvCenterB);
                uvs.Add(uvExternB);

            }

            vertices.Add(vertCenter);
            vertices.Add(vertExtern_ap_center);

            vertices.Add(vertCenter_edge);
            vertices.Add(vertExtern_edge);


            uvs.Add(uvCenter);
            uvs.Add(uvExtern);
            uvs.Add(uvCenter1);
            uvs.Add(uvExtern1);


            vertices.Add(vertCenter);
            vertices.Add(vertInversedCenter);

            uvs.Add(uvCenter);
            uvs.Add(uvCenterB);

            vertices.Add(vertExtern_ap_center);
            vertices.Add(vertInversedExtern_ap_center);

            uvs.Add(uvExtern);
            uvs.Add(uvExternB);

            if (i == countVertexOnAngleExtern)
            {
                vertices.Add(vertCenter);
                vertices.Add(vertExtern_ap_center);

                vertices.Add(vertInversedCenter);
                vertices.Add(vertInversedExtern_ap_center);

                uvs.Add(uvCenter);
                uvs.Add(uvExtern);
                uvs.Add(uvCenterB);
                uvs.Add(uvExternB);
            }


            if (i == 0)
            {
                int baseIndex = 0;
                // Closes step 0 with the quad between the ring ends and the edge ends (indices 4
                // to 7), then the start wall from vertices 0 to 3.
                indices.AddRange(new int[] { baseIndex + 6, baseIndex + 5, baseIndex + 4, baseIndex + 7, baseIndex + 5, baseIndex + 6 });
                indices.AddRange(new int[] { baseIndex + 0, baseIndex + 1, baseIndex + 2, baseIndex + 2, baseIndex + 1, baseIndex + 3 });
            }

            // For i equal to 2, baseIndice is 16, so offset −2 is index 14, the inner edge point
            // of step 1.
            int baseIndice = i * 8;
            if (i > 0)
            {
                // These five quads join step i−1 to step i: the inner band, the face between the
                // edge rings, the outer band, the inner wall and the outer wall.
                indices.AddRange(GetIndices(baseIndice, new int[] { 4, -2, -4, 4, 6, -2 }));
                indices.AddRange(GetIndices(baseIndice, new int[] { 6, -1, -2, 6, 7, -1 }));
                indices.AddRange(GetIndices(baseIndice, new int[] { 7, 5, -3, -3, -1, 7 }));
                indices.AddRange(GetIndices(baseIndice, new int[] { 1, 9, 8, 8, 0, 1 }));
                indices.AddRange(GetIndices(baseIndice, new int[] { 11, 3, 2, 2, 10, 11 }));
            }

            if (i == countVertexOnAngleExtern)
            {
                // Closes the last step with the quad between the ring ends and the edge ends, then
                // the end wall from the trailing vertices at base + 12 to 15.
                indices.AddRange(GetIndices(baseIndice, new int[] { 4, 7, 6, 4, 5, 7 }));
                indices.AddRange(GetIndices(baseIndice, new int[] { 14, 13, 12, 14, 15, 13 }));
            }

        }

        Mesh mesh = new Mesh();
        mesh.SetVertices(vertices);
        mesh.SetUVs(0, uvs);
        mesh.SetIndices(indices.ToArray(), MeshTopology.Triangles, 0);
        mesh.RecalculateNormals();

        return mesh;
    }

    /// <summary>
    /// Adds startIndice to each offset; negative offsets reach back to the previous step.
    /// </summary>
    private static List<int> GetIndices(int startIndice, params int[] indices)
    {
        List<int> result = new List<int>();
        for (int i = 0; i < indices.Length; ++i)
        {
            result.Add(startIndice + indices[i]);
        }
        return result;
    }

    public static void DestroyChildren(Transform transform)
    {
        // Walking backwards keeps the indices still to visit valid as children are removed.
        for (int i = transform.childCount - 1; i >= 0; --i)
        {
            UnityEngine.Object.DestroyImmediate(transform.GetChild(i).gameObject);
        }
        transform.DetachChildren();
    }

    /// <summary>
    /// Uses radiusSpace as the inner gap angle at radius sizeCenter and radiusMin as the largest
    /// angular step.
    /// </summary>
    public static void GenerateSliceOld(int countSlice, float radiusSpace, float radiusMin, float size, float sizeCenter, float thickness)
    {
        float angleBySlice = 2 * Mathf.PI / countSlice;
        float ratioSpace = radiusSpace / angleBySlice;
        float ratioCenter = sizeCenter / size;
        float angleCenter = (2 * Mathf.PI - countSlice * radiusSpace) / countSlice;
        // The outer gap angle is radiusSpace · sizeCenter / size, so its arc equals the inner
        // gap's arc of sizeCenter · radiusSpace.
        float angleExtern = (1f - ratioCenter * ratioSpace) * angleBySlice;

        int countVertexOnAngle = (int)(angleExtern / radiusMin);
        float innerAngleCenter = angleCenter / countVertexOnAngle;
        float innerAngleExtern = angleExtern / countVertexOnAngle;

        List<Vector3> vertices = new List<Vector3>();
        List<int> indices = new List<int>();

        for (int i = 0; i <= countVertexOnAngle; ++i)
        {
            float angleCenterI = i * innerAngleCenter + radiusSpace / 2f;
            float angleExternI = i * innerAngleExtern + (angleBySlice - angleExtern) / 2f;

            Vector3 vertex = new Vector3(sizeCenter * Mathf.Cos(angleCenterI), sizeCenter * Mathf.Sin(angleCenterI), 0);
            vertices.Add(vertex);
            vertex = new Vector3(size * Mathf.Cos(angleExternI), size * Mathf.Sin(angleExternI), 0);
            vertices.Add(vertex);

            // Vertices alternate inner and outer, so each step adds the quad 2i to 2i+3 as two
            // triangles.
            if (i < countVertexOnAngle)
            {
                indices.Add(i * 2);
                indices.Add(i * 2 + 1);
                indices.Add(i * 2 + 2);
                indices.Add(i * 2 + 1);
                indices.Add(i * 2 + 3);
                indices.Add(i * 2 + 2);
            }
        }

        Mesh mesh = new Mesh();
        mesh.SetVertices(vertices);
        mesh.SetIndices(indices.ToArray(), MeshTopology.Triangles, 0);
        mesh.RecalculateNormals();

        string nameSlices = "Slices";
        GameObject objSlices = GameObject.Find(nameSlices);
        if (objSlices != null)
        {
            UnityEngine.Object.Destroy(objSlices);
        }

        objSlices = new GameObject(nameSlices);

        for (int i = 0; i < countSlice; ++i)
        {
            // Slices are reused by name or created with a renderer and a filter. All of them share
            // the one mesh and turn by i · angleBySlice about Z, which gives 90° steps for four
            // slices.
            GameObject objSlice = GameObject.Find("Slice " + i);
            if (objSlice == null)
            {
                objSlice = new GameObject("Slice " + i);
                objSlice.AddComponent<MeshRenderer>();
                objSlice.AddComponent<MeshFilter>();
            }
            objSlice.GetComponent<MeshFilter>().mesh = mesh;
            objSlice.transform.SetParent(objSlices.transform);

            float deltaAngle = i * angleBySlice;
            objSlice.transform.localRotation = Quaternion.Euler(0, 0, deltaAngle * Mathf.Rad2Deg);
        }
    }

    /// <summary>
    /// V holds the remaining vertices in counter-clockwise order. Each pass tests the corner u, v,
    /// w and, if it is an ear, emits it and drops v.
    /// </summary>
    static int[] Triangulate(List<Vector3> m_points)
    {
        List<int> indices = new List<int>();

        int n = m_points.Count;

        if (n < 3)
            return indices.ToArray();

        int[] V = new int[n];

        // A positive signed area means the points already run counter-clockwise; otherwise V lists
        // them in reverse.
        if (Area(m_points) > 0)
        {
            for (int v = 0; v < n; v++)
                V[v] = v;
        }
        else
        {
            for (int v = 0; v < n; v++)
                V[v] = (n - 1) - v;
        }

        int nv = n;

        int count = 2 * nv;

        int m = 0;
        for (int v = nv - 1; nv > 2;)
        {
            // After 2·nv tries without clipping an ear, for example on a self-crossing polygon,
            // the triangles found so far are returned.
            if (count-- <= 0)
                return indices.ToArray();

            int u = v;
            if (nv <= u)
                u = 0;
            v = u + 1;
            if (nv <= v)
                v = 0;
            int w = v + 1;
            if (nv <= w)
                w = 0;

            if (Snip(m_points, u, v, w, nv, V))
            {
                int a, b, c, s, t;
                a = V[u];
                b = V[v];
                c = V[w];
                indices.Add(a);
                indices.Add(b);
                indices.Add(c);
                m++;
                for (s = v, t = v + 1; t < nv; s++, t++)
                    V[s] = V[t];
                nv--;
                count = 2 * nv;
            }
        }
        // Reversing the list flips the winding of every emitted triangle.
        indices.Reverse();

        return indices.ToArray();
    }

    private static float Area(List<Vector3> m_points)
    {
        int n = m_points.Count;
        float a = 0.0f;
        // This is the shoelace sum over x and y only. The square (0,0),(1,0),(1,1),(0,1) sums to
        // 2, giving an area of 1; clockwise order gives −1.
        for (int p = n - 1, q = 0; q < n; p = q++)
        {
            Vector2 pval = m_points[p];
            Vector2 qval = m_points[q];

            a += pval.x * qval.y - qval.x * pval.y;
        }
        return (a * 0.5f);
    }

    private static bool Snip(List<Vector3> m_points, int u, int v, int w, int n, int[] V)
    {
        int p;
        Vector2 A = m_points[V[u]];
        Vector2 B = m_points[V[v]];
        Vector2 C = m_points[V[w]];

        // A cross product below Epsilon rejects reflex and collinear corners; a corner is also
        // rejected if any other remaining vertex lies inside it.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;
        for (p = 0; p < n; p++)
        {
            if ((p == u) || (p == v) || (p == w))
                continue;
            Vector2 P = m_points[V[p]];
            if (InsideTriangle(A, B, C, P))
                return false;
        }
        return true;
    }

    private static bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
    {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;

        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;

        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        // P counts as inside when it is on the left of, or on, all three edges, which assumes A,
        // B, C run counter-clockwise.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
