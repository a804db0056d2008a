using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// The fishing line: a particle cable from CableStart to CableEnd, moved by Verlet integration
/// under gravity and held together by distance constraints, drawn by the LineRenderer on its
/// GameObject after the rod's guides.
/// </summary>
public class UParticleSystem : MonoBehaviour
{
    public int lineType;
    public Transform CableStart;
    public Transform CableEnd;
    public float CableLength = 1f;
    public int NumSegments = 10;
    public int SolverIterations = 10;
    public float lineWidthBegin = 0.02f;
    public float lineWidthEnd = 0.02f;
    public Color lineColorBegin = Color.white;
    public Color lineColorEnd = Color.white;
    /// <summary>Downwards, in units per second squared.</summary>
    public int lineGravity = 10;

    private Vector3[] particles;
    private Vector3[] previous;
    private List<Transform> rodGuides = new List<Transform>();
    private LineRenderer lineRenderer;

    /// <summary>
    /// Lays the particles evenly from CableStart to CableEnd and sets up the LineRenderer.
    /// </summary>
    public void InitLineSystem()
    {
        particles = new Vector3[NumSegments + 1];
        previous = new Vector3[NumSegments + 1];
        Vector3 start = CableStart.position;
        Vector3 step = (CableEnd.position - start) * (1f / NumSegments);
        for (int i = 0; i <= NumSegments; i++)
        {
            particles[i] = previous[i] = start + step * i;
        }
        lineRenderer = GetComponent<LineRenderer>();
        if (lineRenderer == null)
        {
            lineRenderer = gameObject.AddComponent<LineRenderer>();
        }
        lineRenderer.startWidth = lineWidthBegin;
        lineRenderer.endWidth = lineWidthEnd;
        lineRenderer.startColor = lineColorBegin;
        lineRenderer.endColor = lineColorEnd;
        Draw();
    }

    public void SetColor(Color color)
    {
        lineColorBegin = lineColorEnd = color;
        if (lineRenderer != null)
        {
            lineRenderer.startColor = lineRenderer.endColor = color;
        }
    }

    /// <summary>
    /// The rod's guide Transforms in order; the line passes through them before the cable.
    /// </summary>
    public void SetRodLine(LuaTable guides)
    {
        rodGuides.Clear();
        foreach (object guide in guides.ToArray())
        {
            rodGuides.Add((Transform)guide);
        }
    }

    void Update()
    {
        if (particles == null)
        {
            return;
        }
        int last = particles.Length - 1;
        Vector3 gravity = new Vector3(0f, -lineGravity * Time.deltaTime * Time.deltaTime, 0f);
        for (int i = 1; i < last; i++)
        {
            Vector3 current = particles[i];
            particles[i] = current + (current - previous[i]) + gravity;
            previous[i] = current;
        }
        particles[0] = CableStart.position;
        particles[last] = CableEnd.position;

        float segmentLength = CableLength / NumSegments;
        for (int iteration = 0; iteration < SolverIterations; iteration++)
        {
            for (int i = 0; i < last; i++)
            {
                Vector3 delta = particles[i + 1] - particles[i];
                float distance = delta.magnitude;
                if (distance == 0f || last == 1)
                {
                    continue;
                }
                // A pinned end does not move; its neighbour takes the whole correction.
                float share = i == 0 ? 0f : i + 1 == last ? 1f : 0.5f;
                Vector3 correction = delta * ((distance - segmentLength) / distance);
                particles[i] += correction * share;
                particles[i + 1] -= correction * (1f - share);
            }
        }
        Draw();
    }

    private void Draw()
    {
        lineRenderer.positionCount = rodGuides.Count + particles.Length;
        for (int i = 0; i < rodGuides.Count; i++)
        {
            lineRenderer.SetPosition(i, rodGuides[i].position);
        }
        for (int i = 0; i < particles.Length; i++)
        {
            lineRenderer.SetPosition(rodGuides.Count + i, particles[i]);
        }
    }
}
