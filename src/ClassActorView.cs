/*
 * Builds and drives one on-screen marker: Create loads a prefab from the path in the battle
 * scriptable, instantiates it, and keeps the element and role sprites found under its "Group_Role"
 * child, which SetRole then fills with icon names. Every other method uses root, so Create must
 * succeed before they are called. SetPosition adds the prefab's own position as an offset.
 * Activate and Deactivate set both flags, while Show and Hide change only isDisplay.
 */
using PELRINEX.Libs;

using UnityEngine;

public class ClassActorView
{
    private GameObject root;
    private UISprite elementSprite;
    private UISprite roleSprite;
    private Vector3 positionOffset = Vector3.zero;

    public bool isActive { get; private set; }
    public bool isDisplay { get; private set; }

    public void Create()
    {
        // Destroys any earlier instance first, so calling Create again replaces the view instead
        // of leaving a second copy in the scene.
        Release();
        var scriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        // Without a scriptable, or with an empty path below, no view is built and root stays null.
        if (scriptable == null)
        {
            return;
        }
        string path = scriptable.CompanionClassPath;

        if (string.IsNullOrEmpty(path))
        {
            string message = string.Format("리소스 경로가 없습니다");
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
            return;
        }

        GameObject prefab = UiHelper.LoadResource<GameObject>(path);
        root = UnityEngine.Object.Instantiate(prefab);

        elementSprite = root.transform.Find("Group_Role/Sprite_Element").GetComponent<UISprite>();
        roleSprite = root.transform.Find("Group_Role/Sprite_Role").GetComponent<UISprite>();

        // Read from the prefab asset, not the instance, so the offset is the position authored in
        // the prefab.
        positionOffset = prefab.transform.position;
    }

    public void Release()
    {
        if (root != null)
        {
            UnityEngine.Object.Destroy(root);
            root = null;
        }

        elementSprite = null;
        roleSprite = null;
    }

    public void SetRole(CompanionClass companionClass, ElementType elementType)
    {
        roleSprite.spriteName = Companion.GetClassIconPath(companionClass);
        elementSprite.spriteName = Companion.GetElementFramePath(elementType);
    }


    public void SetParent(Transform parent, bool worldPositionStays)
    {
        root.transform.SetParent(parent, worldPositionStays);
    }

    /// <summary>
    /// The world position is set first, then the offset is added in the parent's local space; e.g.
    /// a prefab authored at (0,1,0) ends one local unit above the given point.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        root.transform.position = position;
        root.transform.localPosition += positionOffset;
    }

    public Transform GetTransform()
    {
        return root.transform;
    }

    public void Activate()
    {
        root.SetActive(true);
        isActive = true;
        isDisplay = true;
    }

    public void Deactivate()
    {
        root.SetActive(false);
        isActive = false;
        isDisplay = false;
    }

    /// <summary>
    /// A hidden view keeps isActive true, so only Deactivate marks it fully inactive.
    /// </summary>
    public void Show()
    {
        root.SetActive(true);
        isDisplay = true;
    }

    public void Hide()
    {
        root.SetActive(false);
        isDisplay = false;
    }
}
