// Stand-in for Spine's SkeletonAnimation: each frame its Update advances the animation state by the game's frame time.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : SkeletonRenderer
	{
		SpineStateEvents madeState;

		public SpineStateEvents state
		{
			get { return madeState ?? (madeState = new SpineStateEvents(new AnimationStateData(skeleton.data))); }
		}

		void Update()
		{
			if (madeState != null)
				madeState.Update(Time.deltaTime);
		}
	}
}
