/*
 * Info panel attached under a quest actor. Awake caches four named child objects, Show and Hide
 * toggle the panel's own GameObject, and the actor calls AttachTo and SetWorldPosition to parent
 * and place it.
 */
using UnityEngine;

public class BattleQuestInfoComponent : MonoBehaviour
{
    private GameObject Object_TurnRepeat;
    private GameObject Object_TurnAfter;
    private GameObject Object_SkillCount;
    private GameObject Object_MaximumNum;
    
    /// <summary>
    /// Reports activeSelf, so it stays true even when a parent is inactive.
    /// </summary>
    public bool isActive { get { return gameObject.activeSelf; } }

    void Awake()
    {
        // Each child must exist under exactly these names; Find returns null otherwise and reading
        // gameObject from it throws.
        Object_TurnRepeat = transform.Find("Object_TurnRepeat").gameObject;
        Object_TurnAfter = transform.Find("Object_TurnAfter").gameObject;
        Object_SkillCount = transform.Find("Object_SkillCount").gameObject;
        Object_MaximumNum = transform.Find("Object_MaximumNum").gameObject;   
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void AttachTo(Transform transform, bool worldPositionStays)
    {
        gameObject.transform.SetParent(transform, worldPositionStays);
    }
    public void SetWorldPosition(Vector3 vector3)
    {
        gameObject.transform.position = vector3;
    }
}
