/*
 * Wraps a list of RecordReference items with add, count, clear and a lookup that returns null past
 * the end.
 */
using System.Collections.Generic;

public class RecordList
{
    public List<RecordReference> items = new List<RecordReference>();

    public void Add(RecordReference item)
    {
        items.Add(item);
    }

    public RecordReference Get(int index)
    {
        // An index at or past the end returns null instead of throwing. A negative index still
        // reaches the list indexer and throws.
        if (items.Count > index)
        {
            return items[index];
        }

        return null;
    }

    public int Count()
    {
        return items.Count;
    }

    public void Clear()
    {
        items.Clear();
    }
}
