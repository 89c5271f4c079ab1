/*
 * Draws a world-space LineRenderer trail from arrow positions sampled in FixedUpdate every
 * registerLinePointDuration seconds, keeping at most maxLinePoints of them. The position list and
 * the renderer's vertices are kept in step. A new slot is added until the cap is reached, after
 * which ShiftLineVertexes drops the oldest point. Once Arrow calls StopShowingLine, each tick
 * removes the oldest stored point instead of adding a new one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Player
{
    public class ArrowSmudge : MonoBehaviour
    {
        /// <summary>
        /// With a 0.02 s fixed step, the strict comparison in FixedUpdate adds a point every third
        /// step (0.06 s), so ten points span about 0.6 s of flight.
        /// </summary>
        public float registerLinePointDuration = 0.05f;
        public int maxLinePoints = 10;
        private LineRenderer lineRenderer;
        private List<Vector3> lineRendererPositions;
        private float lastPointRegisteredTime;
        private bool disposing = false;

        void Awake()
        {
            // This needs a LineRenderer on the same object, and Awake starts it with no vertices.
            lineRenderer = GetComponent<LineRenderer>();
            lineRenderer.useWorldSpace = true;
            lineRenderer.SetVertexCount(0);
            lineRendererPositions = new List<Vector3>();
            lastPointRegisteredTime = Time.time;
        }

        void FixedUpdate()
        {
            if (Time.time > lastPointRegisteredTime + registerLinePointDuration)
            {
                lastPointRegisteredTime = Time.time;
                if (!disposing)
                {
                    if (lineRendererPositions.Count < maxLinePoints)
                    {
                        lineRendererPositions.Add(Vector3.zero);
                        lineRenderer.SetVertexCount(lineRendererPositions.Count);
                    }
                    else
                    {
                        ShiftLineVertexes();
                    }

                    int newLastPointIndex = lineRendererPositions.Count - 1;
                    lineRendererPositions[newLastPointIndex] = transform.position;
                    lineRenderer.SetPosition(newLastPointIndex, transform.position);
                }
                else if (lineRendererPositions.Count > 0)
                {
                    lineRendererPositions.RemoveAt(0);
                    JustUpdateVertexesPositions();
                }
            }
        }

        void ShiftLineVertexes()
        {
            // Each point moves one slot toward index 0, and the caller then overwrites the last
            // slot with the current position.
            for (int i = 0; i < lineRendererPositions.Count - 1; i++)
            {
                lineRendererPositions[i] = lineRendererPositions[i + 1];
                lineRenderer.SetPosition(i, lineRendererPositions[i]);
            }
        }

        void JustUpdateVertexesPositions()
        {
            for (int i = 0; i < lineRendererPositions.Count; i++)
            {
                lineRenderer.SetPosition(i, lineRendererPositions[i]);
            }
        }

        public void StopShowingLine()
        {
            disposing = true;
        }
    }
}
