/*
 * Loads the Spine background layers for a stage from the stage's tags and parents them under this
 * manager on the background layer. GetTotalBonePosition reads a bone from the first layer, so
 * LoadBackground must run first. DestroyBackgrounds frees the layer and particle slots before each
 * load and on teardown.
 */
using PELRINEX.Libs;
using Spine.Unity;
using UnityEngine;

public class BattleBackgroundManager : PELRINEXMonoSingleton<BattleBackgroundManager>
{
	private SkeletonAnimation[] skeletonAnimation = new SkeletonAnimation[2];

	private ParticleSystem[] _flushParticle = new ParticleSystem[1];

	private readonly string _flushName = "Idle";

	private readonly string _flushSpineJointTotal = "Total";

	protected override void OnSingletonDestroy()
	{
		DestroyBackgrounds();
	}

	public void DestroyBackgrounds()
	{
		for (int i = 0; i < skeletonAnimation.Length; i++)
		{
			if (skeletonAnimation[i] != null)
			{
				UnityEngine.Object.Destroy(skeletonAnimation[i].gameObject);
				skeletonAnimation[i] = null;
			}
		}
		for (int j = 0; j < _flushParticle.Length; j++)
		{
			if (_flushParticle[j] != null)
			{
				UnityEngine.Object.Destroy(_flushParticle[j].gameObject);
				_flushParticle[j] = null;
			}
		}
	}

	public void LoadBackground(int stageNum)
	{
		DestroyBackgrounds();
		BattleBackgroundData stageClearData = Singleton<BattleBackgroundTable>.Instance.GetStageClearData(stageNum);
		string empty = string.Empty;
		GameObject original = null;
		// Tags must hold no more entries than the two slots in skeletonAnimation.
		for (int i = 0; i < stageClearData.Tags.Count; i++)
		{
			empty = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.BattleBackground, stageClearData.Tags[i]);
			original = UiHelper.LoadResource<GameObject>(empty);
			skeletonAnimation[i] = UnityEngine.Object.Instantiate(original).GetComponent<SkeletonAnimation>();
			skeletonAnimation[i].transform.SetParent(base.transform, false);
			// Each later tag sits 0.01 lower on z, so tag 0 gets +10 and tag 1 gets +9.99, which
			// keeps their depth order fixed.
			skeletonAnimation[i].transform.position += new Vector3(0f, 0f, 10f - (float)i * 0.01f);
			TransformHelper.SetLayer(skeletonAnimation[i].transform, LayerUtility.GetLayerIndex(LayerUtility.LayerKind.Background));
			// Track 0 loops the Idle animation.
			skeletonAnimation[i].state.SetAnimation(0, _flushName, loop: true);
		}
	}

	public Vector3 GetTotalBonePosition()
	{
		SkeletonAnimation skeletonAnimation = this.skeletonAnimation[0];
		Bone bone = skeletonAnimation.skeleton.FindBone(_flushSpineJointTotal);
		if (bone != null)
		{
			// The bone's WorldX and WorldY are mapped through this manager's transform; if the
			// bone is missing, the manager's own position is returned.
			return base.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY));
		}
		return base.transform.position;
	}
}
