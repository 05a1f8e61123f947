/*
 * Maps a currency row's integer Id to a CurrencyKind parsed from its second column, both read in
 * order by OnEvent; Index and Role are aliases of Id and Reference.
 */
using UnityEngine;

public class MoneyData : IBattleEventListener
{
    public int Id;
    public CurrencyKind Reference;
    public int Index => Id;
    public CurrencyKind Role => Reference;

    public void OnEvent(TableReader.IRecordReader reader)
    {
        string text = string.Empty;

        int index = 0;
        reader.Read(index++, out Id);
        reader.Read(index++, out text);
        Reference = UiHelper.ParseEnumOrDefault<CurrencyKind>(text);
    }
}
