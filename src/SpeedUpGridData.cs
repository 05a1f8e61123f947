public class SpeedUpGridData : ItemBase
{
    public SpeedUpEntry data;
    public SpeedUpGridData(SpeedUpEntry pPELRINEXSpeedUpData)
    {
        data = pPELRINEXSpeedUpData;
    }
}
