/// <summary>
/// Holds a vertex count with vertex, UV and color arrays and a generator reference.
/// </summary>
public struct MeshBuffers {
    public int vertexCount;
    public UnityEngine.Vector3[] Vertices;
    public UnityEngine.Vector2[] UVs;
    public UnityEngine.Color32[] Colors;
    public MeshBuilder.MeshGenerator Generator;
}
