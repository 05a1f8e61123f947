/*
 * Wraps a list of objects owned by the caller and exposes its count and the list itself. Ranges
 * can be inserted or removed after bounds checks; a failed check logs an error and changes
 * nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataSource
{
    List<object> dataList = null;

    public DataSource(List<object> dataList)
    {
        this.dataList = dataList;
    }

    public int _TotalDataCount
    {
        get => dataList.Count;
        private set { }
    }

    public List<object> _TotalDataList
    {
        get => dataList;
        private set { }
    }

    public void InsertData(int index, List<object> items)
    {
        if (items == null || items.Count == 0)
            return;

        // An index equal to Count appends. With 4 items, index 5 is rejected.
        if (dataList.Count < index)
        {
            Debug.LogError($"Index is Error. Data Count : {dataList.Count}, Idx : {index}");
            return;
        }

        dataList.InsertRange(index, items);
    }

    public void RemoveData(int start, int count)
    {
        if (dataList == null || dataList.Count == 0)
            return;

        // Rejects ranges that run past the last item. With 5 items, start 3 and count 2 pass, but
        // count 3 fails.
        if (dataList.Count <= start + count - 1)
        {
            Debug.LogError($"Index is Error. Data idx Exceed : {dataList.Count}, Idx : {start}, count : {count}");
            return;
        }

        dataList.RemoveRange(start, count);
    }

}
