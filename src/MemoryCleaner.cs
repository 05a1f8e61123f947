using System;

public class MemoryCleaner
{
	/// <summary>
	/// Grid settings: whether a grid clears memory, and after how many relocated items.
	/// </summary>
	[Serializable]
	public class MemoryCleanData
	{
		public bool _useMemoryClear;

		public int _clearMeoryRollingDataCount;
	}
}
