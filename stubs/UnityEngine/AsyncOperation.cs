// Stand-in for Unity's AsyncOperation: finished at once (no loading happens in the background).
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		Action<AsyncOperation> done;
		public bool isDone { get; internal set; } = true;
		public float progress => isDone ? 1f : 0f;
		public event Action<AsyncOperation> completed
		{
			add { if (isDone) value(this); else done += value; }
			remove { done -= value; }
		}
		internal void Finish() { isDone = true; done?.Invoke(this); done = null; }
	}
}
