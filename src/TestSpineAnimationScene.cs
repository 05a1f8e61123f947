/*
 * Spawns one copy of a Spine skeleton prefab for previewing animations and skins. Update pushes
 * the inspector alpha and flip settings to the live skeleton every frame. Each Spawn destroys the
 * previous copy and caches its skin names. Play and skin calls do nothing until a skeleton exists.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class TestSpineAnimationScene : MonoBehaviour
{
	public SkeletonAnimation		SkeletonPrefab;
	public bool						Loop;
	public bool						ResetOnPlay;
	public bool						FlipX;
	public bool						FlipY;
	private SkeletonAnimation		m_SkeletonAnimation;
	/// <summary>
	/// Skin names cached by Spawn; this stays null before the first successful spawn.
	/// </summary>
	private string[]				skins;

	[Range(0f, 1f)]
	public float Alpha = 1;

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (m_SkeletonAnimation != null)
		{
			// Alpha is limited to 0 to 1, so the lerp returns Alpha itself; inspector changes take
			// effect on the next frame.
			m_SkeletonAnimation.skeleton.A			= Mathf.Lerp(0, 1, Alpha);
			m_SkeletonAnimation.skeleton.FlipX		= FlipX               		;
			m_SkeletonAnimation.skeleton.FlipY		= FlipY						;
		}
	}

	public void Spawn()
	{
		// Any earlier copy is destroyed first, so only one skeleton exists at a time.
		DespawnSkeleton();
		if (SkeletonPrefab == null)
		{
			return;
		}

		m_SkeletonAnimation = Instantiate(SkeletonPrefab).GetComponent<SkeletonAnimation>();
		if (m_SkeletonAnimation == null)
		{
			return;
		}

		// This local hides the field; the field is filled through this.skins.
		ItemList<SkeletonContext> skins = m_SkeletonAnimation.state.Data.SkeletonData.Skins;

		this.skins = new string[skins.Count];

		for (int i = 0; i < skins.Count; i++)
		{
			this.skins[i] = skins.Items[i].Name;
		}
	}

	public void DespawnSkeleton()
	{
		if (m_SkeletonAnimation != null)
		{
			GameObject.Destroy(m_SkeletonAnimation.gameObject);
			m_SkeletonAnimation = null;
		}
	}

	public SkeletonData GetSkeletonData()
	{
		if (m_SkeletonAnimation == null)
		{
			return null;
		}

		return m_SkeletonAnimation.state.Data.SkeletonData;
	}

	public string[] GetSkinNames()
	{
		return skins;
	}

	public void PlayAnimation(AnimationLibrary.Animation animation)
	{
		if (m_SkeletonAnimation == null)
		{
			return;
		}
		
		if (ResetOnPlay)
		{
			// Returns bones and slots to the setup pose, so no pose is left over from the previous
			// animation.
			m_SkeletonAnimation.Skeleton.SetToSetupPose();
		}

		// Replaces whatever is playing on track 0.
		m_SkeletonAnimation.state.SetAnimation(0, animation, Loop);
	}

	public void SetSkin(SkeletonContext skin)
	{
		if (m_SkeletonAnimation == null)
		{
			return;
		}

		m_SkeletonAnimation.skeleton.SetSkin(skin);
	}
}
