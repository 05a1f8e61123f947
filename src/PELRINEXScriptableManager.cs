/*
 * Hands out three scriptable data objects that are assigned through serialized fields. Each getter
 * checks its own field, reports an error in the Scriptable category when the field is null, and
 * then returns the field anyway.
 */
using PELRINEX.Libs;
using UnityEngine;

//#usage : 스크립터블 데이터를 관리합니다.
public class PELRINEXScriptableManager : PELRINEXMonoSingleton<PELRINEXScriptableManager>
{
  //#inspector : 스크립터블 데이터 오브젝트.
  [SerializeField]
  private BattleScriptable battleScriptable = null;
  [SerializeField]
  private DlgScriptable dlgScriptable = null;
  [SerializeField]
  private SoundScriptable soundScriptable = null;

  //#get : 스크립터블.
  public BattleScriptable GetBattleScriptable()
  {
    if (battleScriptable == null)
    {
      var err_message = string.Format("{0}이 null 입니다", typeof(BattleScriptable).Name);
      // Reporting does not stop the method, so the null still reaches the caller.
      PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Scriptable, err_message, 1);
    }

    // Callers must handle a null result themselves, because an unassigned field yields null here.
    return battleScriptable;
  }

  public DlgScriptable GetDlgScriptable()
  {
    if (dlgScriptable == null)
    {
      var err_message = string.Format("{0}이 null 입니다", typeof(DlgScriptable).Name);
      PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Scriptable, err_message, 1);
    }

    // Same contract as the battle getter: the value may be null after an error report.
    return dlgScriptable;
  }

  public SoundScriptable GetSoundScriptable()
  {
    if (soundScriptable == null)
    {
      var err_message = string.Format("{0}이 null 입니다", typeof(SoundScriptable).Name);
      PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Scriptable, err_message, 1);
    }

    // Same contract: the value may be null after an error report.
    return soundScriptable;
  }
}
