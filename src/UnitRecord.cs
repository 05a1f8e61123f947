/*
 * Reads one table record into unit fields, taking the columns in field order. Three enum fields
 * arrive as text and pass through UiHelper.ParseEnumOrDefault, and the record ends with one buff
 * slot of three columns.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class UnitRecord : IBattleEventListener
{
	public int Id;
	public string Name;
	public int Stage;	
	public SequenceMode Stats;
	public int Hp;
    public int Category;
    public int Rank;	
	public QuestEventType Skills;	
	public SystemCheck Effects;
	public int EffectValue;
    public int Attack;
    public int Defense;
    public int Count;
    public List<ItemMatcher> Buffs;

    public UnitRecord()
    {
    }

	public void OnEvent(TableReader.IRecordReader reader)
    {
        // Buffs is recreated on each call, so a reused instance does not keep entries from an
        // earlier record.
        Buffs = new List<ItemMatcher>();        string text = string.Empty;
        int    column = 0;
        reader.Read(column++, out Id);
        reader.Read(column++, out Name);
        reader.Read(column++, out Stage);
        reader.Read(column++, out             text);
		Stats                = UiHelper.ParseEnumOrDefault<SequenceMode>(text);
        reader.Read(column++, out Hp);
        reader.Read(column++, out Category);
        reader.Read(column++, out Rank);
        reader.Read(column++, out             text);
		Skills                = UiHelper.ParseEnumOrDefault<QuestEventType>(text);
        reader.Read(column++, out             text);
		Effects                = UiHelper.ParseEnumOrDefault<SystemCheck>(text);
        reader.Read(column++, out   EffectValue);
        reader.Read(column++, out Attack);
        reader.Read(column++, out Defense);
        reader.Read(column++, out             Count);
        // The loop runs once and reads columns 13 to 15 even when the slot is unused, which keeps
        // the column position aligned.
        for (int     i = 0; i < 1; i++)
        {
            ItemMatcher matcher = new ItemMatcher();
            reader.Read(column++, out     text);
			matcher.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
            reader.Read(column++, out    matcher.Id);
            reader.Read(column++, out   
                matcher.SecondaryId);
            // The slot is kept only when Count is at least 1; with Count 0 its columns are still
            // read, but Buffs stays empty.
            if (                          i < Count)
            {
                Buffs.Add(matcher);
            }
        }
    }
}
