/// <summary>
/// Creates its IndexCount entry first, then fills the index from the JSON "idx" field and the count
/// from "value".
/// </summary>
public class SpeedUp
{
    public IndexCount Entry;

    public SpeedUp(Json.JSONNode pJsonNode)
    {
        MappingHeader();

        Entry.index = pJsonNode["idx"].AsInt;
        Entry.count = pJsonNode["value"].AsInt;        
    }

    private void MappingHeader()
    {
        Entry = new IndexCount();        
    }
}
