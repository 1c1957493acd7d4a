/*
 * Keeps a serialized, editable copy of a mesh's normals, seeded from the MeshFilter mesh when it
 * is empty, and writes unit-length versions back to the mesh on ApplyNewNormals.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NormalEditor : MonoBehaviour
{
    private Mesh m_mesh;
    [SerializeField] private Vector3[] m_normals;

    public Mesh Mesh => m_mesh;
    private void OnEnable()
    {
        if (m_mesh == null)
        {
            m_mesh = GetComponent<MeshFilter>().mesh;
        }
        if (m_normals == null || m_normals.Length == 0)
        {
            m_normals = m_mesh.normals;
        }
    }

    public void ApplyNewNormals()
    {
        Vector3[] newNormals = new Vector3[m_normals.Length];
        for (int i = 0; i < m_normals.Length; ++i)
        {
            newNormals[i] = m_normals[i];
            // Only the copy is normalized, so stored values stay as typed; the array length must
            // match the mesh's vertex count.
            newNormals[i].Normalize();
        }
        m_mesh.normals = newNormals;
    }
}
