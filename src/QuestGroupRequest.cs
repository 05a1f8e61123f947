/*
 * Wraps one QuestGroupData as an ItemBase, keeping the given reference in data.
 */
using UnityEngine;

public class QuestGroupRequest : ItemBase
{
    public QuestGroupData data;

    public QuestGroupRequest(QuestGroupData pPELRINEXNavigationQuestGroupData)
    {
        data = pPELRINEXNavigationQuestGroupData;
    }
}
