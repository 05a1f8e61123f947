/*
 * Downloads the image at url when the component starts and shows it on the UITexture on the same
 * GameObject, optionally resized to its pixel size.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UITexture))]
public class DownloadTexture : MonoBehaviour {
    public string url = "http://www.yourwebsite.com/logo.png";
    public bool PixelPerfect = true;

    Texture2D m_texture;

    IEnumerator Start()
    {
        WWW www = new WWW (url);
        yield return www;

        m_texture = www.texture;
        if (m_texture != null)
        {
            UITexture uiTex = GetComponent<UITexture>();
            uiTex.mainTexture = m_texture;
            if (PixelPerfect)
            {
                uiTex.MakePixelPerfect();
            }
        }
        www.Dispose();
    }

    private void OnDestroy()
    {
        if(m_texture != null)
        {
            // Textures created at runtime are not freed with the GameObject, so this one is
            // destroyed explicitly.
            Destroy(m_texture);
        }
    }
}
