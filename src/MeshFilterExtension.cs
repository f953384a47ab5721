/*
 * Reads and writes a filter's mesh through mesh in play mode, which works on the filter's own
 * instance, and through sharedMesh in the editor so no instances are created there; a null filter
 * is ignored when setting.
 */
using UnityEngine;

public static class MeshFilterExtension
{
    public static Mesh getMesh(this MeshFilter p_meshFilter)
    {
        return Application.isPlaying ? p_meshFilter.mesh : p_meshFilter.sharedMesh;
    }

    public static void setMesh(this MeshFilter p_meshFilter, Mesh p_otherMesh)
    {
        if (null == p_meshFilter) return;

        if (Application.isPlaying)
        {
            p_meshFilter.mesh = p_otherMesh;
        }
        else
        {
            p_meshFilter.sharedMesh = p_otherMesh;
        }
    }
}
