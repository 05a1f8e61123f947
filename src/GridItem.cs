/*
 * Holds one grid cell's GameObject and its data index, plus an active flag that the constructor
 * sets to true.
 */
using UnityEngine;

public class GridItem 
{
    public GameObject Target;
    public int Index;

    // IsActive初期化値を必ず　true　にすること
    public bool IsActive;

    public GridItem (GameObject obj, int idx)
    {
        this.Target = obj;
        this.Index = idx;
        this.IsActive = true;
    }

}
