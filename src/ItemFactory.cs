/*
 * Creates the GridItem list for an InfinityGrid from one of two sources: a supplied array of
 * GameObjects, or enough copies of the configured prefab to fill the visible panel plus some
 * spare. Each static Create builds a short-lived factory around the grid and one source, then
 * calls BuildItems. BuildItems uses the supplied objects when there are any and otherwise falls
 * back to the prefab. Every item is scaled to one and deactivated. Supplied objects keep their
 * array index as the id, while prefab copies get -1.
 */
using System.Collections.Generic;
using SerializeInfo = ScrollGrid.SerializeInfo;

public class ItemFactory
{
    ScrollGrid.InfinityGrid grid = null;
    SerializeInfo info = null;
    object[] items;

    ItemFactory(ScrollGrid.InfinityGrid owner, SerializeInfo scrollInfo)
    {
        grid = owner;
        info = scrollInfo;
    }

    ItemFactory(ScrollGrid.InfinityGrid owner, object[] i_objs)
    {
        grid = owner;
        items = i_objs;
    }


    static public List<GridItem> Create(ScrollGrid.InfinityGrid owner,
        SerializeInfo scrollInfo)
    {
        ItemFactory tmp = new ItemFactory(owner, scrollInfo);
        return tmp.BuildItems();
    }

    static public List<GridItem> Create(ScrollGrid.InfinityGrid owner,
        object[] objs)
    {
        // A null or empty array returns null, not an empty list, so callers must handle null.
        if (null == objs || 0 >= objs.Length)
            return null;

        ItemFactory tmp = new ItemFactory(owner, objs);
        return tmp.BuildItems();
    }

    List<GridItem> BuildItems()
    {
        List<GridItem> list = new List<GridItem>();

        //  대입 데이터가 있으면 생성 한다.
        if (null != items && 0 < items.Length)
        {
            for (int i = 0; i < items.Length; i++)
            {
                UnityEngine.GameObject item = items[i] as UnityEngine.GameObject;

                // The array index becomes the item id, and the object keeps its current name.
                list.Add(CreateItem(i, item, item.name));
            }

            return list;
        }

        int count = CalcItemCount();

        for (int i = 0; i < count; i++)
        {
            list.Add(CreateItem(i));
        }
        return list;
    }

    //  obj 가 없다면 임의의 갯수를 생성한다.
    int CalcItemCount()
    {
        // Adds four spare lines of cells. For example, maxPerLine 3 adds 12 items beyond the
        // visible count.
        int spareCount = info.maxPerLine * 4;

        return CalcVisibleCount() + spareCount;
    }

    GridItem CreateItem(
        int index)
    {
        // Without a prefab, a GridItem with no object is still returned, so the list keeps its
        // full count.
        if (null == info.rollingObjPrefab)
        {
            UnityEngine.Debug.LogError(" ListGrid Rolling Obj Is NULL ");
            return new GridItem(null, -1);
        }

        UnityEngine.GameObject NGo =
            ActivationHelper.AddChild(
                grid.gameObject,
                info.rollingObjPrefab);
        NGo.transform.localScale = UnityEngine.Vector3.one;
        // The name joins the prefab name and the index, for example prefab "Cell" at index 5
        // becomes Cell_5.
        NGo.name = string.Format("{0}_{1}",
            info.rollingObjPrefab.name,
            index);
        NGo.SetActive(false);

        return new GridItem(NGo, -1);
    }

    GridItem CreateItem(
        int id,
        UnityEngine.GameObject obj,
        string name)
    {
        obj.transform.parent = grid.transform;
        obj.transform.localScale = UnityEngine.Vector3.one;
        obj.name = name;
        obj.SetActive(false);

        return new GridItem(obj, id);
    }


    //  화면에 꽉차게 그려주기위한 갯수를 구한다.
    int CalcVisibleCount()
    {
        UIPanel panel = grid.gameObject.GetComponent<UIPanel>();

        // UIPanel 이 없다면 상위 컴포넌트 중에 존재하는 UIPanel 정보를 탐색한다 
        if (null == panel)
        {
            // Walks up the ancestors until one has a UIPanel. The body is empty because the lookup
            // and the step to the next parent both happen in the iterator clause.
            for (UnityEngine.Transform parentTr = grid.gameObject.transform.parent;
                null != parentTr && null == panel;
                panel = parentTr.gameObject.GetComponent<UIPanel>(), parentTr = parentTr.parent)
            {
                ;
            }
        }

        // Lines needed = ceil(clip extent / cell size) along the scroll axis. For example, a
        // vertical clip height of 500 with cells 120 high gives 5 lines, and maxPerLine 2 then
        // gives 10 items.
        int calc = info.arrangement == Axis.Vertical ?
             (int)UnityEngine.Mathf.Ceil(panel.baseClipRegion.w / info.cellHeight)
               : (int)UnityEngine.Mathf.Ceil(panel.baseClipRegion.z / info.cellWidth);

        return calc * grid.LayoutSettings.maxPerLine;
    }
}
