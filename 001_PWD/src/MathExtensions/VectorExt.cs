/*
 * Finds where two lines or segments cross and names the four corners of a Rect.
 */
using UnityEngine;

namespace MathExtensions
{
    public static class VectorExt
    {
        public static bool VecVecIntersect(ref Vector2 crossingPoint, Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, bool segmentsOnly)
        {
            Vector2 a = a2 - a1;
            Vector2 b = b2 - b1;
            // This is the cross product of the two directions. When it is near zero the lines are
            // parallel or collinear, so false is returned and crossingPoint is left unchanged.
            float denominator = a.x * b.y - a.y * b.x;
            if (Mathf.Approximately(denominator, 0f))
            {
                return false;
            }

            Vector2 c = b1 - a1;
            // t is the position along a and u the position along b. For example, (0,0)-(2,0) and
            // (1,-1)-(1,1) give t = 0.5 and u = 0.5, which is the point (1,0).
            float t = (c.x * b.y - c.y * b.x) / denominator;
            float u = (c.x * a.y - c.y * a.x) / denominator;
            // With segmentsOnly, both parameters must lie in 0..1; otherwise the two infinite
            // lines are tested.
            if (segmentsOnly && (t < 0f || t > 1f || u < 0f || u > 1f))
            {
                return false;
            }

            crossingPoint = a1 + a * t;
            return true;
        }

        /// <summary>
        /// In these corner names the first digit picks x and the second picks y, where 0 means min
        /// and 1 means max.
        /// </summary>
        public static Vector2 P00(this Rect rect)
        {
            return new Vector2(rect.xMin, rect.yMin);
        }

        public static Vector2 P01(this Rect rect)
        {
            return new Vector2(rect.xMin, rect.yMax);
        }

        public static Vector2 P10(this Rect rect)
        {
            return new Vector2(rect.xMax, rect.yMin);
        }

        public static Vector2 P11(this Rect rect)
        {
            return new Vector2(rect.xMax, rect.yMax);
        }
    }
}
