/// <summary>
/// Group index plus time; BuildingCurrentStorage reads and writes the same GroupIndex field.
/// </summary>
public class EssenceData
{
    public int GroupIndex;
    public long time;
    public int BuildingCurrentStorage { get => GroupIndex; set => GroupIndex = value; }
}
