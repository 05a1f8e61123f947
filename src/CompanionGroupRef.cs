/// <summary>
/// Holds only a companion group index.
/// </summary>
public class CompanionGroupRef
{
    public int companionGroupIndex;
}
