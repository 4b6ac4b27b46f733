// Stand-in for the ChartUtil chart asset's drawing parts (ChartGraphic, LineChartLine, ChartHelper): the
// members a line subclass uses to build its mesh into vertices and indices, which nothing draws.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ChartUtil
{
    public class ChartGraphic : MaskableGraphic
    {
        protected readonly List<UIVertex> vertices = new List<UIVertex>();
        protected readonly List<int> indices = new List<int>();

        protected virtual void GenerateMesh() { }

        /// <summary>The corners of a band of half-width w along dir from the origin: near left, far left, far right, near right.</summary>
        public static Vector2[] CreateRect(Vector2 dir, float w)
        {
            float len = dir.magnitude;
            Vector2 n = len > 0 ? new Vector2(-dir.y, dir.x) * (w / len) : new Vector2();
            return new[] { n, dir + n, dir - n, -n };
        }
    }

    public class LineChartLine : ChartGraphic
    {
        public Vector2[] data;
        public float[] dataX;
        public bool[] show;
        public int start = -1, end = -1, startIndex = -1, endIndex = -1;
        public bool inverted, reverse;
        public float width = 2f;
        protected float CURVATURE = 1f / 6f;
    }

    public static class ChartHelper
    {
        public static Vector2 BerzierCurve(float t, Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
        {
            float u = 1 - t;
            return u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
        }
    }
}
