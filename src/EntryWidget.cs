/*
 * One entry row read from a fixed column layout. It reads text and int columns, then one step
 * triple, then a target category, a flag, an id list and a town facility. Several of its
 * properties are aliases for the same stored fields.
 */
using System.Collections.Generic;

public class EntryWidget : IBattleEventListener
{
    public int Id;
    public string Title;
    public int Goal;
    public int Reward;
    public string Description;
    public MaterialKind Conditions;
    public int Stage;
    public int Repeat;
    public int StepCount;
    public List<ItemMatcher> Steps;
    public ContentCategory Target;
    public ContentCategory ModeCategory => Target;
    public int Flag;
    public List<int> Ids;
    public List<int> StageIds => Ids;
    public int StepType => Flag;
    public TownFacility Extra;
    public TownFacility Facility => Extra;

    public EntryWidget()
    {
    }

    /// <summary>
    /// The column positions are fixed. Columns 0 to 8 run from Id to StepCount, the step triple
    /// sits at 9 to 11, Target at 12, Flag at 13, the id text at 14 and Extra at 15.
    /// </summary>
    public void OnEvent(TableReader.IRecordReader reader)
    {
        Steps = new List<ItemMatcher>();
        Ids = new List<int>();

        string text = string.Empty;
        int parsed = 0;

        int index = 0;
        reader.Read(index++, out Id);
        reader.Read(index++, out Title);
        reader.Read(index++, out Goal);
        reader.Read(index++, out Reward);
        reader.Read(index++, out Description);
        reader.Read(index++, out text);
        Conditions = UiHelper.ParseEnumOrDefault<MaterialKind>(text);
        reader.Read(index++, out Stage);
        reader.Read(index++, out Repeat);
        reader.Read(index++, out StepCount);

        // The loop runs once, so the triple columns are always read and the later columns keep
        // their positions. Only StepCount above 0 adds the step, so Steps holds at most one entry
        // whatever StepCount says.
        for (int i = 0; i < 1; i++)
        {
            ItemMatcher step = new ItemMatcher();
            reader.Read(index++, out text);
            step.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
            reader.Read(index++, out step.Id);
            reader.Read(index++, out step.SecondaryId);

            if (i < StepCount)
            {
                Steps.Add(step);
            }
        }

        reader.Read(index++, out text);
        Target = UiHelper.ParseEnumOrDefault<ContentCategory>(text);
        reader.Read(index++, out Flag);

        // An empty id column leaves Ids empty. Text that is a single integer, such as "7", gives
        // [7]. Any other text replaces the list with the result of UiHelper.ParseIntList.
        reader.Read(index++, out text);
        if (!string.IsNullOrEmpty(text))
        {
            if (int.TryParse(text, out parsed))
            {
                Ids.Add(parsed);
            }
            else
            {
                Ids = UiHelper.ParseIntList(text);
            }
        }

        reader.Read(index++, out text);
        Extra = UiHelper.ParseEnumOrDefault<TownFacility>(text);
    }
}
