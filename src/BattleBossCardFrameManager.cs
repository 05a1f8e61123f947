/*
 * Pools card frame views by CardFrameType, following the same steps as the boss background pool.
 * CreateCardFrames rebuilds one type's pool with a preload count of frames, and RegisterCardFrame
 * stores each one deactivated under this manager. GetCardFrame activates the first inactive frame
 * of a type and returns it. DestroyCardFramesOfType unloads one type, and DestroyCardFrames
 * unloads everything, also on teardown. The _battleBossBackgrounds field is scratch state shared
 * and overwritten by each method.
 */
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class BattleBossCardFrameManager : PELRINEXMonoSingleton<BattleBossCardFrameManager>
{
	/// <summary>
	/// Holds the list of whichever type was last looked up, or null after DestroyCardFramesOfType.
	/// </summary>
	private List<CardFrameView> _battleBossBackgrounds;

	private Dictionary<CardFrameView.CardFrameType, List<CardFrameView>> _battleBossBackgroundAndType = new Dictionary<CardFrameView.CardFrameType, List<CardFrameView>>();

	protected override void OnSingletonDestroy()
	{
		DestroyCardFrames();
	}

	public void CreateCardFrames(CardFrameView.CardFrameType boss_background_type, int preload)
	{
		// Clears only this type first, so repeated calls replace its frames instead of adding to
		// them.
		DestroyCardFramesOfType(boss_background_type);
		for (int i = 0; i < preload; i++)
		{
			CardFrameView bossCardFrame = new CardFrameView();
			bossCardFrame.SetCardFrame(boss_background_type);
			RegisterCardFrame(bossCardFrame);
		}
	}

	public void RegisterCardFrame(CardFrameView loadedBackground)
	{
		if (!(loadedBackground == null))
		{
			// Deactivating first is what lets GetCardFrame see the frame as available.
			loadedBackground.Deactivate();
			loadedBackground.SetParent(base.transform, false);
			// A frame already in its type's list is not added again, though it has still been
			// deactivated and reparented above.
			if (_battleBossBackgroundAndType.TryGetValue(loadedBackground.cardFrameType, out _battleBossBackgrounds))
			{
				for (int i = 0; i < _battleBossBackgrounds.Count; i++)
				{
					if (_battleBossBackgrounds[i].Equals(loadedBackground))
					{
						return;
					}
				}
				_battleBossBackgrounds.Add(loadedBackground);
			}
			else
			{
				// The first frame of a new type creates that type's list and stores it in the map.
				_battleBossBackgrounds = new List<CardFrameView>();
				_battleBossBackgrounds.Add(loadedBackground);
				_battleBossBackgroundAndType.Add(loadedBackground.cardFrameType, _battleBossBackgrounds);
			}
		}
	}

	public CardFrameView GetCardFrame(CardFrameView.CardFrameType type)
	{
		if (_battleBossBackgroundAndType.TryGetValue(type, out _battleBossBackgrounds))
		{
			for (int i = 0; i < _battleBossBackgrounds.Count; i++)
			{
				// Returns the first inactive frame in insertion order; a handed-out frame stays
				// taken until it is deactivated again.
				if (!_battleBossBackgrounds[i].isActive)
				{
					_battleBossBackgrounds[i].Activate();
					// The frame's parent is set to null while it is in use, unlike the manager
					// transform set on registration.
					_battleBossBackgrounds[i].SetParent(null, false);
					return _battleBossBackgrounds[i];
				}
			}
			// All frames of this type are active, e.g. the fourth request against a preload of 3,
			// so an error is reported and null returned.
			string output = $"{type} 타입에서 {_battleBossBackgrounds.Count} 카운트를 초과 하였습니다";
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.CriticalErrorHandling(ErrorProcessManager.ErrorCategory.Unknown, output, 1);
			return null;
		}
		// The type has no list, either because it was never created or because
		// DestroyCardFramesOfType removed it.
		string output2 = $"생성되지 않은 액터 역할 리소스 입니다. Type : {type}";
		PELRINEXMonoSingleton<ErrorProcessManager>.Instance.CriticalErrorHandling(ErrorProcessManager.ErrorCategory.Unknown, output2, 1);
		return null;
	}

	public void DestroyCardFrames()
	{
		if (_battleBossBackgroundAndType.Count != 0)
		{
			Dictionary<CardFrameView.CardFrameType, List<CardFrameView>>.ValueCollection.Enumerator enumerator = _battleBossBackgroundAndType.Values.GetEnumerator();
			while (enumerator.MoveNext())
			{
				_battleBossBackgrounds = enumerator.Current;
				for (int i = 0; i < _battleBossBackgrounds.Count; i++)
				{
					_battleBossBackgrounds[i].Unload();
					_battleBossBackgrounds[i] = null;
				}
				_battleBossBackgrounds.Clear();
			}
			// Dropping every type means GetCardFrame reports any type as not created until frames
			// are made again.
			_battleBossBackgroundAndType.Clear();
		}
	}

	public void DestroyCardFramesOfType(CardFrameView.CardFrameType type)
	{
		if (_battleBossBackgroundAndType.TryGetValue(type, out _battleBossBackgrounds))
		{
			for (int i = 0; i < _battleBossBackgrounds.Count; i++)
			{
				_battleBossBackgrounds[i].Unload();
				_battleBossBackgrounds[i] = null;
			}
			_battleBossBackgrounds.Clear();
			_battleBossBackgrounds = null;
			// Without its key the type counts as not created, so only CreateCardFrames or
			// RegisterCardFrame can bring it back.
			_battleBossBackgroundAndType.Remove(type);
		}
	}
}
