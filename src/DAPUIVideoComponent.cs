/*
 * Keeps this mesh's material render queue equal to a UI panel's starting render queue, checking
 * once per frame after updates so the mesh draws in the panel's queue position.
 */
using UnityEngine;

public class DAPUIVideoComponent : MonoBehaviour
{
    public UIPanel      TargetPanel = null;

    private MeshRenderer m_meshRenderer = null;
    private int m_renderQueue = 0;
    // Use this for initialization
    void Start()
    {
        m_meshRenderer = GetComponent<MeshRenderer>();
    }

    void OnDestroy()
    {
        TargetPanel = null;
    }

    void LateUpdate()
    {
        if (null != TargetPanel)
        {
            m_renderQueue = TargetPanel.startingRenderQueue;
            // The value is written only when it differs, so unchanged frames skip the assignment.
            if (m_renderQueue != m_meshRenderer.material.renderQueue)
            {
                m_meshRenderer.material.renderQueue = m_renderQueue;
            }
        }
    }
}
