/// <summary>
/// Exposes a Spine SkeletonDataAsset through a read-only property.
/// </summary>
public interface ISkeletonDataProvider {
    Spine.Unity.SkeletonDataAsset SkeletonDataAsset {
        get;
    }

}
