/*
 * Holds one story stage row, filled by OnEvent in fixed column order. Several read-only properties
 * are aliases for the same three fields, and two lists are cut from fixed column blocks by count
 * fields.
 */
using System;
using System.Collections.Generic;

public class StoryStageData : IBattleEventListener
{
    public int Id;
    /// <summary>
    /// StageIdx returns Id, and Chapter and EpisodeNo both return GroupId.
    /// </summary>
    public int StageIdx => Id;
    public int GroupId;
    public int Chapter => GroupId;
    public int EpisodeNo => GroupId;
    public int Level;
    /// <summary>
    /// Stage and No both return Level.
    /// </summary>
    public int Stage => Level;
    public int No => Level;
    public int Cost;
    public int Rank;
    public int Tier;
    public string Name;
    public string Description;
    public int ChildCount;
    public List<ItemMatcher> Children;
    public int Width;
    public int Height;
    public int Speed;
    public int Delay;
    public int Slots;
    public List<CountPair> Rewards;
    public int Flags;
    public int Mode;
    public int Cooldown;
    public int MinX;
    public int MinY;
    public int MaxX;
    public int MaxY;
    public ContentCategory Origin;
    public int Bonus;
    public ContentCategory Target;
    public int Weight;
    public int Volume;
    public int Extra;

    public StoryStageData() { }
    public void OnEvent(TableReader.IRecordReader record)
    {
        // Both lists are created anew on each OnEvent call.
        this.Children = new List<ItemMatcher>();
        this.Rewards = new List<CountPair>();
        
        string text = string.Empty;
        int column = 0;
        record.Read(column++, out Id);
        record.Read(column++, out GroupId);
        record.Read(column++, out Level);
        record.Read(column++, out Cost);
        record.Read(column++, out Rank);
        record.Read(column++, out Tier);
        record.Read(column++, out Name);
        record.Read(column++, out Description);
        record.Read(column++, out ChildCount);
        // Exactly one child slot of three columns (kind, id, secondary id) is always read. It is
        // kept only when ChildCount is at least 1.
        for (int i = 0; i < 1; ++i)
        {
            ItemMatcher child = new ItemMatcher();
            record.Read(column++, out text);
            child.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
            record.Read(column++, out child.Id);
            record.Read(column++, out child.SecondaryId);
            if (i < ChildCount)
            {
                Children.Add(child);
            }
        }
        record.Read(column++, out Width);
        record.Read(column++, out Height);
        record.Read(column++, out Speed);
        record.Read(column++, out Delay);
        record.Read(column++, out Slots);
        // Three reward slots of two columns each are always read, six columns in all. Slots
        // decides how many are kept: Slots 2 keeps the first two pairs and drops the third.
        for (int i = 0; i < 3; ++i)
        {
            CountPair reward = new CountPair();
            record.Read(column++, out reward.Current);
            record.Read(column++, out reward.Total);
            if (i < Slots)
            {
                Rewards.Add(reward);
            }
        }
        record.Read(column++, out Flags);
        record.Read(column++, out Mode);
        record.Read(column++, out Cooldown);
        record.Read(column++, out MinX);
        record.Read(column++, out MinY);
        record.Read(column++, out MaxX);
        record.Read(column++, out MaxY);
        // Origin and Target are both read as text and parsed into ContentCategory. Bonus sits in
        // the column between them.
        record.Read(column++, out text);
        this.Origin = UiHelper.ParseEnumOrDefault<ContentCategory>(text);
        record.Read(column++, out this.Bonus);
        record.Read(column++, out text);
        this.Target = UiHelper.ParseEnumOrDefault<ContentCategory>(text);
        record.Read(column++, out this.Weight);
        record.Read(column++, out this.Volume);
        record.Read(column++, out this.Extra);
    }
}
