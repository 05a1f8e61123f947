/*
 * Manages one Unity VideoPlayer built from the prefab at the dialog scriptable's VideoPlayerPath.
 * A DAPUIVideoComponent ties it to an NGUI panel. Load destroys any previous instance, builds a
 * new one, sets its panel, layer and parent, and then starts preparing the clip. ApplyVideoSize
 * and IsPrepared succeed only after that preparation finishes, and Release destroys everything.
 * Most methods do nothing when no player is loaded, but SetParent, SetPanel and SetLayer(int) need
 * Load to have run first.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoPlayer2
{
	private VideoPlayer	videoPlayer;
	private DAPUIVideoComponent	videoComponent;

	public void Load(string clipPath, UIPanel panel, GameObject parent = null)
	{
		// Releasing first makes a repeated Load destroy the previous player object instead of
		// leaving it in the scene.
		Release();

		DlgScriptable	dlgScriptable = PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();
		GameObject		prefab = UiHelper.LoadResource<GameObject>(dlgScriptable.VideoPlayerPath);
		videoPlayer = Object.Instantiate<GameObject>(prefab).GetComponent<VideoPlayer>();
		videoPlayer.clip = UiHelper.LoadResource<VideoClip>(clipPath);
		videoComponent = videoPlayer.GetComponent<DAPUIVideoComponent>();

		// Adds the component when the prefab lacks one, so SetPanel below always has a component
		// to assign.
		if( videoComponent == null )
		{
			videoComponent = videoPlayer.gameObject.AddComponent<DAPUIVideoComponent>();
		}

		SetPanel(panel);
		SetParent(parent);
		// Prepare only starts loading the clip, so IsPrepared stays false for a while after Load
		// returns.
		videoPlayer.Prepare();
	}

	public void Release()
	{
		if( videoComponent != null )
		{
			Object.Destroy(videoComponent);
			videoComponent = null;
		}

		if( videoPlayer != null )
		{
			Object.Destroy(videoPlayer.gameObject);
			videoPlayer = null;

			// This runs only after a player was destroyed. Unity then frees any assets that
			// nothing references any more, such as the released clip.
			Resources.UnloadUnusedAssets();
		}
	}

	public bool ApplyVideoSize()
	{
		if( IsPrepared() == false )
		{
			return false;
		}

		// Uses texture pixel size as the scale, so a 1280×720 texture gives a localScale of (1280,
		// 720, 1).
		videoPlayer.transform.localScale = new Vector3(videoPlayer.texture.width, videoPlayer.texture.height, 1);
		return true;
	}

	public void Play(bool loop)
	{
		if( videoPlayer == null )
		{
			return;
		}

		videoPlayer.Play();
		videoPlayer.isLooping = loop;
	}

	public void Stop()
	{
		if( videoPlayer != null )
		{
			videoPlayer.Stop();
		}
	}

	public void SetLooping(bool loop)
	{
		if( videoPlayer != null )
		{
			videoPlayer.isLooping = loop;
		}
	}

	public float GetLength()
	{
		if( videoPlayer == null )
		{
			// Returns 0 when nothing is loaded. Otherwise the clip length, a double in seconds, is
			// narrowed to float.
			return 0.0f;
		}

		return (float)videoPlayer.clip.length;
	}

	public void SetPosition(Vector3 position)
	{
		if( videoPlayer == null )
		{
			return;
		}

		videoPlayer.transform.position = position;
	}

	public void SetParent(GameObject parent)
	{
		if( parent == null )
		{
			// With no parent given, the player goes under the first UIRoot in UIRoot.list. Passing
			// false keeps its local position, rotation and scale.
			videoPlayer.transform.SetParent(UIRoot.list[0].transform, false);
		}
		else
		{
			videoPlayer.transform.SetParent(parent.transform, false);
		}
	}

	public void SetPanel(UIPanel panel)
	{
		videoComponent.TargetPanel = panel;

		// A null panel falls back to the NGUI layer. Otherwise the video takes the panel's own
		// layer.
		int		layer = panel != null ? panel.gameObject.layer : LayerUtility.GetLayer(LayerUtility.LayerKind.NGUI);
		SetLayer(layer);
	}

	public void SetLayer(LayerUtility.LayerKind layerKind)
	{
		if( videoPlayer == null )
		{
			return;
		}

		TransformHelper.SetLayer(videoPlayer.transform, LayerUtility.GetLayer(layerKind));
	}

	public void SetLayer(int layer)
	{
		TransformHelper.SetLayer(videoPlayer.transform, layer);
	}

	public void SetActive(bool active)
	{
		if( videoPlayer == null )
		{
			return;
		}

		videoPlayer.gameObject.SetActive(active);
	}

	public bool IsActive()
	{
		if( videoPlayer == null )
		{
			return false;
		}

		// activeSelf reads only this object's own flag, so it can be true while an inactive parent
		// hides the object.
		return videoPlayer.gameObject.activeSelf;
	}

	public bool IsPlaying()
	{
		return videoPlayer != null && videoPlayer.isPlaying;
	}

	public bool IsPrepared()
	{
		return videoPlayer != null && videoPlayer.isPrepared;
	}
}
