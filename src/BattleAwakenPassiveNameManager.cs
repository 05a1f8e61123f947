/*
 * Pools passive-name display objects. CreatePassiveNames instantiates a set number of them from a
 * prefab path read from the battle scriptable. RegisterPassiveName parks each one hidden under
 * this manager, and GetPassiveName hands out the first hidden one, filled with a character's
 * awaken name. DestroyPassiveNames destroys the whole pool, also on singleton teardown; a shown
 * entry stays unavailable until something hides it again.
 */
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class BattleAwakenPassiveNameManager : PELRINEXMonoSingleton<BattleAwakenPassiveNameManager>
{
	private List<AwakenPassiveNameComponent> _awakenPassiveNameComponent = new List<AwakenPassiveNameComponent>();

	protected override void OnSingletonDestroy()
	{
		DestroyPassiveNames();
	}

	public void CreatePassiveNames(int preload)
	{
		// Rebuilding always starts from an empty pool, so repeated calls do not pile up objects.
		DestroyPassiveNames();
		BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
		string awakenSkillNamePath = battleScriptable.AwakenPassiveNamePath;
		if (string.IsNullOrEmpty(awakenSkillNamePath))
		{
			string output = $"리소스 경로가 없습니다";
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.CriticalErrorHandling(ErrorProcessManager.ErrorCategory.ResourceLoad, output, 1);
			// The old pool was already destroyed above, so a missing path leaves the pool empty.
			return;
		}
		GameObject gameObject = UiHelper.LoadResource<GameObject>(awakenSkillNamePath);
		for (int i = 0; i < preload; i++)
		{
			GameObject gameObject2 = Object.Instantiate(gameObject);
			AwakenPassiveNameComponent awakenPassiveNameComponent = gameObject2.GetComponent<AwakenPassiveNameComponent>();
			// A prefab without the component gets one added, so every instance can be pooled.
			if (awakenPassiveNameComponent == null)
			{
				awakenPassiveNameComponent = gameObject2.AddComponent<AwakenPassiveNameComponent>();
			}
			RegisterPassiveName(awakenPassiveNameComponent);
		}
	}

	public void RegisterPassiveName(AwakenPassiveNameComponent awakenPassiveNameComponent)
	{
		// Unity's overloaded equality also treats a destroyed component as null here.
		if (!(awakenPassiveNameComponent == null))
		{
			awakenPassiveNameComponent.Hide();
			awakenPassiveNameComponent.SetParentTransform(base.transform, false);
			// Hiding and reparenting come before the duplicate check, so registering an existing
			// entry resets it without adding it twice.
			for (int i = 0; i < _awakenPassiveNameComponent.Count; i++)
			{
				if (_awakenPassiveNameComponent[i].Equals(awakenPassiveNameComponent))
				{
					return;
				}
			}
			_awakenPassiveNameComponent.Add(awakenPassiveNameComponent);
		}
	}

	public AwakenPassiveNameComponent GetPassiveName(int firstCharacterIndex)
	{
		for (int i = 0; i < _awakenPassiveNameComponent.Count; i++)
		{
			// A pool of N serves at most N names at once; request N+1 is reported and gets null.
			if (!_awakenPassiveNameComponent[i].isActive)
			{
				_awakenPassiveNameComponent[i].Show();
				_awakenPassiveNameComponent[i].ShowAwakenName(firstCharacterIndex);
				return _awakenPassiveNameComponent[i];
			}
		}
		string output = $"Awaken Passive Name {_awakenPassiveNameComponent.Count} 카운트를 초과 하였습니다";
		PELRINEXMonoSingleton<ErrorProcessManager>.Instance.CriticalErrorHandling(ErrorProcessManager.ErrorCategory.Unknown, output, 1);
		return null;
	}

	public void DestroyPassiveNames()
	{
		if (_awakenPassiveNameComponent.Count != 0)
		{
			for (int i = 0; i < _awakenPassiveNameComponent.Count; i++)
			{
				// Entries whose object is already gone are skipped, then the list is cleared.
				if (_awakenPassiveNameComponent[i] != null && _awakenPassiveNameComponent[i].gameObject != null)
				{
					Object.Destroy(_awakenPassiveNameComponent[i].gameObject);
					_awakenPassiveNameComponent[i] = null;
				}
			}
			_awakenPassiveNameComponent.Clear();
		}
	}
}
