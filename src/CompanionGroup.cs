/*
 * Reads one table record into public fields, taking the columns strictly in field order. The
 * record holds seven ints and a title, then six body-part slots, each stored as an enum plus a
 * value; the first slot also has two extra params. After those come ten ints collected into
 * Values, then Weight, Duration and Grade. A table's Load calls OnEvent once per record.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class CompanionGroup : IBattleEventListener
{

    public int Id;
    public int Category;
    public int Rank;
    public int Cost;
    public int Power;
    public int Speed;
    public int Range;
    public string Title;	
	public BodyPart Part1;
	public int Part1Value;
    public int Part1Param2;
    public int Part1Param3;	
	public BodyPart Part2;
	public int Part2Value;	
	public BodyPart Part3;
	public int Part3Value;	
	public BodyPart Part4;
	public int Part4Value;
	public BodyPart Part5;
	public int Part5Value;
	public BodyPart Part6;
	public int Part6Value;
    public List<int> Values;
    public int Weight;
    public int Duration;
    public int Grade;

    public CompanionGroup()
    {
    }

	/// <summary>
	/// Every read advances column, so adding or removing a read shifts all later fields; the layout
	/// spans 35 columns, 0 to 34, with Values at 22 to 31.
	/// </summary>
	public void OnEvent(TableReader.IRecordReader reader)
	{
        // A fresh list on each call keeps a second OnEvent from appending to an earlier record's
        // values.
        Values               = new List<int>();
        string text    = string.Empty;
        int    value = 0;
        int    column            = 0;

        reader.Read(column++, out Id);
        reader.Read(column++, out Category);
        reader.Read(column++, out Rank);
        reader.Read(column++, out Cost);
        reader.Read(column++, out Power);
        reader.Read(column++, out Speed);
        reader.Read(column++, out Range);
        reader.Read(column++, out             Title);
        // Body-part columns arrive as text and are converted to BodyPart by
        // UiHelper.ParseEnumOrDefault; text is reused as the buffer for each one.
        reader.Read(column++, out text);
		Part1                = UiHelper.ParseEnumOrDefault<BodyPart>(text);
        reader.Read(column++, out Part1Value);
        reader.Read(column++, out Part1Param2);
        reader.Read(column++, out             Part1Param3);
        reader.Read(column++, out text);
		Part2                = UiHelper.ParseEnumOrDefault<BodyPart>(text);
        reader.Read(column++, out Part2Value);
        reader.Read(column++, out text);
		Part3                = UiHelper.ParseEnumOrDefault<BodyPart>(text);
        reader.Read(column++, out Part3Value);
        reader.Read(column++, out text);
		Part4                = UiHelper.ParseEnumOrDefault<BodyPart>(text);
        reader.Read(column++, out Part4Value);
        reader.Read(column++, out text);
		Part5                = UiHelper.ParseEnumOrDefault<BodyPart>(text);
        reader.Read(column++, out Part5Value);
        reader.Read(column++, out text);
		Part6                = UiHelper.ParseEnumOrDefault<BodyPart>(text);
        reader.Read(column++, out             Part6Value);
        // Exactly ten columns are read here, so Values always holds ten entries.
        for (int i = 0; i < 10; i++)
        {
            reader.Read(column++, out         value);
            Values.Add(value);
        }

        reader.Read(column++, out Weight);
        reader.Read(column++, out   Duration);
        reader.Read(column++, out Grade);
	}
}
