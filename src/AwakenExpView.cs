/*
 * Builds an awaken-experience display from the prefab at the scriptable's CompanionDetailPath,
 * with ally and enemy labels under Group_AwakenExp. SetExp shows one of the two panels and writes
 * the number into its label. Create must run before the other calls, and Release destroys the
 * instance and clears the cached children. The show, hide, attach and move calls match those of
 * the skill overlay, including the isActive and isDisplay split.
 */
using PELRINEX.Libs;
using UnityEngine;


public class AwakenExpView
{
	private GameObject instance;

	private GameObject Object_Ally;

	private GameObject Object_Enemy;

	private UILabel Label_AwakenExpAlly;

	private UILabel Label_AwakenExpEnemy;

	private Vector3 offset = Vector3.zero;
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
		// Release runs first so a repeated Create destroys the previously spawned instance.
		Release();
		BattleScriptable scriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
		if (scriptable == null)
		{
			return;
		}
		string path = scriptable.CompanionDetailPath;
		if (string.IsNullOrEmpty(path))
		{
			string message = $"리소스 경로가 없습니다";
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
			return;
		}
		GameObject prefab = UiHelper.LoadResource<GameObject>(path);
		instance = GameObject.Instantiate(prefab);
		// These paths are relative to the instance root, so the prefab must contain
		// Group_AwakenExp with both child objects.
		Object_Ally = instance.transform.Find("Group_AwakenExp/Object_Ally").gameObject;
		Object_Enemy = instance.transform.Find("Group_AwakenExp/Object_Enemy").gameObject;
		Label_AwakenExpAlly = Object_Ally.transform.Find("Label_AwakenExpAlly").GetComponent<UILabel>();
		Label_AwakenExpEnemy = Object_Enemy.transform.Find("Label_AwakenExpEnemy").GetComponent<UILabel>();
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
		Label_AwakenExpAlly = null;
		Label_AwakenExpEnemy = null;
	}

	public void SetExp(bool isAlly, int exp)
	{
		// Only the panel for the given side stays visible, so the other side's label keeps its old
		// text while hidden.
		Object_Ally.SetActive(isAlly);
		Object_Enemy.SetActive(!isAlly);
		if (isAlly)
		{
			// The value is written as plain decimal text, for example 120 becomes "120".
			Label_AwakenExpAlly.text = $"{exp}";
		}
		else
		{
			Label_AwakenExpEnemy.text = $"{exp}";
		}
	}

	public void AttachTo(Transform parent, bool worldPositionStays)
	{
		instance.transform.SetParent(parent, worldPositionStays);
	}

	public void MoveTo(Vector3 position)
	{
		instance.transform.position = position;
		// The prefab's position is added after the world position is set, so the final spot is
		// shifted in the parent's local space.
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
	/// isActive is left unchanged, so only Show and Hide mark the view active.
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
