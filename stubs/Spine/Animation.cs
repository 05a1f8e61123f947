// Stand-in for Spine's Animation (AnimationLibrary.Animation in the game): a placeholder with no timelines that lasts a fixed short time.
namespace AnimationLibrary
{
	public class Animation
	{
		internal const float Duration = 1f;

		public string Name { get; private set; }

		public Animation(string name)
		{
			Name = name;
		}

		// The blend and direction are the game's MixBlend and TransitionDirection; a placeholder with no timelines reads neither.
		public void Apply(SkeletonHandle skeleton, float lastTime, float time, bool loop, ItemList<SkeletonEvent> events, float alpha, System.Enum blend, System.Enum direction)
		{
		}

		// Index of the first key (keys are step floats apart, time first) whose time is later than target.
		public static int BinarySearch(float[] values, float target, int step)
		{
			int low = 0, high = values.Length / step - 1;
			while (low < high)
			{
				int mid = (low + high) / 2;
				if (values[mid * step] > target)
					high = mid;
				else
					low = mid + 1;
			}
			return low * step;
		}
	}
}
