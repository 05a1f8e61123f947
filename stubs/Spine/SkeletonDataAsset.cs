// Stand-in for Spine's SkeletonDataAsset: hands out one placeholder SkeletonData.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
		SkeletonData data;

		public SkeletonData GetSkeletonData(bool quiet)
		{
			return data ?? (data = new SkeletonData());
		}
	}
}
