// Stand-in for Spine's ExposedList<T> (ItemList<T> in the game): a list whose backing array is open to callers.
public class ItemList<T>
{
	public T[] Items = new T[0];
	public int Count;

	public void Clear(bool clearArray)
	{
		if (clearArray)
			System.Array.Clear(Items, 0, Items.Length);
		Count = 0;
	}

	public void EnsureCapacity(int min)
	{
		if (Items.Length < min)
			System.Array.Resize(ref Items, System.Math.Max(min, Items.Length * 2));
	}

	internal void Add(T item)
	{
		EnsureCapacity(Count + 1);
		Items[Count++] = item;
	}
}
