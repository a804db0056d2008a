/*
 * Keeps listed particle renderers and cover objects drawn in a parent canvas's sorting layer, just
 * above the canvas. Start copies the canvas's layer and order, and Update reapplies them whenever
 * either changes. Particles get the parent order plus one when or is 1, and otherwise the same
 * order. Each cover object gets a canvas, added if missing, with override sorting at the parent
 * order plus two, so covers draw above the particles.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReSortParticleLayer : MonoBehaviour
{
    public Canvas m_ParentCanvas;
    public List<ParticleSystemRenderer> m_ParticleList;
    public List<GameObject> m_CoverObjList;

    /// <summary>
    /// These hold the last parent layer and order applied, and Update compares against them to
    /// detect a change.
    /// </summary>
    string LayerName = string.Empty;
    int OrderInLayer = 0;

    string oldLayerName = string.Empty;
    int oldOrderInLayer = 0;

    public int or = 1;

    // Use this for initialization
    void Start()
    {
        // While there is no parent canvas, neither Start nor Update applies anything.
        if (m_ParentCanvas == null)
        {
            return;
        }
        LayerName = m_ParentCanvas.sortingLayerName;
        OrderInLayer = m_ParentCanvas.sortingOrder;

        foreach (ParticleSystemRenderer particle in m_ParticleList)
        {
            particle.sortingLayerName = LayerName;
            if (or == 1)
                particle.sortingOrder = OrderInLayer + 1;
            else
				particle.sortingOrder = OrderInLayer;
        }

        foreach (GameObject obj in m_CoverObjList)
        {
            Canvas childCanvas = obj.GetComponent<Canvas>();
            if (childCanvas == null)
            {
                childCanvas = obj.AddComponent<Canvas>();
            }
            childCanvas.overrideSorting = true;
            childCanvas.sortingLayerName = LayerName;
            // Example: a parent order of 10 gives particles 11, or 10 when or is not 1, and covers
            // 12.
            childCanvas.sortingOrder = OrderInLayer + 2;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_ParentCanvas == null || m_ParticleList == null)
        {
            return;
        }
        // Sorting is re-applied, by the same rules as in Start, when the parent's layer or order
        // changes.
        if (LayerName != m_ParentCanvas.sortingLayerName || m_ParentCanvas.sortingOrder != OrderInLayer)
        {
            LayerName = m_ParentCanvas.sortingLayerName;
            OrderInLayer = m_ParentCanvas.sortingOrder;

            foreach (ParticleSystemRenderer particle in m_ParticleList)
            {
                particle.sortingLayerName = LayerName;
                particle.sortingOrder = or == 1 ? OrderInLayer + 1 : OrderInLayer;
            }

            foreach (GameObject obj in m_CoverObjList)
            {
                Canvas childCanvas = obj.GetComponent<Canvas>();
                if (childCanvas == null)
                {
                    childCanvas = obj.AddComponent<Canvas>();
                }
                childCanvas.overrideSorting = true;
                childCanvas.sortingLayerName = LayerName;
                childCanvas.sortingOrder = OrderInLayer + 2;
            }
        }
    }
}
