/*
 * Keeps a static list of components registered with a UIPanel. ApplyRenderQueueToAll sets each
 * one's material render queue to its panel's startingRenderQueue, so the mesh draws at the panel's
 * queue. RegisterPanel adds a component once, and OnDestroy removes it.
 */
using UnityEngine;
using System.Collections.Generic;
public class DAPUISpineComponent : MonoBehaviour
{
    static List<DAPUISpineComponent> SpineComponentList = new List<DAPUISpineComponent>();
    private UIPanel m_Panel;
    private MeshRenderer m_MeshRenderer;
    private int renderQueueID;
    void Awake()
    {
        m_MeshRenderer = GetComponent<MeshRenderer>();
    }

    void OnDestroy()
    {
        m_Panel = null;
        if (SpineComponentList.Contains(this))
        {
            SpineComponentList.Remove(this);
        }
    }

    void ApplyRenderQueue()
    {
        // Unity's implicit bool is false for null or destroyed objects, so components whose panel
        // or renderer is gone are skipped. The queue is written only when it differs.
        if (m_Panel && m_MeshRenderer)
        {
            renderQueueID = m_Panel.startingRenderQueue;
            if (m_MeshRenderer.material.renderQueue != renderQueueID)
                m_MeshRenderer.material.renderQueue = renderQueueID;
        }
    }
    public void RegisterPanel(UIPanel panel)
    {
        m_Panel = panel;
        if (!SpineComponentList.Contains(this))
        {
            SpineComponentList.Add(this);
        }
    }

    public static void ApplyRenderQueueToAll()
    {
        if (SpineComponentList.Count!=0)
        {
            for (int i = 0; i < SpineComponentList.Count; i++)
            {
                if (SpineComponentList[i] != null)
                    SpineComponentList[i].ApplyRenderQueue();
            }
        }
    }
}
