/*
 * Manages the game's UI forms through a lazily created manager object that persists across scene
 * loads. Forms are loaded as prefabs from Resources, instantiated under the Camera_NGUI/Anchor
 * child of a named UI root, and given a UIForm component. Registration puts each form into a
 * per-type list and into either the open or the closed list. Open, close and release calls then
 * move forms between those two lists and flip Visible. Lookups match the form's UIObject name
 * without regard to case. Each frame, Escape closes the most recently opened form if it is a
 * popup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIFormManager : MonoBehaviour
{
    /// <summary>
    /// Overwritten on every CreateUIObject call with the Anchor found under the named root.
    /// </summary>
    public GameObject NguiAnchor;
    public GameObject DefaultParent;
    /// <summary>
    /// Cached by Instance together with ManagerComponent below.
    /// </summary>
    public static GameObject ManagerObject;

    public static UIFormManager ManagerComponent;

    private const string PREFABS_PATH = "UI/Prefabs/";

    /// <summary>
    /// Forms are appended when they open, so the last entry is the most recently opened one, which
    /// CloseTopPopup relies on.
    /// </summary>
    private List<UIForm> m_forms_Open = new List<UIForm>();
    /// <summary>
    /// Open, close and release each remove a form from one of these two lists before adding it to
    /// the other.
    /// </summary>
    private List<UIForm> m_forms_Close = new List<UIForm>();
    /// <summary>
    /// Keyed by each form's runtime type from GetType, so a lookup through a base type does not
    /// find forms of derived types.
    /// </summary>
    public Dictionary<Type, List<UIForm>> formsByType = new Dictionary<Type, List<UIForm>>();

    public UIFormManager()
    {
    }


    public static void Initialize()
    {
    }

    public static UIFormManager Instance
    {
        get
        {
            if (ManagerObject == null)
            {
                ManagerObject = new GameObject("@UIFormManager");
                GameObject.DontDestroyOnLoad(ManagerObject);
                if (ManagerObject == null)
                {
                    Debug.LogError("@UIFormManager GameObject Create Failed");
                    return null;
                }
            }

            ManagerComponent = ManagerObject.GetComponent<UIFormManager>();
            if (ManagerComponent == null)
            {
                ManagerComponent = ManagerObject.AddComponent<UIFormManager>();
                if (ManagerComponent == null)
                {
                    Debug.LogError("UIFormManager Component Create Faile");
                    return null;
                }
            }

            return ManagerComponent;
        }
    }


    /// <summary>
    /// Keeps the "UI Root" object alive across scene loads; any exception is logged instead of
    /// stopping Awake.
    /// </summary>
    private void Awake()
    {
        try
        {
            GameObject _object = GameObject.Find("UI Root");
            DontDestroyOnLoad(_object);
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    // Update is called once per frame
    public void Update()
    {
        OnHotKey();
    }

    /// <summary>
    /// Sets the back reference, appends the form to its type list, and files it as open or closed
    /// from activeInHierarchy, with Visible set to match. Only then does it run the hooks in the
    /// order OnInit, OnDisplay, EnterUIHook, OnRefresh, so the form is already findable while they
    /// run.
    /// </summary>
    private void _uiForm_Add(UIForm form)
    {
        form.m_Manager = this;

        List<UIForm> _uiFormList = null;
        Type _uiType = form.GetType();

        // TryGetValue already yields the existing list; the else branch reads the same list again.
        if (formsByType.TryGetValue(_uiType, out _uiFormList) == false)
        {
            _uiFormList = new List<UIForm>();
            formsByType.Add(_uiType, _uiFormList);
        }
        else
        {
            _uiFormList = formsByType[_uiType];
        }

        _uiFormList.Add(form);
        
        if (form.UIObject.activeInHierarchy)
        {
            m_forms_Open.Add(form);
        }
        else
        {
            m_forms_Close.Add(form);
        }

        form.Visible = form.UIObject.activeInHierarchy;

        form.OnInit();
        form.OnDisplay();
        form.EnterUIHook();
        form.OnRefresh();
    }

    /// <summary>
    /// Returns null for a null parent or a failed AddComponent; otherwise the new component is
    /// registered before it is returned.
    /// </summary>
    private T CreateForm<T>(GameObject parent) where T : UIForm, new()
    {
        if (parent == null)
        {
            return null;
        }

        T _form = null;
        _form = parent.AddComponent<T>();

        if (_form == null)
        {
            return null;
        }

        _uiForm_Add((UIForm) _form);

        return _form;
    }

    /// <summary>
    /// Instantiates the named prefab and renames the copy to the prefab's name, so name lookups do
    /// not see Unity's "(Clone)" suffix. It then moves the copy under the root's Anchor.
    /// </summary>
    public GameObject CreateUIObject(string objectName, string parent = "UI Root")
    {
        GameObject prefabObject = LoadPrefab(objectName, parent);
        GameObject newObject = (GameObject) UnityEngine.Object.Instantiate(prefabObject);

        newObject.name = prefabObject.name;
        // Walks the named root, then Camera_NGUI, then Anchor.
        NguiAnchor = GameObject.Find(parent).transform.Find("Camera_NGUI").Find("Anchor").gameObject;
        if (NguiAnchor != null)
        {
            // Setting transform.parent keeps the world pose and rewrites the local values. Saving
            // the local values first and restoring them afterwards keeps the prefab's authored
            // layout relative to the Anchor.
            PTM _pos = SaveUIPosition(newObject.transform);

            newObject.transform.parent = NguiAnchor.transform;
            SetUIPosition(newObject.transform, _pos);
        }
        else
        {
            Debug.LogError("NGUI ROOT CHECK !!");
            return null;
        }

        return newObject;
    }

    public GameObject LoadPrefab(string objectName, string parent = "UI Root (2D)")
    {
        StringBuilder prefabPath = new StringBuilder();
        // For example, objectName "Shop" gives the Resources path "UI/Prefabs/Shop".
        prefabPath.Append(PREFABS_PATH);
        prefabPath.Append(objectName);

        return Resources.Load<GameObject>(prefabPath.ToString());
    }

    /// <summary>
    /// Ignores null and already visible forms. Otherwise it sets the layer, marks the form visible
    /// and makes it the newest entry of the open list.
    /// </summary>
    internal void __uiForm_open(UIForm form)
    {
        if (form == null)
        {
            return;
        }

        if (form.Visible)
        {
            return;
        }

        ActivationHelper.SetLayerRecursively(form.UIObject, true);

        form.Visible = true;

        // A form coming from the closed list is appended at the end, so it becomes the top form
        // for CloseTopPopup.
        if (m_forms_Close.Contains(form) == true)
        {
            m_forms_Close.Remove(form);
            m_forms_Open.Add(form);
        }
        else if (m_forms_Open.Contains(form) == false)
        {
            m_forms_Open.Add(form);
        }

        // CheckElse_true_ShowUI returns true, so the GameObject overload of ShowUI is the one
        // called.
        bool _add = CheckElse_true_ShowUI(form);

        if (_add == true)
        {
            ShowUI(form.gameObject);
        }
        else
        {
            ShowUI(form);
        }
    }

    private bool CheckElse_true_ShowUI(UIForm _form)
    {
        return true;
    }

    private void ShowUI(GameObject _uiObject)
    {
    }

    private void ShowUI(UIForm _form)
    {
    }

    /// <summary>
    /// Differs from __uiForm_close by calling OnRelease instead of ExitUIHook and by leaving the
    /// layer unchanged.
    /// </summary>
    internal void __uiForm_closeRelease(UIForm form)
    {
        if (form == null)
        {
            return;
        }

        if (form.Visible == false)
        {
            return;
        }

        form.OnRelease();
        form.Visible = false;

        if (m_forms_Open.Contains(form) == true)
        {
            m_forms_Open.Remove(form);
            m_forms_Close.Add(form);
        }
        else if (m_forms_Close.Contains(form) == false)
        {
            m_forms_Close.Add(form);
        }

        // CheckElse_true_HeadUpForm_Close_true returns true, so HeadUpForm_Close is not reached.
        bool _add = CheckElse_true_HeadUpForm_Close_true(form);
        if (_add == false)
        {
            HeadUpForm_Close(form);
        }
    }

    /// <summary>
    /// Walks the open list from the end, so if Close removes the current entry, the entries not yet
    /// visited do not shift.
    /// </summary>
    public void CloseFormsOfType(UIForm.UIFormType type)
    {
        UIForm _form = null;

        for (int i = m_forms_Open.Count - 1; 0 <= i; --i)
        {
            _form = m_forms_Open[i];
            if (_form == null)
            {
                continue;
            }

            if (_form.UIType == type)
            {
                _form.Close();
            }
        }
    }

    /// <summary>
    /// Forms that are already hidden are skipped, so they stay in whichever list holds them.
    /// </summary>
    internal void __uiForm_close(UIForm form)
    {
        if (form == null)
        {
            return;
        }

        if (form.Visible == false)
        {
            return;
        }

        ActivationHelper.SetLayerRecursively(form.UIObject, false);

        form.ExitUIHook();

        form.Visible = false;

        if (m_forms_Open.Contains(form) == true)
        {
            m_forms_Open.Remove(form);
            m_forms_Close.Add(form);
        }
        else if (m_forms_Close.Contains(form) == false)
        {
            m_forms_Close.Add(form);
        }

        bool _add = CheckElse_true_HeadUpForm_Close_true(form);
        if (_add == false)
        {
            HeadUpForm_Close(form);
        }
    }

    private bool CheckElse_true_HeadUpForm_Close_true(UIForm _form)
    {
        return true;
    }

    private void HeadUpForm_Close(UIForm _form)
    {
    }


    /// <summary>
    /// The form must not be null, since GetType is called on it. It is removed from both state
    /// lists and from its type list, then its UIObject is destroyed by Unity at the end of the
    /// frame.
    /// </summary>
    internal void __uiForm_Delete(UIForm form)
    {
        if (m_forms_Open.Contains(form) == true)
        {
            m_forms_Open.Remove(form);
        }

        if (m_forms_Close.Contains(form) == true)
        {
            m_forms_Close.Remove(form);
        }

        List<UIForm> _typeList = null;
        if (formsByType.TryGetValue(form.GetType(), out _typeList))
        {
            _typeList.Remove(form);
        }

        UnityEngine.Object.Destroy(form.UIObject);
    }

    /// <summary>
    /// Holds a local position, rotation and scale captured together so they can be restored as one.
    /// </summary>
    struct PTM
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }

    PTM SaveUIPosition(Transform _target)
    {
        return new PTM
        {
            position = _target.localPosition,
            rotation = _target.localRotation,
            scale = _target.localScale,
        };
    }
    
    void SetUIPosition(Transform target, PTM initial)
    {
        target.localPosition = initial.position;
        target.localRotation = initial.rotation;
        target.localScale = initial.scale;
    }


    /// <summary>
    /// Scans every type list in dictionary order and returns the first form whose UIObject name
    /// matches case-insensitively; null entries are skipped.
    /// </summary>
    public UIForm FindForm(string _uiFormName = "")
    {
        string _formNameLower = _uiFormName.ToLower();
        foreach (KeyValuePair<Type, List<UIForm>> item in formsByType)
        {
            List<UIForm> _value = item.Value;
            foreach (UIForm form in _value)
            {
                if (form == null)
                {
                    continue;
                }

                if (form.UIObject.name.ToLower() == _formNameLower)
                {
                    return form;
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Looks only at forms registered under exactly T. With an empty or null name it returns the
    /// first form of T, so if two are registered it returns the one added first.
    /// </summary>
    public T FindForm<T>(string _uiFormName = "") where T : UIForm
    {
        List<UIForm> _formList = null;
        if (formsByType.TryGetValue(typeof(T), out _formList) == false)
        {
            return null;
        }

        if (_formList.Count == 0)
        {
            return null;
        }

        if (string.IsNullOrEmpty(_uiFormName) == true)
        {
            return _formList[0] as T;
        }

        string _matchUIObjectName = _uiFormName.ToLower();
        foreach (UIForm form in _formList)
        {
            if (form == null)
            {
                continue;
            }

            if (form.UIObject.name.ToLower() == _matchUIObjectName)
            {
                return form as T;
            }
        }

        return null;
    }


    /// <summary>
    /// Returns null when no form of T was ever registered. Otherwise it returns the live list, so
    /// changes to it affect later lookups.
    /// </summary>
    public List<UIForm> GetFormList<T>() where T : UIForm
    {
        List<UIForm> _formList = null;
        formsByType.TryGetValue(typeof(T), out _formList);

        return _formList;
    }


    /// <summary>
    /// Reuses a registered form of T with that name. Otherwise it creates and registers a new one,
    /// returning null if the UI object cannot be created.
    /// </summary>
    public T GetOrLoadForm<T>(string _uiFormName, string _parentName = "UI Root") where T : UIForm, new()
    {
        T _form = FindForm<T>(_uiFormName);
        if (_form == null)
        {
            GameObject _uiObject = CreateUIObject(_uiFormName, _parentName);
            if (_uiObject == null)
            {
                return _form;
            }

            _form = CreateForm<T>(_uiObject);
        }

        return _form;
    }

    /// <summary>
    /// __Init runs on every call, including when an existing form is reused.
    /// </summary>
    public T OpenForm<T>(string _uiFormName, string _parentName = "UI Root") where T : UIForm, new()
    {
        T _form = GetOrLoadForm<T>(_uiFormName, _parentName);
        if (_form == null)
        {
            Debug.LogError(string.Format("UIObject Load Failed --- {0}", _uiFormName));
            return _form;
        }

        _form.__Init();
        return _form;
    }

    /// <summary>
    /// Finds the form by name within T and closes it through the release path.
    /// </summary>
    public T ReleaseForm<T>(string _uiFormName = "") where T : UIForm
    {
        T _form = FindForm<T>(_uiFormName);
        if (_form == null)
        {
            return null;
        }

        __uiForm_closeRelease(_form);

        return _form;
    }


    public UIForm ReleaseForm(string _uiFormName = "")
    {
        UIForm _form = FindForm(_uiFormName);
        if (_form == null)
        {
            return null;
        }

        __uiForm_closeRelease(_form);
        return _form;
    }


    /// <summary>
    /// Calls __uiForm_close directly, while the generic overload below goes through the form's own
    /// Close.
    /// </summary>
    public UIForm CloseForm(string _uiFormName = "")
    {
        UIForm _form = FindForm(_uiFormName);
        if (_form == null)
        {
            return null;
        }

        __uiForm_close(_form);
        return _form;
    }

    public T CloseForm<T>(string _uiFormName = "") where T : UIForm
    {
        T _form = FindForm<T>(_uiFormName);
        if (_form == null)
        {
            return null;
        }

        _form.Close();

        return _form;
    }

    /// <summary>
    /// __uiForm_close changes only the open and closed lists, not the type list enumerated here.
    /// </summary>
    public void ClearAllCurrentForms<T>() where T : UIForm
    {
        List<UIForm> _formList = null;
        if (formsByType.TryGetValue(typeof(T), out _formList) == false)
        {
            return;
        }

        foreach (UIForm item in _formList)
        {
            __uiForm_close(item);
        }
    }

    /// <summary>
    /// Copies every form first because __uiForm_Delete removes entries from the type lists being
    /// enumerated. Deleting during that enumeration would throw InvalidOperationException. The type
    /// keys remain, with empty lists.
    /// </summary>
    public void DeleteAllForms()
    {
        List<UIForm> _useOnceList = new List<UIForm>();
        foreach (KeyValuePair<Type, List<UIForm>> item in formsByType)
        {
            foreach (UIForm _form in item.Value)
            {
                _useOnceList.Add(_form);
            }
        }

        foreach (UIForm _form in _useOnceList)
        {
            __uiForm_Delete(_form);
        }
    }

    /// <summary>
    /// Keeps forms whose UIObject name equals one of exceptForms exactly; this check is
    /// case-sensitive, unlike FindForm.
    /// </summary>
    public void DeleteFormsExcept(string[] exceptForms)
    {
        List<UIForm> _useOnceList = new List<UIForm>();
        bool ex = false;

        foreach (KeyValuePair<Type, List<UIForm>> item in formsByType)
        {
            foreach (UIForm _form in item.Value)
            {
                foreach (var exString in exceptForms)
                {
                    if (_form.UIObject.name == exString)
                    {
                        ex = true;
                        break;
                    }
                }
                if (ex)
                {
                    // Resets the flag so the next form is checked afresh.
                    ex = false;
                    continue;
                }
                _useOnceList.Add(_form);
            }
        }

        foreach (UIForm _form in _useOnceList)
        {
            __uiForm_Delete(_form);
        }
    }

    /// <summary>
    /// Acts on the first registered form of T only.
    /// </summary>
    public T RefreshForm<T>() where T : UIForm
    {
        T _form = FindForm<T>(string.Empty);

        if (_form != null)
        {
            _form.DestorySelfForm();
        }

        return _form;
    }

    public T ActivateForm<T>() where T : UIForm
    {
        T _form = FindForm<T>(string.Empty);

        if (_form != null)
        {
            _form.Activate();
        }

        return _form;
    }

    /// <summary>
    /// Removes the first form of T from its type list only. The open and closed lists keep it, and
    /// its object is not destroyed. Returns true when there is nothing to remove.
    /// </summary>
    public bool RemoveFirstForm<T>() where T : UIForm
    {
        List<UIForm> _formList = GetFormList<T>();
        if (_formList != null && 0 < _formList.Count)
        {
            int _index = 0;
            return _formList.Remove(_formList[_index]);
        }

        return true;
    }

	public void Reset()
	{
		ClearAllOpenForms();
	}

	/// <summary>
	/// Closes from the end because __uiForm_close removes index i from m_forms_Open, which leaves
	/// the lower indices still to be visited unchanged. Hidden forms make __uiForm_close return
	/// early and stay in the list.
	/// </summary>
	public void ClearAllOpenForms()
	{
		if (m_forms_Open.Count == 0) return;

		for(int i = m_forms_Open.Count - 1; 0 <= i; --i)
		{
			if(m_forms_Open[i] == null)
			{
				Debug.LogError("왜 NULL일까?");
				continue;
			}
			__uiForm_close(m_forms_Open[i]);
		}
	}

    /// <summary>
    /// Counts open forms whose UIType is UI_POPUP. Entries are not checked for null here.
    /// </summary>
    public int CountPopups()
    {
        int popupCount = 0;
        for (int i = 0; i < m_forms_Open.Count; ++i)
        {
            if (m_forms_Open[i].UIType == UIForm.UIFormType.UI_POPUP)
            {
                popupCount++;
            }
        }
        return popupCount;
    }
    public int OpenFormCount()
    {
        return m_forms_Open.Count;
    }

    public int ClosedFormCount()
    {
        return m_forms_Close.Count;
    }

    /// <summary>
    /// Only the newest open form is checked. If it is not a popup, nothing closes, even when older
    /// popups are open.
    /// </summary>
    public void CloseTopPopup()
    {
        if (m_forms_Open.Count <= 0)
        {
            return;
        }

        var latestOpenUI = m_forms_Open[m_forms_Open.Count - 1];
        if (latestOpenUI.UIType == UIForm.UIFormType.UI_POPUP)
        {
            latestOpenUI.Close();
        }
    }

    private void OnHotKey()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseTopPopup();
        }
    }

	/// <summary>
	/// The prefab is instantiated even when it is not a GameObject; the cast then gives null and an
	/// error is logged. The name search over registered forms only decides whether an error is
	/// logged. The new instance is returned either way, without being parented or registered.
	/// </summary>
	public GameObject InstantiateUIObject(string objectName, UnityEngine.Object objectPrefab)
	{
        GameObject newObject = UnityEngine.Object.Instantiate(objectPrefab) as GameObject;
        if (newObject == null)
        {
            Debug.LogError(string.Format("Fail To Create : {0}.", objectPrefab));
            return null;
        }

        GameObject prefabObject = null;
        foreach (KeyValuePair<Type, List<UIForm>> item in formsByType)
        {
            for (int i = 0; i < item.Value.Count; ++i)
            {
                if (item.Value[i].UIObject.name.ToLower() == objectName.ToLower())
                {
                    prefabObject = item.Value[i].UIObject;
                }
            }
        }

        if (prefabObject == null)
        {
            Debug.LogError(string.Format("Prefab Loading Error : {0}", objectName));
        }

        return newObject;
	}


	/// <summary>
	/// Registers an existing form and runs its hooks; null is ignored.
	/// </summary>
	public void AddForm(UIForm _form)
	{
        if (_form == null) return;

        _uiForm_Add(_form);
	}

    /// <summary>
    /// Places the form against parentTarget before __Init runs.
    /// </summary>
    public T OpenFormAt<T>(string _uiFormName, GameObject parentTarget, string parentName = "UI Root") where T : UIForm, new()
    {
        T _form = GetOrLoadForm<T>(_uiFormName, parentName);
        if (_form == null)
        {
            Debug.LogError(string.Format("UIObject Load Failed --- {0}", _uiFormName));
            return _form;
        }

        SetUIPosition(_form.transform, parentTarget.transform);
        _form.__Init();
        return _form;
    }

    /// <summary>
    /// Always creates a new instance and runs the hooks itself, without _uiForm_Add. Such forms are
    /// in neither formsByType nor the open or closed lists, so lookups, Escape handling and
    /// ClearAllOpenForms do not reach them.
    /// </summary>
    public T CreateFormUnder<T>(string _uiFormName, GameObject parent, string _parentName = "UI Root") where T : UIForm, new()
    {
        T _form = default(T);

        #region Modify_UIObject

        GameObject _uiObject = CreateUIObject(_uiFormName, _parentName);
        if (_uiObject == null)
        {
            return _form;
        }

        _form = _uiObject.AddComponent<T>();

        if (_form == null)
        {
            return null;
        }

        #endregion

        #region Set_ParentPositionInfo
        ActivationHelper.SetLayerRecursively(_form.UIObject, true);
        _form.m_Manager = this;

        _form.OnInit();
        _form.OnDisplay();
        _form.EnterUIHook();
        _form.OnRefresh();
        #endregion

        #region Match_EnvironmentalPosition
        SetUIPosition(_form.transform, parent.transform);
        #endregion

        return _form;
    }

    /// <summary>
    /// Moves transform onto the Default layer and aligns it with the main camera. It then anchors
    /// the form at the parent's "DM_Headup" child, or next to the parent if that child is missing.
    /// </summary>
    private void SetUIPosition(Transform transform, Transform parent)
    {
        if (transform == null || parent == null)
        {
            return;
        }

        if (transform.gameObject.layer != LayerMask.NameToLayer("Default"))
        {
            TransformHelper.SetLayerByName(transform, "Default");
        }

        Transform headUp = TransformHelper.FindChildByName(parent, "DM_Headup");

        transform.forward = Camera.main.transform.forward;


        // The bool conversion uses Unity's existence check, so a destroyed head-up object counts
        // as missing.
        if (!(bool) headUp)
        {
            Debug.LogWarning("Not found Building's Head for UI");
            transform.parent = parent;
            // transform.forward is a world-space direction used here as a local offset; for
            // forward (0,0,1), localPosition becomes (0,0,-4).
            transform.localPosition = transform.forward * -4;
        }
        else
        {
            // The form is detached to the scene root so the world position of the head-up point
            // can be copied directly.
            transform.parent = null;
            transform.position = headUp.position;
        }
    }

    /// <summary>
    /// If a Refresh call opens or closes a form, m_forms_Open changes during this enumeration and
    /// the foreach throws InvalidOperationException.
    /// </summary>
    public void RefreshOpenForms()
    {
        foreach (var item in m_forms_Open)
        {
            item.Refresh();
        }
    }
}
