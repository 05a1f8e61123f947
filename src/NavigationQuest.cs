/*
 * Builds one quest from a JSON node, copying its index, reward flag and condition entries. It
 * reports completion only when there is at least one condition and every one is capped.
 */
using Json;
using System.Collections.Generic;

public class NavigationQuest
{
    public RewardSlot Info;

    public List<RangedValue> Conditions = new List<RangedValue>();

    public RewardSlot Data => Info;
    public RewardSlot QuestInfo => Info;

    public bool IsComplete() => AreConditionsMet();
    public bool IsCompleted() => AreConditionsMet();

    // 여행 은하 진행 보드판 업데이트 
    public NavigationQuest(JSONNode pJsonNode)
    {
        // Create resets Info and Conditions before parsing, so each instance starts from a fresh
        // RewardSlot and an empty list.
        Create();

        Info.index = pJsonNode["idx"].AsInt; 
        Info.reward = pJsonNode["reward"].AsBool; 

        JsonArray l_conditionArray = pJsonNode["conditions"].AsArray;
        for (int i = 0; i < l_conditionArray.Count; i++)
        {
            RangedValue l_updateData = new RangedValue();
            Conditions.Add(l_updateData);

            // The JSON key clear feeds IsCapped, which AreConditionsMet checks.
            l_updateData.IsCapped = l_conditionArray[i]["clear"].AsBool; 
            l_updateData.curValue = l_conditionArray[i]["curValue"].AsInt;
            l_updateData.minValue = l_conditionArray[i]["minValue"].AsInt;
            l_updateData.maxValue = l_conditionArray[i]["maxValue"].AsInt;
         }
    }

    // 여행 은하 진행 보드판 업데이트 생성.
    private void Create()
    {
        Info = new RewardSlot();
        Conditions.Clear();
    }

    // 조건 달성으로 인한 미션 완료.
    public bool AreConditionsMet()
    {
        // 조건 충족 체크하기.
        if (Conditions.Count == 0)
            return false;

        // Because an empty list returns false above, a quest with no conditions never counts as
        // met. A single uncapped condition also fails it.
        for (int i = 0; i < Conditions.Count; i++)
        {
            if (Conditions[i].IsCapped == false)
                return false;
        }

        return true;
    }

    // 은하 퀘스트 보상을 이미 했는지 여부.
    public bool IsRewarded()
    {
        return Info.reward;
    }
}
