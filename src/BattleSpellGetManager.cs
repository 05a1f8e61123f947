/*
 * Keeps a reusable set of SpellGetComponent objects under this manager. CreateSpellGetList builds
 * a fixed number of them on fresh GameObjects and parks each one through ReturnSpellGet.
 * TakeSpellGet activates and hands out the first one whose isActive is false, and ReturnSpellGet
 * hides it again. Handed-out objects stay in the list, so the isActive flag, not list membership,
 * marks which ones are in use.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class BattleSpellGetManager : PELRINEXMonoSingleton<BattleSpellGetManager>
{
    private List<SpellGetComponent> pSpellGetObjList = new List<SpellGetComponent>();

    protected override void OnSingletonDestroy()
    {
        DestroyAll();
    }
    
    public void CreateSpellGetList(int pCreateCount)
    {
        // Rebuilding destroys every earlier object first, including ones currently handed out.
        DestroyAll();
        
        for (int i = 0; i < pCreateCount; i++)
        {
            SpellGetComponent sSpellGetComponent = new GameObject("SpellGet", typeof(SpellGetComponent)).GetComponent<SpellGetComponent>();
            ReturnSpellGet(sSpellGetComponent);
        }
    }
    
    public void ReturnSpellGet(SpellGetComponent pSpellGet)
    {
        if (pSpellGet == null)
        {
            return;
        }
        
        // Returning always hides and reparents the object, but adds it to the list only if it is
        // not already there.
        pSpellGet.StopAndHide();
        pSpellGet.SetParentTransform(transform, false);
	    
            
        for (int i = 0; i < pSpellGetObjList.Count; i++)
        {
            if (pSpellGetObjList[i].Equals(pSpellGet))
            {
                return;
            }
        }
        
        pSpellGetObjList.Add(pSpellGet);
    }
    
    public SpellGetComponent TakeSpellGet()
    {
        // Draws the first inactive entry in list order; when all are active it logs the list size
        // and returns null.
        for (int i = 0; i < pSpellGetObjList.Count; i++)
        {
            if (pSpellGetObjList[i].isActive == false)
            {
                pSpellGetObjList[i].Activate();
                return pSpellGetObjList[i];
            }
        }
        string pErrorInfo = string.Format("{0} 카운트를 초과 하였습니다", pSpellGetObjList.Count);
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.SetError(ErrorProcessManager.ErrorCategory.Unknown, pErrorInfo);
        return null;
    }

    public void DestroyAll()
    {
        if (pSpellGetObjList.Count != 0)
        {
            for (int i = 0; i < pSpellGetObjList.Count; i++)
            {
                if (pSpellGetObjList[i] != null && pSpellGetObjList[i].gameObject != null)
                {
                    Destroy(pSpellGetObjList[i].gameObject);
                    pSpellGetObjList[i] = null;
                }
            }
            pSpellGetObjList.Clear();
        }
    }
}
