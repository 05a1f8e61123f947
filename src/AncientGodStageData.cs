/*
 * Fills one stage row from a table record by reading columns in a fixed order through a running
 * index, so each field is tied to one column position. The reward and skill blocks always consume
 * a fixed number of columns. The counts read just before each block only decide how many of the
 * parsed entries are kept. OnEvent rebuilds both lists every time it runs.
 */
using System.Collections.Generic;

public class AncientGodStageData : IBattleEventListener
{
	public int Id;
	public MonsterKind Kind;
	public int Power;
	public int Tier;
	public int Duration;
	public int Range;
	public int Cooldown;
	public int Speed;
	public int Weight;
	public int EntryCount;
    public List<ItemMatcher> Rewards;
	public int MaxLevel;
	public int Experience;
	public int Attack;
	public int Defense;
	public int Stars;
    public List<CountPair> Skills;
	public int Agility;
	public int Luck;
	public int Armor;
	public int Group;
	public int Sort;
	public int Icon;
	public int Bonus;
	public ContentCategory Effect;
	public int Sound;
	public int Delay;	
	public int Tag;

	public void OnEvent(TableReader.IRecordReader varElement)
	{
		// The lists are created fresh on every call, so reading another record does not append to
		// earlier entries.
		Rewards = new List<ItemMatcher>();
        Skills = new List<CountPair>();
        int type;
		var typeS = string.Empty;
		var idx = 0;
		varElement.Read(idx++, out Id);
		varElement.Read(idx++, out type);
		Kind = (MonsterKind)type;
		varElement.Read(idx++, out Power);
		varElement.Read(idx++, out Tier);
		varElement.Read(idx++, out Duration);
		varElement.Read(idx++, out Range);
		varElement.Read(idx++, out Cooldown);
		varElement.Read(idx++, out Speed);
		varElement.Read(idx++, out Weight);
		varElement.Read(idx++, out EntryCount);
        // This loop runs exactly once. It always reads three columns, and the reward is kept only
        // when EntryCount is above zero.
        for(int i =0; i < 1; i++)
        {
            var dummy = new ItemMatcher();
			varElement.Read(idx++, out typeS);
            dummy.ItemKind = (UiHelper.ParseEnumOrDefault<RewardType>(typeS));
			varElement.Read(idx++, out dummy.Id);
			varElement.Read(idx++, out dummy.SecondaryId);
			if(i < EntryCount)
				Rewards.Add(dummy);
		}
		varElement.Read(idx++, out MaxLevel);
		varElement.Read(idx++, out Experience);
		varElement.Read(idx++, out Attack);
		varElement.Read(idx++, out Defense);
		varElement.Read(idx++, out Stars);
        // Three pairs (six columns) are always read. With Stars 2, the first two pairs are kept
        // and the third is read and dropped, so the columns after it stay aligned.
        for(var i = 0; i < 3; i++)
        {
            var dummy = new CountPair();
			varElement.Read(idx++, out dummy.Current);
			varElement.Read(idx++, out dummy.Total);
			if(i < Stars)
				Skills.Add(dummy);
		}
		varElement.Read(idx++, out Agility);
		varElement.Read(idx++, out Luck);
		varElement.Read(idx++, out Armor);
		varElement.Read(idx++, out Group);
		varElement.Read(idx++, out Sort);
		varElement.Read(idx++, out Icon);
		varElement.Read(idx++, out Bonus);
		varElement.Read(idx++, out typeS);
		Effect = UiHelper.ParseEnumOrDefault<ContentCategory>(typeS);
		varElement.Read(idx++, out Sound);
		varElement.Read(idx++, out Delay);
		varElement.Read(idx++, out Tag);
	}

}
