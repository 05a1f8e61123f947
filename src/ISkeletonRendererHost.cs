/// <summary>
/// Exposes a Spine SkeletonRenderer through a read-only property.
/// </summary>
public interface ISkeletonRendererHost {
    Spine.Unity.SkeletonRenderer SkeletonRenderer {
        get;
    }

}
