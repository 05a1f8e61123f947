/*
 * Fills one record from a table row by reading columns in sequence with an incrementing index, and
 * parses two text columns into RewardType values.
 */
using System;



public class RecordReference : IBattleEventListener

{

    public int Id;

    public string Label;

    public RewardType Primary;

    public int Left;

    public int Bias;

    public int Scale;

    public int Span;

    public RewardType Secondary;

    public int Shift;

    public int Lead;

    public int Trail;



    public void OnEvent(TableReader.IRecordReader reader)

    {

        var EnumFString = string.Empty;

        var num = 0;

        reader.Read(num++, out Id);

        reader.Read(num++, out Label);

        reader.Read(num++, out EnumFString);

        Primary = UiHelper.ParseEnum<RewardType>(EnumFString);

        reader.Read(num++, out Left);

        // Column order differs from field declaration order: Span is column 4, ahead of Bias and
        // Scale, so moving these reads shifts every later field.
        reader.Read(num++, out Span);

        reader.Read(num++, out Bias);

        reader.Read(num++, out Scale);

        reader.Read(num++, out Shift);

        reader.Read(num++, out EnumFString);

        Secondary = UiHelper.ParseEnum<RewardType>(EnumFString);

        reader.Read(num++, out Lead);

        reader.Read(num++, out Trail);

    }

}
