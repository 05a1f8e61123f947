// Stand-in for Spine's SkeletonRenderer: holds a skeleton made from placeholder data; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		SkeletonHandle madeSkeleton;

		public SkeletonHandle skeleton
		{
			get { return madeSkeleton ?? (madeSkeleton = new SkeletonHandle(new SkeletonData())); }
		}

		public SkeletonHandle Skeleton { get { return skeleton; } }
	}
}
