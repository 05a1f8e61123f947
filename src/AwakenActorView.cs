/*
 * Builds a battle overlay from a prefab whose path comes from the battle scriptable, and shows up
 * to three skill-availability icons, either in a per-companion-class ally panel or in a single
 * enemy panel. Create must run before any other call, because the other methods use the instance
 * and the cached children without checking them. Release destroys the instance and drops every
 * cached reference, and Create calls it first. Show and Hide set both flags, while the
 * display-only pair toggles visibility and isDisplay but leaves isActive as it was.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;


public class AwakenActorView
{
	/// <summary>
	/// Cached children for one companion class in the ally panel: its root and three icons lit by
	/// skill count.
	/// </summary>
	public class SkillSlot
	{
		public GameObject Root;

		public UISprite Sprite1;

		public UISprite Sprite2;

		public UISprite Sprite3;
	}

	private GameObject instance;

	private GameObject Object_Ally;

	private GameObject Object_Enemy;

	private UISprite Enemy_Sprite_SkillAble1;

	private UISprite Enemy_Sprite_SkillAble2;

	private UISprite Enemy_Sprite_SkillAble3;

	/// <summary>
	/// Holds one slot per CompanionClass value; Create fills it and Release empties it.
	/// </summary>
	private Dictionary<CompanionClass, AwakenActorView.SkillSlot> skillSlots = new Dictionary<CompanionClass, AwakenActorView.SkillSlot>();

	/// <summary>
	/// The prefab asset's own position, which MoveTo adds to the instance's local position.
	/// </summary>
	private Vector3 offset = Vector3.zero;
	/// <summary>
	/// Only Show and Hide change this, so after HideDisplayOnly a view can be invisible yet still
	/// report active.
	/// </summary>
	public bool isActive
	{
		get;
		private set;
	}

	public bool isDisplay
	{
		get;
		private set;
	}

	public void Create()
	{
		// Release runs first so a repeated Create destroys the old instance and empties
		// skillSlots, which skillSlots.Add would otherwise reject as duplicate keys.
		Release();
		BattleScriptable scriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
		// Without a scriptable nothing is built and instance stays null.
		if (scriptable == null)
		{
			return;
		}
		string path = scriptable.CompanionAwakenPath;
		if (string.IsNullOrEmpty(path))
		{
			string message = $"리소스 경로가 없습니다";
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
			return;
		}
		GameObject prefab = UiHelper.LoadResource<GameObject>(path);
		instance = GameObject.Instantiate(prefab);
		Object_Ally = instance.transform.Find("Object_Ally").gameObject;
		Object_Enemy = instance.transform.Find("Object_Enemy").gameObject;
		// Every CompanionClass value needs a child named Object_<class> under Object_Ally, holding
		// <class>_Sprite_SkillAble1 to 3; a missing one makes Find return null and the member
		// access after it throw.
		Array classes = Enum.GetValues(typeof(CompanionClass));
		{
			for (int i = 0; i < classes.Length; i++)
			{
				CompanionClass companionClass = (CompanionClass)classes.GetValue(i);
				AwakenActorView.SkillSlot slot = new AwakenActorView.SkillSlot();
				skillSlots.Add(companionClass, slot);
				slot.Root = Object_Ally.transform.Find($"Object_{companionClass}").gameObject;
				slot.Sprite1 = slot.Root.transform.Find($"{companionClass}_Sprite_SkillAble1").GetComponent<UISprite>();
				slot.Sprite2 = slot.Root.transform.Find($"{companionClass}_Sprite_SkillAble2").GetComponent<UISprite>();
				slot.Sprite3 = slot.Root.transform.Find($"{companionClass}_Sprite_SkillAble3").GetComponent<UISprite>();
			}
		}
		Enemy_Sprite_SkillAble1 = Object_Enemy.transform.Find("Enemy_Sprite_SkillAble1").GetComponent<UISprite>();
		Enemy_Sprite_SkillAble2 = Object_Enemy.transform.Find("Enemy_Sprite_SkillAble2").GetComponent<UISprite>();
		Enemy_Sprite_SkillAble3 = Object_Enemy.transform.Find("Enemy_Sprite_SkillAble3").GetComponent<UISprite>();
		// The offset is read from the prefab asset, not from the spawned instance.
		offset = prefab.transform.position;
	}

	public void Release()
	{
		if (instance != null)
		{
			GameObject.Destroy(instance);
			instance = null;
		}
		Object_Ally = null;
		Object_Enemy = null;
		skillSlots.Clear();
		Enemy_Sprite_SkillAble1 = null;
		Enemy_Sprite_SkillAble2 = null;
		Enemy_Sprite_SkillAble3 = null;
	}

	/// <summary>
	/// Shows only one of the two panels, and in ally mode only the slot root whose key equals
	/// companionClass. Icons use thresholds: skillCount 2 lights icons 1 and 2 and hides 3, 0 or
	/// less hides all three, and anything above 3 lights all three.
	/// </summary>
	public void ShowSkills(bool isAlly, CompanionClass companionClass, int skillCount)
	{
		Object_Ally.SetActive(isAlly);
		Object_Enemy.SetActive(!isAlly);
		if (isAlly)
		{
			Dictionary<CompanionClass, AwakenActorView.SkillSlot>.Enumerator enumerator = skillSlots.GetEnumerator();
			while (enumerator.MoveNext())
			{
				enumerator.Current.Value.Root.SetActive(enumerator.Current.Key == companionClass);
				if (enumerator.Current.Key == companionClass)
				{
					enumerator.Current.Value.Sprite1.gameObject.SetActive(skillCount > 0);
					enumerator.Current.Value.Sprite2.gameObject.SetActive(skillCount > 1);
					enumerator.Current.Value.Sprite3.gameObject.SetActive(skillCount > 2);
				}
			}
		}
		else
		{
			Enemy_Sprite_SkillAble1.gameObject.SetActive(skillCount > 0);
			Enemy_Sprite_SkillAble2.gameObject.SetActive(skillCount > 1);
			Enemy_Sprite_SkillAble3.gameObject.SetActive(skillCount > 2);
		}
	}

	/// <summary>
	/// Updates icon counts only, leaving panel and slot-root visibility as they are; in ally mode a
	/// class missing from skillSlots is ignored.
	/// </summary>
	public void ShowSkillsForKind(bool isAlly, CompanionClass companionClass, int skillCount)
	{
		if (isAlly)
		{
			AwakenActorView.SkillSlot slot = null;
			if (skillSlots.TryGetValue(companionClass, out slot))
			{
				slot.Sprite1.gameObject.SetActive(skillCount > 0);
				slot.Sprite2.gameObject.SetActive(skillCount > 1);
				slot.Sprite3.gameObject.SetActive(skillCount > 2);
			}
		}
		else
		{
			Enemy_Sprite_SkillAble1.gameObject.SetActive(skillCount > 0);
			Enemy_Sprite_SkillAble2.gameObject.SetActive(skillCount > 1);
			Enemy_Sprite_SkillAble3.gameObject.SetActive(skillCount > 2);
		}
	}

	public void AttachTo(Transform parent, bool worldPositionStays)
	{
		// worldPositionStays goes straight to SetParent, so false keeps the local position and
		// true keeps the world position.
		instance.transform.SetParent(parent, worldPositionStays);
	}

	public void MoveTo(Vector3 position)
	{
		// The world position is set first, and then the offset is added in the parent's local
		// space. With no parent, position (10,0,0) and offset (0,2,0) end at (10,2,0).
		instance.transform.position = position;
		instance.transform.localPosition += offset;
	}

	public Transform GetTransform()
	{
		return instance.transform;
	}

	public void Show()
	{
		instance.SetActive(value: true);
		isActive = true;
		isDisplay = true;
	}

	public void Hide()
	{
		instance.SetActive(value: false);
		isActive = false;
		isDisplay = false;
	}

	/// <summary>
	/// Turns the object on without marking the view active, for temporary display.
	/// </summary>
	public void ShowDisplayOnly()
	{
		instance.SetActive(value: true);
		isDisplay = true;
	}

	public void HideDisplayOnly()
	{
		instance.SetActive(value: false);
		isDisplay = false;
	}
}
