/// <summary>
/// Binds a texture to a target by path and attaches arbitrary user data.
/// </summary>
public interface IAtlasPageBinder {
    void SetTexture(BoneTarget target, string path);
    void SetUserData(object userData);
}
