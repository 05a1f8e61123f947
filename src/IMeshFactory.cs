/// <summary>
/// Six factory methods, each taking a SkeletonContext and a name and returning its own handle type;
/// CreateMesh and CreateRegion also take a path.
/// </summary>
public interface IMeshFactory {
    AAAAAAAAAAAAAAcgm CreateMesh(SkeletonContext context, string name, string path);
    RegionHandle CreateRegion(SkeletonContext context, string name, string path);
    BoneHandle CreateBone(SkeletonContext context, string name);
    ClipHandle CreateClip(SkeletonContext context, string name);
    PathAttachment CreateSlot(SkeletonContext context, string name);
    SkinHandle CreateSkin(SkeletonContext context, string name);
}
