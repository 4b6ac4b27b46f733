/*
 * Builds a smoothed line-chart mesh. GenerateMesh maps each visible data point to a position
 * inside this RectTransform, derives a tangent from the point's neighbours, and passes each pair
 * of consecutive points to CreateBerzierCurve. That method samples the curve in short steps and
 * calls AddPolygon once per step, which appends a quad and joint triangles to the inherited
 * vertices and indices lists. Four branches cover evenly spaced versus dataX-driven category
 * positions, crossed with normal versus inverted axes, and reverse mirrors the category axis in
 * each.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ChartUtil
{
    public class LineChartLineCurve : LineChartLine
    {
        protected override void GenerateMesh()
        {
            Rect rect = this.rectTransform.rect;
            Vector2 size = rect.size;
            // Starts at minus half the rect size on both axes; each branch then shifts or mirrors
            // this origin along the category axis.
            Vector2 center = -size * 0.5f;
            // CreateBerzierCurve reassigns its own points parameter each step, so this array only
            // serves as the first argument.
            var points = new Vector2[4];
            // In each quad, vertices 0 and 1 get (0,0) and vertices 2 and 3 get (1,0).
            var uvs = new Vector2[]
            {
            new Vector2(0, 0),
            new Vector2(1, 0)
            };
            // A negative value means unset: start and startIndex fall back to the first element,
            // end and endIndex to the last. The fields themselves are overwritten, so later calls
            // see the resolved values.
            if (this.start < 0)
            {
                this.start = 0;
            }
            if (this.end < 0)
            {
                this.end = this.data.Length - 1;
            }
            if (this.startIndex < 0)
            {
                this.startIndex = 0;
            }
            if (this.endIndex < 0)
            {
                this.endIndex = this.data.Length - 1;
            }

            // X は 0 から
            if (this.dataX == null)
            {
                if (this.inverted)
                {
                    // Y が 折れ線
                    // X は 割合による分割
                    float tempHeight = size.y / (this.end - this.start + 1);
                    if (this.reverse)
                    {
                        tempHeight *= -1;
                        center.y *= -1;
                    }
                    // This moves the origin to the middle of slot start, so with the numbers above
                    // the points land at -150, -50, 50 and 150. With reverse the slot is -100 and
                    // the origin +200, so the points land at 150, 50, -50 and -150.
                    center.y += tempHeight * (0.5f - (float)start);
                    // The value axis uses the sum data[i].y + data[i].x as a fraction of the rect
                    // size: a sum of 0 sits on one edge and 1 on the opposite edge.
                    Vector2 p = new Vector2(center.x + size.x * (this.data[this.startIndex].y + this.data[this.startIndex].x), center.y + tempHeight * this.startIndex);
                    Vector2 t0 = new Vector2();
                    // When a point is skipped, p keeps the last computed point, so the next drawn
                    // segment still starts from it.
                    for (int i = this.startIndex + 1; i <= this.endIndex; ++i)
                    {
                        if (this.show[i] == false)
                        {
                            continue;
                        }
                        if (i < this.start
                            || i > this.end)
                        {
                            continue;
                        }
                        Vector2 pLast = p;
                        // The stored tangent points from the next neighbour back toward the
                        // previous one. Negated, it becomes the outgoing handle at pLast, heading
                        // toward p.
                        Vector2 t0Last = -t0;
                        p = new Vector2(center.x + size.x * (this.data[i].y + this.data[i].x), center.y + tempHeight * i);
                        if (i + 1 < this.data.Length && this.show[i + 1])
                        {
                            Vector2 p2next = new Vector2(center.x + size.x * (this.data[i + 1].y + this.data[i + 1].x), center.y + tempHeight * (i + 1));
                            // The incoming handle at p lies along the line from the next point to
                            // the previous one, scaled by CURVATURE. If the next point is hidden
                            // or past the array, the handle collapses to zero.
                            t0 = pLast - p2next;
                            t0 *= this.CURVATURE;
                        }
                        else
                        {
                            t0 = new Vector2();
                        }
                        // A curve is drawn only if index i-1 is shown. After a hidden point, the
                        // next visible point only becomes the new start, which leaves a gap.
                        if (this.show[i - 1])
                        {
                            this.CreateBerzierCurve(pLast, p, t0Last, t0, points, uvs);
                        }
                    }
                }
                else
                {
                    // X が 折れ線
                    // Y は 割合による分割
                    float tempDivideWidth = size.x / (this.end - this.start + 1);
                    if (this.reverse)
                    {
                        tempDivideWidth *= -1;
                        center.x *= -1;
                    }
                    center.x += tempDivideWidth * (0.5f - (float)start);
                    Vector2 p = new Vector2(center.x + tempDivideWidth * this.startIndex, center.y + size.y * (this.data[this.startIndex].y + this.data[this.startIndex].x));
                    Vector2 t0 = new Vector2();
                    for (int i = this.startIndex + 1; i <= this.endIndex; ++i)
                    {
                        if (this.show[i] == false)
                        {
                            continue;
                        }
                        if (i < this.start
                            || i > this.end)
                        {
                            continue;
                        }
                        Vector2 pLast = p;
                        Vector2 t0Last = -t0;
                        p = new Vector2(center.x + tempDivideWidth * i, center.y + size.y * (this.data[i].y + this.data[i].x));
                        if (i + 1 < this.data.Length && this.show[i + 1])
                        {
                            Vector2 p2next = new Vector2(center.x + tempDivideWidth * (i + 1), center.y + size.y * (this.data[i + 1].y + this.data[i + 1].x));
                            t0 = pLast - p2next;
                            t0 *= this.CURVATURE;
                        }
                        else
                        {
                            t0 = new Vector2();
                        }
                        if (this.show[i - 1])
                        {
                            this.CreateBerzierCurve(pLast, p, t0Last, t0, points, uvs);
                        }
                    }
                }
            }
            // X の値がバラバラ
            else
            {
                if (this.inverted)
                {
                    // Y が 折れ線
                    // X は dataX で分割
                    float tempWidth = 1;
                    if (this.reverse)
                    {
                        tempWidth *= -1;
                        center.y *= -1;
                    }
                    Vector2 p = new Vector2(center.x + size.x * (this.data[this.startIndex].y + this.data[this.startIndex].x), center.y + size.y * this.dataX[this.startIndex] * tempWidth);
                    Vector2 t0 = new Vector2();
                    // Unlike the evenly spaced branches, this loop does not filter by start and
                    // end; only show and the startIndex..endIndex range apply.
                    for (int i = this.startIndex + 1; i <= this.endIndex; ++i)
                    {
                        if (this.show[i] == false)
                        {
                            continue;
                        }
                        Vector2 pLast = p;
                        Vector2 t0Last = -t0;
                        p = new Vector2(center.x + size.x * (this.data[i].y + this.data[i].x), center.y + size.y * this.dataX[i] * tempWidth);
                        if (i + 1 < this.data.Length && this.show[i + 1])
                        {
                            Vector2 p2next = new Vector2(center.x + size.x * (this.data[i + 1].y + this.data[i + 1].x), center.y + size.y * this.dataX[i + 1] * tempWidth);
                            t0 = pLast - p2next;
                            t0 *= this.CURVATURE;
                        }
                        else
                        {
                            t0 = new Vector2();
                        }

                        if (this.show[i - 1])
                        {
                            this.CreateBerzierCurve(pLast, p, t0Last, t0, points, uvs);
                        }
                    }
                }
                else
                {
                    // X が 折れ線
                    // Y は dataX で分割
                    float tempWidth = 1;
                    if (this.reverse)
                    {
                        tempWidth *= -1;
                        center.x *= -1;
                    }
                    Vector2 p = new Vector2(center.x + size.x * this.dataX[this.startIndex] * tempWidth, center.y + size.y * (this.data[this.startIndex].y + this.data[this.startIndex].x));
                    Vector2 t0 = new Vector2();
                    for (int i = this.startIndex + 1; i <= this.endIndex; ++i)
                    {
                        if (this.show[i] == false)
                        {
                            continue;
                        }
                        Vector2 pLast = p;
                        Vector2 t0Last = -t0;
                        p = new Vector2(center.x + size.x * this.dataX[i] * tempWidth, center.y + size.y * (this.data[i].y + this.data[i].x));
                        if (i + 1 < this.data.Length && this.show[i + 1])
                        {
                            Vector2 p2next = new Vector2(center.x + size.x * this.dataX[i + 1] * tempWidth, center.y + size.y * (this.data[i + 1].y + this.data[i + 1].x));
                            t0 = pLast - p2next;
                            t0 *= this.CURVATURE;
                        }
                        else
                        {
                            t0 = new Vector2();
                        }

                        if (this.show[i - 1])
                        {
                            this.CreateBerzierCurve(pLast, p, t0Last, t0, points, uvs);
                        }
                    }
                }
            }
        }
        private void CreateBerzierCurve(Vector2 p0, Vector2 p1, Vector2 t0, Vector2 t1, Vector2[] points, Vector2[] uvs)
        {
            // There is about one step per 10 units of chord length. For example, a chord of 35
            // gives 4 steps at parameter spacing 0.25. A zero-length chord gives 0 steps, so the
            // loop never runs and nothing is emitted.
            int stepCount = Mathf.CeilToInt((p1 - p0).magnitude / 10);
            float st = 1f / stepCount;

            Vector2 pLast = p0;
            for (int i = 1; i <= stepCount; ++i)
            {
                float pos = st * i;
                Vector2 blast = pLast;
                // The curve is evaluated at pos with control points p0, p0+t0, p1+t1 and p1, so
                // the two handles are offsets from the ends.
                pLast = ChartHelper.BerzierCurve(pos, p0, p0 + t0, p1 + t1, p1);

                // CreateRect is given the step's direction vector and half the line width. Its
                // four results are used as corner offsets from the step's start point blast.
                points = ChartGraphic.CreateRect(pLast - blast, this.width * 0.5f);
                this.AddPolygon(blast, points, uvs, this.color, i, stepCount);
            }
        }
        private void AddPolygon(Vector2 pLast, Vector2[] points, Vector2[] uvs, Color color, int curveIndex, int stepCount)
        {
            // The current vertex count is the base index for this quad's four vertices.
            int count = this.vertices.Count;
            var uiVertexs = new UIVertex[4];
            uiVertexs[0].position = points[0] + pLast;
            uiVertexs[1].position = points[1] + pLast;
            uiVertexs[2].position = points[2] + pLast;
            uiVertexs[3].position = points[3] + pLast;
            uiVertexs[0].color = color;
            uiVertexs[1].color = color;
            uiVertexs[2].color = color;
            uiVertexs[3].color = color;
            uiVertexs[0].uv0 = uvs[0];
            uiVertexs[1].uv0 = uvs[0];
            uiVertexs[2].uv0 = uvs[1];
            uiVertexs[3].uv0 = uvs[1];
            this.vertices.AddRange(uiVertexs);

            // Two triangles, (0,1,2) and (2,3,0), fill the quad.
            var indice = new int[]
            {
            count, count+1, count+2, count+2, count+3, count
            };
            this.indices.AddRange(indice);

            // Except on the final step, two triangles join this quad's vertices 1 and 2 to
            // vertices 0 and 3 of the next quad (count+4 and count+7). This relies on the next
            // step appending its quad right after this one. The last step of each curve adds no
            // joint, so neighbouring curves are not bridged.
            if (curveIndex < stepCount)
            {
                indice = new int[]
                {
                count+1, count+4, count+7, count+7, count+2, count+1,
                };
                this.indices.AddRange(indice);
            }
        }
    }
}
