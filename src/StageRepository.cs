/*
 * Singleton store of StoryStageData keyed by Id that also tracks the distinct group ids in
 * ascending order. Load fills it through factory, OnEvent and Subscribe; GetByGroup collects one
 * group's stages and Count reports how many groups exist.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class StageRepository : Singleton<StageRepository>, IClearable
{
	private Dictionary<int, StoryStageData> table = new Dictionary<int, StoryStageData>();

	private List<StoryStageData> groupStages = new List<StoryStageData>();

	private List<int> groupIds = new List<int>();

	private StageRepository()
	{
	}

	public static bool Load(TableReader reader, IClearable target, AssetLoader.TableFactory factory)
	{
		if (reader.HasSection("[Table]"))
		{
			foreach (TableReader.IRecordReader record in reader)
			{
				IBattleEventListener item = factory();
				item.OnEvent(record);
				target.Subscribe(item);
			}
		}
		return true;
	}

	public void Clear()
	{
		table.Clear();
		groupIds.Clear();
	}

	public void Subscribe(IBattleEventListener item)
	{
		if (item is StoryStageData)
		{
			Add(((StoryStageData)item).Id, (StoryStageData)item);
		}
	}

	public void Add(int index, StoryStageData info)
	{
		StoryStageData stage = info;
		// Adding to the table first means a repeated Id throws before its group is recorded.
		table.Add(index, info);
		// A group id is stored once and the list re-sorted, so groups arriving 5, 2, 5 leave [2,
		// 5].
		if (groupIds.FindIndex((int x) => x == stage.GroupId) == -1)
		{
			groupIds.Add(stage.GroupId);
			groupIds.Sort((int x, int y) => x.CompareTo(y));
		}
	}

	public StoryStageData GetData(int index) => Find(index);
	public StoryStageData Get(int index) => Find(index);
	public StoryStageData GetStage(int index) => Find(index);
	public StoryStageData Find(int index)
	{
		try
		{
			return table[index];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	public List<StoryStageData> GetEpisodeStages(int groupId) => GetByGroup(groupId);
	public List<StoryStageData> GetByGroup(int groupId)
	{
		// The same list is reused, so a returned list is overwritten by the next call.
		groupStages.Clear();
		foreach (StoryStageData value in table.Values)
		{
			if (value.GroupId == groupId)
			{
				groupStages.Add(value);
			}
		}
		// Stages come back by ascending Id: ids 12 and 10 in group 3 return [10, 12].
		groupStages.Sort((StoryStageData x, StoryStageData y) => x.Id.CompareTo(y.Id));
		return groupStages;
	}

	public int Count()
	{
		return groupIds.Count;
	}

	public Dictionary<int, StoryStageData> GetAll()
	{
		return table;
	}
}
