/*
 * Overwrites a mesh with another mesh's geometry and vertex data.
 */
using UnityEngine;

public static class MeshExtension
{
    public static void copy(this Mesh p_mesh, Mesh p_otherMesh)
    {
        // Clearing first lets the new vertices be set before the triangles that index them.
        p_mesh.Clear ();

        p_mesh.vertices = p_otherMesh.vertices;
        p_mesh.triangles = p_otherMesh.triangles;
        p_mesh.uv = p_otherMesh.uv;
        p_mesh.normals = p_otherMesh.normals;
        p_mesh.colors = p_otherMesh.colors;
        p_mesh.tangents = p_otherMesh.tangents;
    }
}
