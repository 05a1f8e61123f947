/*
 * Holds tutorial progress from JSON, with clear.group stored as the counter amount.
 */
using Json;

public class Tutorial
{
    public CounterData Data;

    public Tutorial( JSONNode pJsonNode ) : base()
    {
        Init();
        Data.Amount = pJsonNode["clear"]["group"].AsInt;
    }

    void Init()
    {
        Data = new CounterData();
    }
}
