// Stand-in for Spine's SkeletonRenderer: holds a skeleton made from its SkeletonDataAsset's data, or from placeholder data; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		SkeletonHandle madeSkeleton;

		public SkeletonHandle skeleton
		{
			get { return madeSkeleton ?? (madeSkeleton = new SkeletonHandle(skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData())); }
		}

		public SkeletonHandle Skeleton { get { return skeleton; } }
	}
}
