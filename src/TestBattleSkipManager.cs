/*
 * Persists two battle debug settings in PlayerPrefs as strings through PlayerPrefsUtil: whether
 * battle skip is on, and which forced result (None, Win or Lose) is chosen. Both are read once
 * when the singleton wakes, and each setter writes to storage only when the value actually
 * changes.
 */
using PELRINEX.Libs;
using UnityEngine;


/// <summary>
/// 전투 고속전환 테스트용 클래스.
/// 전투 시뮬 or 클리어 스테이지 선택하기 등의 이유로 속도 부스트 on off 기능이 필요할 때 얘만 교체해주면 됨.
/// </summary>
public class TestBattleSkipManager : PELRINEXMonoSingleton<TestBattleSkipManager>
{
    private readonly string saveKey_BattleSkip = "battleSkip";
    private readonly string debug_saveKey_BattleResult = "battleResult";

    public bool isBattleSkip { get; private set; }

    public BattleResultType battleResultType { get; private set; }

    public bool isAllyTurnDipslay { get; set; }
    public bool isEnemyTurnDipslay { get; set; }
    public enum BattleResultType
    {
        None = 0,
        Win = 1,
        Lose = 2,
    }


    protected override void OnSingletonAwake()
    {
        string battleSkip = PlayerPrefsUtil.GetString(saveKey_BattleSkip);
        bool result;
        // If the stored string does not parse as a bool, including when nothing is stored yet,
        // "False" is written and the flag keeps its default of false.
        if (bool.TryParse(battleSkip, out result))
        {
            isBattleSkip = result;
        }
        else
        {
            PlayerPrefsUtil.SetString(saveKey_BattleSkip, false.ToString());
        }
        LoadBattleResultType();
    }

    private void SaveBattleResultType()
    {
        PlayerPrefsUtil.SetString(debug_saveKey_BattleResult, battleResultType.ToString());
    }

    private void LoadBattleResultType()
    {
        string loadData = PlayerPrefsUtil.GetString(debug_saveKey_BattleResult);
        if (UiHelper.IsEnumDefined<BattleResultType>(loadData))
        {
            battleResultType = UiHelper.ParseEnumOrDefault<BattleResultType>(loadData);
        }
        else
        {
            // At this point battleResultType still holds its default of None, so this call leaves
            // the value unchanged and writes nothing. An unreadable stored string stays in
            // storage.
            SetBattleResult(BattleResultType.None);
        }
    }
 
    public void SetBattleSkip(bool isActive)
    {
        if (isBattleSkip != isActive)
        {
            isBattleSkip = isActive;
            PlayerPrefsUtil.SetString(saveKey_BattleSkip, isActive.ToString());
        }
    }

    public void SetBattleResult(BattleResultType debugBattleResult)
    {
        if (battleResultType != debugBattleResult)
        {
            battleResultType = debugBattleResult;
            SaveBattleResultType();
        }
    }

}
