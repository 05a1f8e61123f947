/*
 * Holds the settings of the current battle stage for the chosen content mode. SetStage reads the
 * stage row from the table that matches the mode and copies three of its values into
 * aiIntelligence, managerCompanionIndex and managerUserLevel. When the row's wave key is non-zero,
 * it also fills StageIds from the matching stage-monster entry. Other code reads these properties
 * after SetStage has run.
 */
using PELRINEX.Libs;
using System.Collections.Generic;

/// <summary>
/// 노말 / 보스전으로 요청이 들어옴.
/// </summary>
public class BattleStageManager : PELRINEXMonoSingleton<BattleStageManager>
{

    public ContentCategory currentModeCommonType { get; private set; }

    public int currentStageIndex { get; private set; }

    public int aiIntelligence { get; private set; }

    public int managerCompanionIndex { get; private set; }

    public int managerUserLevel { get; private set; }

    /// <summary>
    /// 보스 관련 키 
    /// </summary>
    public List<int> StageIds = new List<int>();

    /// <summary>
    /// Drops stage ids when the manager goes away.
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        StageIds.Clear();
    }
    
    public void SetStage(ContentCategory _modeType, int _index)
    {
        // StageIds is emptied even when the mode turns out to be unsupported. A failed call leaves
        // it empty while the other properties keep their earlier values.
        this.StageIds.Clear();
        // Zero means the stage has no wave entry, and StageIds then stays empty.
        int wavekey = 0;
        switch (_modeType)
        {
            case ContentCategory.Story:
                StoryStageData stageData = Singleton<StageRepository>.Instance.GetData(_index);
                this.aiIntelligence = stageData.Speed;
                this.managerCompanionIndex = stageData.Width;
                this.managerUserLevel = stageData.Height;
                wavekey = stageData.Mode;
                break;
            case ContentCategory.Element:
                ElementStageData elementData = Singleton<ElementTable2>.Instance.GetData(_index);
                this.aiIntelligence = elementData.Morale;
                this.managerCompanionIndex = elementData.Gold;
                this.managerUserLevel = elementData.Experience;
                wavekey = elementData.SortOrder;
                break;
            case ContentCategory.AncientGod:
                AncientGodStageData ancientGodData = Singleton<AncientGodStageTable>.Instance.GetData(_index);
                this.aiIntelligence = ancientGodData.Attack;
                this.managerCompanionIndex = ancientGodData.MaxLevel;
                this.managerUserLevel = ancientGodData.Experience;
                wavekey = ancientGodData.Luck;
                break;
            case ContentCategory.Challenge:
                ChallengeStageData stageDataElite = Singleton<ChallengeStageTable>.Instance.GetData(_index);
                this.aiIntelligence = stageDataElite.Attack;
                this.managerCompanionIndex = stageDataElite.MaxLevel;
                this.managerUserLevel = stageDataElite.Experience;
                wavekey = stageDataElite.Luck;
                break;
            case ContentCategory.SubStory:
                SaveRecord substoryDara = Singleton<SubStoryTable>.Instance.GetData(_index);
                this.aiIntelligence = substoryDara.Alignment;
                this.managerCompanionIndex = substoryDara.Padding;
                this.managerUserLevel = substoryDara.Stride;
                wavekey = substoryDara.Serial;
                break;
            // Returns before currentModeCommonType is updated, so the message shows the previous
            // mode, not _modeType.
            default:
                string stemp = string.Format("{0}의 {1} 설정이 되어 있지않습니다", this.currentModeCommonType.GetType().Name, this.currentModeCommonType);
                ErrorProcessManager.Instance.OnErrorExceptionProcess(ErrorProcessManager.ErrorCategory.EnumSetting, stemp);
                return;
        }
       

        if (wavekey != 0)
        {
            StageMonsterData waveData = Singleton<StageMonsterTable>.Instance.Get(wavekey);
            // Ids are copied in table order, so a Values list of [101, 102, 103] yields StageIds
            // in that same order.
            for (int i = 0; i < waveData.Values.Count; ++i)
            {
                this.StageIds.Add(waveData.Values[i]);
            }
        }

        //현재 모드와 인덱스를 갱신해준다.
        this.currentModeCommonType = _modeType;
        // Reached only for a supported mode, so the mode and index always describe the last call
        // that succeeded.
        this.currentStageIndex = _index;
    }
}
