/*
 * Pools boss background objects per BossKind. CreateBosses replaces one kind's pool with a preload
 * count of newly spawned entries, and RegisterBoss parks each one hidden under this manager.
 * GetBoss hands out the first hidden entry of a kind. DestroyBossesOfType despawns one kind and
 * DestroyBosses despawns all, also on teardown. The _battleBossBackgrounds field is shared scratch
 * state that every method overwrites with the list it is working on.
 */
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class BattleBossBGManager : PELRINEXMonoSingleton<BattleBossBGManager>
{
	/// <summary>
	/// Owned by no single kind: it points at the list the last method looked up, or is null after
	/// DestroyBossesOfType.
	/// </summary>
	private List<BossBackground> _battleBossBackgrounds;

	private Dictionary<BossBackground.BossKind, List<BossBackground>> _battleBossBackgroundAndType = new Dictionary<BossBackground.BossKind, List<BossBackground>>();

	protected override void OnSingletonDestroy()
	{
		DestroyBosses();
	}

	public void CreateBosses(BossBackground.BossKind boss_background_type, int bossIndex, int preload)
	{
		// Only this kind's pool is rebuilt; other kinds keep their entries.
		DestroyBossesOfType(boss_background_type);
		for (int i = 0; i < preload; i++)
		{
			BossBackground gameObjectComponent = new BossBackground();
			gameObjectComponent.Spawn(boss_background_type, bossIndex);
			RegisterBoss(gameObjectComponent);
		}
	}

	public void RegisterBoss(BossBackground battleBossBG)
	{
		if (!(battleBossBG == null))
		{
			battleBossBG.Hide();
			battleBossBG.AttachTo(base.transform, false);
			// TryGetValue writes into the shared field, so the list found here is the one that
			// gets appended to.
			if (_battleBossBackgroundAndType.TryGetValue(battleBossBG.bossType, out _battleBossBackgrounds))
			{
				for (int i = 0; i < _battleBossBackgrounds.Count; i++)
				{
					if (_battleBossBackgrounds[i].Equals(battleBossBG))
					{
						return;
					}
				}
				_battleBossBackgrounds.Add(battleBossBG);
			}
			else
			{
				// The first entry of a new kind creates its list and stores it in the map.
				_battleBossBackgrounds = new List<BossBackground>();
				_battleBossBackgrounds.Add(battleBossBG);
				_battleBossBackgroundAndType.Add(battleBossBG.bossType, _battleBossBackgrounds);
			}
		}
	}

	public BossBackground GetBoss(BossBackground.BossKind type)
	{
		if (_battleBossBackgroundAndType.TryGetValue(type, out _battleBossBackgrounds))
		{
			for (int i = 0; i < _battleBossBackgrounds.Count; i++)
			{
				if (!_battleBossBackgrounds[i].isActive)
				{
					_battleBossBackgrounds[i].Show();
					// The parent passed here is null, unlike the manager transform used when
					// registering.
					_battleBossBackgrounds[i].AttachTo(null, false);
					return _battleBossBackgrounds[i];
				}
			}
			// Reached when every entry of this kind is shown; e.g. with preload 2, a third request
			// while both are shown is reported and returns null.
			string output = $"{type} 타입에서 {_battleBossBackgrounds.Count} 카운트를 초과 하였습니다";
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.CriticalErrorHandling(ErrorProcessManager.ErrorCategory.Unknown, output, 1);
			return null;
		}
		// Reached when this kind was never created or was removed by DestroyBossesOfType.
		string output2 = $"생성되지 않은 액터 역할 리소스 입니다. Type : {type}";
		PELRINEXMonoSingleton<ErrorProcessManager>.Instance.CriticalErrorHandling(ErrorProcessManager.ErrorCategory.Unknown, output2, 1);
		return null;
	}

	public void DestroyBosses()
	{
		if (_battleBossBackgroundAndType.Count != 0)
		{
			Dictionary<BossBackground.BossKind, List<BossBackground>>.ValueCollection.Enumerator enumerator = _battleBossBackgroundAndType.Values.GetEnumerator();
			while (enumerator.MoveNext())
			{
				_battleBossBackgrounds = enumerator.Current;
				for (int i = 0; i < _battleBossBackgrounds.Count; i++)
				{
					_battleBossBackgrounds[i].Despawn();
					_battleBossBackgrounds[i] = null;
				}
				_battleBossBackgrounds.Clear();
			}
			// The kinds are dropped as well, so GetBoss afterwards reports every kind as not
			// created.
			_battleBossBackgroundAndType.Clear();
		}
	}

	public void DestroyBossesOfType(BossBackground.BossKind type)
	{
		if (_battleBossBackgroundAndType.TryGetValue(type, out _battleBossBackgrounds))
		{
			for (int i = 0; i < _battleBossBackgrounds.Count; i++)
			{
				_battleBossBackgrounds[i].Despawn();
				_battleBossBackgrounds[i] = null;
			}
			_battleBossBackgrounds.Clear();
			_battleBossBackgrounds = null;
			// Removing the key makes later GetBoss calls for this kind take the not-created path
			// until CreateBosses runs again.
			_battleBossBackgroundAndType.Remove(type);
		}
	}
}
