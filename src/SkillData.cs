/// <summary>
/// Holds one skill row parsed from a table record. OnEvent reads columns strictly left to right
/// with a running counter, so each field's position follows from how many reads come before it.
/// Enum columns arrive as text and go through UiHelper.ParseEnumOrDefault, and list columns go
/// through ParseIntList or ParseEnumList. Repeating blocks are read a fixed number of times and
/// trimmed by a count column, which keeps the layout fixed. The many read-only properties return
/// the stored fields under other names.
/// </summary>
public class SkillData : IBattleEventListener
{
	public int Index;

	public string Name;

	public int GroupId;

	public int Grade;

	public string Description;

	public int Price;

	public SkillFilter Offset;

	public BattleEventType Shape;

	public TriggerCondition Weight;

	public TargetSelector Status;

	public int Kind;

	public SkillTargetFilter Mode;

	public int Param1;

	public int Speed;

	public int Range;

	public int Param2;

	public int EffectCount;

	public int Priority;

	/// <summary>
	/// Holds at most three effects, the first EffectCount blocks of the row, and AffectEffList
	/// returns this same list.
	/// </summary>
	public System.Collections.Generic.List<EffectData> Entries;
	public System.Collections.Generic.List<EffectData> AffectEffList => Entries;

	public int TotalEntries;

	public System.Collections.Generic.List<SlotPair> Items;

	public System.Collections.Generic.List<int> ItemIds;

	public System.Collections.Generic.List<string> ItemNames;

	public SkillFxTarget Bonus;

	public TargetingMode Reward;

	public System.Collections.Generic.List<int> Values;

	public int Width;

	public int Height;

	public int Depth;

	public PlaybackMode Cost;

	public int ScaleX;

	public int ScaleY;

	public int ScaleZ;

	public System.Collections.Generic.List<int> Tags;

	public System.Collections.Generic.List<int> Keys;

	public System.Collections.Generic.List<ProgressData> Slots;

	/// <summary>
	/// Each alias reads its field on every access, so several names share one value:
	/// CompanionSkillID, NameId, NameKey and DescKey all return Index, and SkillType, skillType and
	/// SkillKind all return Offset.
	/// </summary>
	public SkillFilter SkillType => Offset;
	public string IconName => Name;
	public string SkillIcon => Name;
	public int CompanionSkillID => Index;
	public int NameId => Index;
	public int NameKey => Index;
	public int DescKey => Index;
	public int CoolDown => Kind;
	public TargetingMode skillTargeting => Reward;
	public SkillFilter skillType => Offset;
	public TargetingMode targetingMode => Reward;
	public SkillFxTarget fxTarget => Bonus;
	public SkillFilter SkillKind => Offset;
	public int castDelayFrames => Height;
	public int castDurationFrames => Depth;
	public System.Collections.Generic.List<int> fireFrameList => Tags;
	public System.Collections.Generic.List<ProgressData> shotEffectList => Slots;

	public void OnEvent(TableReader.IRecordReader reader)
	{
		// New lists are made on each call, so parsing the same object twice does not append to
		// older data. Values, Tags and Keys are assigned from ParseIntList further down instead.
		Entries = new System.Collections.Generic.List<EffectData>();
		Items = new System.Collections.Generic.List<SlotPair>();
		ItemIds = new System.Collections.Generic.List<int>();
		ItemNames = new System.Collections.Generic.List<string>();
		Slots = new System.Collections.Generic.List<ProgressData>();
		string text = string.Empty;
		int number = 0;
		bool flag = false;
		// The counter advances after every read, whether or not the value is kept, so a column
		// added to or removed from the table shifts every later field.
		int column = 0;
		reader.Read(column++, out Index);
		reader.Read(column++, out Name);
		reader.Read(column++, out GroupId);
		reader.Read(column++, out Grade);
		reader.Read(column++, out Description);
		reader.Read(column++, out Price);
		reader.Read(column++, out text);
		Offset = UiHelper.ParseEnumOrDefault<SkillFilter>(text);
		reader.Read(column++, out text);
		Shape = UiHelper.ParseEnumOrDefault<BattleEventType>(text);
		reader.Read(column++, out text);
		Weight = UiHelper.ParseEnumOrDefault<TriggerCondition>(text);
		reader.Read(column++, out text);
		Status = UiHelper.ParseEnumOrDefault<TargetSelector>(text);
		reader.Read(column++, out Kind);
		reader.Read(column++, out text);
		Mode = UiHelper.ParseEnumOrDefault<SkillTargetFilter>(text);
		reader.Read(column++, out Param1);
		reader.Read(column++, out Speed);
		reader.Read(column++, out Range);
		reader.Read(column++, out Param2);
		reader.Read(column++, out EffectCount);
		reader.Read(column++, out Priority);
		// Three effect blocks of 17 columns each are always read, from column 18 to column 68.
		// With EffectCount 2 the first two are kept and the third is read and dropped. A value
		// above 3 still keeps only three, and 0 or less keeps none.
		for (int effectIndex = 0; effectIndex < 3; effectIndex++)
		{
			EffectData effect = new EffectData();
			reader.Read(column++, out text);
			effect.TargetType = UiHelper.ParseEnumOrDefault<TriggerCondition>(text);
			reader.Read(column++, out text);
			effect.SourceType = UiHelper.ParseEnumOrDefault<TargetSelector>(text);
			reader.Read(column++, out effect.Duration);
			reader.Read(column++, out text);
			effect.Value = UiHelper.ParseEnumOrDefault<SkillTargetFilter>(text);
			reader.Read(column++, out effect.Stacks);
			reader.Read(column++, out text);
			effect.EffectType = UiHelper.ParseEnumOrDefault<EffectCatalog.EffType>(text);
			reader.Read(column++, out text);
			effect.Timing = UiHelper.ParseEnumOrDefault<EffectTiming>(text);
			reader.Read(column++, out text);
			effect.Target = UiHelper.ParseEnumOrDefault<TargetSelector>(text);
			reader.Read(column++, out effect.MinRange);
			reader.Read(column++, out effect.MaxRange);
			reader.Read(column++, out effect.Radius);
			reader.Read(column++, out effect.Delay);
			reader.Read(column++, out text);
			effect.Trigger = UiHelper.ParseEnumOrDefault<EffectValueKind>(text);
			reader.Read(column++, out text);
			effect.Origin = UiHelper.ParseEnumOrDefault<TargetSelector>(text);
			reader.Read(column++, out text);
			effect.Stat = UiHelper.ParseEnumOrDefault<StatType2>(text);
			reader.Read(column++, out effect.Priority);
			reader.Read(column++, out effect.Cost);
			if (effectIndex < EffectCount)
			{
				Entries.Add(effect);
			}
		}
		// TotalEntries sits at column 69 and limits how many of the nine following slot blocks are
		// kept.
		reader.Read(column++, out TotalEntries);
		// Each of the nine blocks takes 5 columns, from 70 to 114. The id and name are added only
		// along with a kept slot, so Items, ItemIds and ItemNames stay the same length and share
		// positions.
		for (int slotIndex = 0; slotIndex < 9; slotIndex++)
		{
			SlotPair slot = new SlotPair();
			reader.Read(column++, out text);
			slot.Primary = UiHelper.ParseEnumOrDefault<SkillDataField>(text);
			reader.Read(column++, out text);
			slot.Secondary = UiHelper.ParseEnumOrDefault<ConditionValueType>(text);
			reader.Read(column++, out slot.Count);
			reader.Read(column++, out number);
			reader.Read(column++, out text);
			if (slotIndex < TotalEntries)
			{
				Items.Add(slot);
				ItemIds.Add(number);
				ItemNames.Add(text);
			}
		}
		// Fixed fields resume at column 115 and run to Keys at column 126.
		reader.Read(column++, out text);
		Bonus = UiHelper.ParseEnumOrDefault<SkillFxTarget>(text);
		reader.Read(column++, out text);
		Reward = UiHelper.ParseEnumOrDefault<TargetingMode>(text);
		reader.Read(column++, out text);
		Values = UiHelper.ParseIntList(text);
		reader.Read(column++, out Width);
		reader.Read(column++, out Height);
		reader.Read(column++, out Depth);
		reader.Read(column++, out text);
		Cost = UiHelper.ParseEnumOrDefault<PlaybackMode>(text);
		reader.Read(column++, out ScaleX);
		reader.Read(column++, out ScaleY);
		reader.Read(column++, out ScaleZ);
		reader.Read(column++, out text);
		Tags = UiHelper.ParseIntList(text);
		reader.Read(column++, out text);
		Keys = UiHelper.ParseIntList(text);
		// All three progress blocks go into Slots with no count column to trim them, using columns
		// 127 to 141, so a full row has 142 columns.
		for (int progressIndex = 0; progressIndex < 3; progressIndex++)
		{
			ProgressData progress = new ProgressData();
			reader.Read(column++, out text);
			progress.primaryIds = UiHelper.ParseIntList(text);
			reader.Read(column++, out text);
			progress.helpers = UiHelper.ParseEnumList<ActorSlot>(text);
			reader.Read(column++, out text);
			progress.secondaryIds = UiHelper.ParseIntList(text);
			reader.Read(column++, out text);
			// A flag that bool.TryParse rejects, such as an empty cell or "1", becomes false. The
			// accepted values are true and false in any letter case.
			if (bool.TryParse(text, out flag))
			{
				progress.isSelected = flag;
			}
			else
			{
				progress.isSelected = false;
			}
			reader.Read(column++, out text);
			if (bool.TryParse(text, out flag))
			{
				progress.isPinned = flag;
			}
			else
			{
				progress.isPinned = false;
			}
			Slots.Add(progress);
		}
	}
}
