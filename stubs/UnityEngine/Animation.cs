// Stand-in for Unity's Animator and legacy Animation: they remember what was played; states last a short fixed time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length => 0.5f;
	}

	public struct AnimatorStateInfo
	{
		public float length => 0.5f;
		public float normalizedTime { get; internal set; }
	}

	public class Animator : Behaviour
	{
		public string playing { get; private set; }
		public void Play(string stateName) => playing = stateName;
		public void Rebind() => playing = null;
		public void Update(float deltaTime) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = 1f };
	}

	public class AnimationState
	{
		public AnimationClip clip { get; set; }
		public int layer { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		/// <summary>
		/// This always returns true and plays nothing. Unity's Animation.Play returns false when no
		/// clip has that name.
		/// </summary>
		public bool Play(string animation) => true;
		public void CrossFade(string animation) { }
		public IEnumerator GetEnumerator() => states.GetEnumerator();
	}
}
