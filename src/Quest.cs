/*
 * Builds a quest from a JSON node: index, slot and completion flag fill a SlotRecord header, each
 * entry of the conditions array becomes a ValueRange, and whether every condition is flagged clear
 * is computed once and cached.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;

public class Quest
{
    public SlotRecord Header;

    /// <summary>
    /// Returns Header under a second name.
    /// </summary>
    public SlotRecord Data => Header;

    private bool allConditionsMet;

    public List<ValueRange> conditions = new List<ValueRange>();

    public Quest(Json.JSONNode pJsonNode)
    {
        // Starts from a fresh header and an empty condition list before reading the JSON.
        Reset();
        Header.index = pJsonNode["idx"].AsInt;
        Header.slot = pJsonNode["slot"].AsInt;
        Header.IsDone = pJsonNode["complete"].AsBool;
        JsonArray conditionArray = pJsonNode["conditions"].AsArray;
        for (int i = 0; i < conditionArray.Count; i++)
        {
            ValueRange condition = new ValueRange();
            conditions.Add(condition);
            condition.IsWrapping = conditionArray[i]["clear"].AsBool;
            condition.curValue = conditionArray[i]["curValue"].AsInt;
            condition.minValue = conditionArray[i]["minValue"].AsInt;
            condition.maxValue = conditionArray[i]["maxValue"].AsInt;
        }
        // True unless some condition's clear flag is false, so a quest with no conditions counts
        // as met.
        allConditionsMet = true;
        for (int j = 0; j < conditions.Count; j++)
        {
            if (!conditions[j].IsWrapping)
            {
                allConditionsMet = false;
                break;
            }
        }
    }

    private void Reset()
    {
        Header = new SlotRecord();
        conditions.Clear();
        allConditionsMet = false;
    }

    public bool AreAllConditionsMet()
    {
        return allConditionsMet;
    }

    public bool IsComplete()
    {
        return Header.IsDone;
    }
}
