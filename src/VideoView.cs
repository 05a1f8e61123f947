/*
 * Wraps an instantiated prefab that carries a VideoPlayer. Load destroys any previous instance,
 * instantiates the prefab at the given path and begins preparing the video, which finishes later.
 * Until preparation finishes, UpdateScale returns false and leaves the scale as it is, so callers
 * poll it. Most members dereference the player or the instance, so Load must have succeeded first.
 * Show, Hide and the display variants keep the same isActive and isDisplay flags as the companion
 * view.
 */
using PELRINEX.Libs;
using System;
using UnityEngine;
using UnityEngine.Video;

public class VideoView
{
    #region Obfuscation Block

    private GameObject instance = null;
    private VideoPlayer videoPlayer = null;

    #endregion Obfuscation Block

    public VideoView() { }

    #region 변수

    public bool isActive { get; private set; }
    public bool isDisplay { get; private set; }

    #endregion 변수

    #region Init

    public void Load(string path)
    {
        Release();

        if (string.IsNullOrEmpty(path) == true)
        {
            var message = string.Format("리소스 경로가 없습니다");
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ShowError(ErrorProcessManager.ErrorCategory.ResourceLoad, message, 1);
            return;
        }

        var prefab = UiHelper.LoadResource<GameObject>(path);

        instance = UnityEngine.Object.Instantiate(prefab);
        videoPlayer = instance.GetComponent<VideoPlayer>();

        // Prepare finishes asynchronously, so the texture size is not available yet.
        videoPlayer.Prepare();
    }
    #endregion Init
    public void Release()
    {
        videoPlayer = null;
        if (instance != null)
        {
            UnityEngine.Object.Destroy(instance);
            instance = null;
        }
    }

    public bool UpdateScale()
    {
        if (IsPrepared() == false)
        {
            return false;
        }
        
        // One world unit per hundred pixels: a 1920x1080 texture gives a scale of (19.2, 10.8, 1).
        instance.transform.localScale = new Vector3((videoPlayer.texture.width * 0.01f), (videoPlayer.texture.height * 0.01f), 1);
        return true;
    }

    public void Play(string clipName, bool loop)
    {
        videoPlayer.Play();
    }

    public void QueuePlay(string clipName, bool loop)
    {
    }

    /// <summary>
    /// Length in seconds, or 0 when no clip is assigned.
    /// </summary>
    public float GetClipLength()
    {
        if(videoPlayer.clip != null)
        {
            return (float)videoPlayer.clip.length;
        }

        return 0f;
    }

    public bool IsPlaying()
    {
        return videoPlayer.isPlaying;
    }
    
    public bool IsPrepared()
    {
        return videoPlayer.isPrepared;
    }

    public void SetLayer(LayerUtility.LayerKind layerKind)
    {
        TransformHelper.SetLayerRecursively(instance.transform, LayerUtility.GetLayer(layerKind));
    }

    public void SetAlpha(float alpha)
    {

    }

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        instance.transform.SetParent(parent, worldPositionStays);
    }

    /// <summary>
    /// Unity uses targetCamera only when the player renders to a camera plane.
    /// </summary>
    public void SetTargetCamera(Camera camera)
    {
        videoPlayer.targetCamera = camera;
    }

    public Transform GetTransform()
    {
        return instance.transform;
    }

    public void Show()
    {
        instance.SetActive(true);
        isActive = true;
        isDisplay = true;
    }

    public void Hide()
    {
        instance.SetActive(false);
        isActive = false;
        isDisplay = false;
    }

    /// <summary>
    /// Activates the object without setting isActive.
    /// </summary>
    public void ShowDisplay()
    {
        instance.SetActive(true);
        isDisplay = true;
    }

    public void HideDisplay()
    {
        instance.SetActive(false);
        isDisplay = false;
    }
}
