/// <summary>
/// Callback that takes MeshBuffers by value; the struct is copied, but its arrays remain shared
/// references.
/// </summary>
public delegate void MeshBuffersHandler(MeshBuffers buffers);
