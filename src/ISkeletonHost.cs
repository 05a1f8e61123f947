/// <summary>
/// Exposes an ISkeletonHolder component through a read-only property.
/// </summary>
public interface ISkeletonHost {
    ISkeletonHolder SkeletonComponent {
        get;
    }

}
