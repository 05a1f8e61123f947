/// <summary>
/// Offers three SkeletonAnimatedHandler events (local, world and complete updates) plus a read-only
/// skeleton handle.
/// </summary>
public interface ISkeletonUpdates {
    event SkeletonAnimatedHandler UpdateLocal;
    event SkeletonAnimatedHandler UpdateWorld;
    event SkeletonAnimatedHandler UpdateComplete;
    SkeletonHandle Skeleton {
        get;
    }

}
