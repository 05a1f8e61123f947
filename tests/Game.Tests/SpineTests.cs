using Spine.Unity;
using UnityEngine;
using Xunit;

// The Spine test scene spawns its skeleton prefab and plays the chosen animation; the animation runs over game time to its end.
public class SpineTests
{
	[Fact]
	public void TestSceneAnimationPlaysOnceToItsEnd()
	{
		Engine.Reset();
		SkeletonAnimation prefab = new GameObject("Hero").AddComponent<SkeletonAnimation>();
		TestSpineAnimationScene scene = new GameObject("SpineTest").AddComponent<TestSpineAnimationScene>();
		scene.SkeletonPrefab = prefab;
		scene.Alpha = 0.5f;
		scene.Spawn();
		SkeletonAnimation spawned = GameObject.Find("Hero(Clone)").GetComponent<SkeletonAnimation>();
		int completions = 0;
		spawned.state.Complete += entry => completions++;

		scene.PlayAnimation(scene.GetSkeletonData().FindAnimation("attack"));
		Engine.Run(3f);

		Assert.Equal(1, completions);
		Assert.True(spawned.state.GetCurrent(0).IsComplete);
		Assert.Equal(0.5f, spawned.skeleton.A);
	}
}
