/*
 * Overlap tests in the XY plane between axis-aligned rectangles and circles, with static helpers
 * that build short-lived colliders from Vector3 positions and ignore z. RectCollider does the
 * circle-versus-rectangle work and CircleCollider forwards to it, so both call orders give the
 * same answer. Boundaries count as hits for point and rectangle tests, but two circles that only
 * touch do not. A separate barycentric point-in-triangle test uses all three coordinates.
 */
using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// Axis-aligned box given by its min and max corners; the tests assume minX &lt;= maxX and minY
    /// &lt;= maxY.
    /// </summary>
    public class RectCollider
    {
        public float minX;
        public float minY;
        public float maxX;
        public float maxY;

        public bool CheckHit(float x, float y)
        {
            return x >= minX && x <= maxX && y >= minY && y <= maxY;
        }

        public bool CheckHit(RectCollider rect)
        {
            // The intervals must overlap on both axes; shared edges count as a hit.
            if (rect.maxX >= minX && rect.minX <= maxX && rect.maxY >= minY && rect.minY <= maxY)
                return true;
            return false;
        }

        public bool CheckHit(CircleCollider circle)
        {
            if (CheckHit(circle.x, circle.y))
            {
                return true;
            }

            // Grow the box by the radius on every side; a centre outside this grown box is too far
            // away on some axis to touch.
            RectCollider expandRect = new RectCollider();
            expandRect.minX = minX - circle.r;
            expandRect.minY = minY - circle.r;
            expandRect.maxX = maxX + circle.r;
            expandRect.maxY = maxY + circle.r;

            if (!expandRect.CheckHit(circle.x, circle.y))
            {
                return false;
            }

            else if (AtLeftBottom(circle.x, circle.y))
            {
                // In a corner region the nearest box point is that corner, so the circle hits only
                // if it contains the corner.
                return circle.CheckHit(minX, minY);
            }
            else if (AtLeftTop(circle.x, circle.y))
            {
                return circle.CheckHit(minX, maxY);
            }
            else if (AtRightBottom(circle.x, circle.y))
            {
                return circle.CheckHit(maxX, minY);
            }
            else if (AtRightTop(circle.x, circle.y))
            {
                // Example: box [0,1]x[0,1], r = 0.5, centre (1.4, 1.4) is inside the grown box but
                // right-top of the original, and its distance to (1,1) is about 0.57 > 0.5, so
                // there is no hit.
                return circle.CheckHit(maxX, maxY);
            }
            else
                return true;
        }


        /// <summary>
        /// Corner helpers use strict comparisons, so a centre level with an edge reaches the final
        /// branch, where being inside the grown box already means overlap.
        /// </summary>
        public bool AtLeftBottom(float x, float y)
        {
            return x < minX && y < minY;
        }

        public bool AtLeftTop(float x, float y)
        {
            return x < minX && y > maxY;
        }

        public bool AtRightBottom(float x, float y)
        {
            return x > maxX && y < minY;
        }

        public bool AtRightTop(float x, float y)
        {
            return x > maxX && y > maxY;
        }
    }

    public class CircleCollider
    {
        public float x;
        public float y;
        public float r;

        public bool CheckHit(float x, float y)
        {
            // Squared distances avoid a square root; a point exactly on the rim counts as a hit.
            float distanceSquare = (this.x - x) * (this.x - x) + (this.y - y) * (this.y - y);
            return distanceSquare <= r * r;
        }

        public bool CheckHit(RectCollider rect)
        {
            return rect.CheckHit(this);
        }

        public bool CheckHit(CircleCollider circle)

        {
            float dx = x - circle.x;

            float dy = y - circle.y;

            float distance = dx * dx + dy * dy;

            float distanceTotal = (r + circle.r) * (r + circle.r);

            // Strict comparison: circles whose rims just touch are reported as not hitting.
            return distance < distanceTotal;
        }
    }
    public class HitTest
    {
        /// <summary>
        /// rectPosition is the centre of a square with side rectSize; only x and y of each position
        /// are used.
        /// </summary>
        public static bool CheckHitRect(Vector3 rectPosition, float rectSize, Vector3 circlePosition, float circleRange)
        {
            RectCollider rect = new RectCollider();
            rect.minX = rectPosition.x - 0.5f * rectSize;
            rect.minY = rectPosition.y - 0.5f * rectSize;

            rect.maxX = rectPosition.x + 0.5f * rectSize;
            rect.maxY = rectPosition.y + 0.5f * rectSize;

            CircleCollider circle = new CircleCollider();
            circle.x = circlePosition.x;
            circle.y = circlePosition.y;
            circle.r = circleRange;

            bool isHit = rect.CheckHit(circle);
            rect = null;
            circle = null;
            return isHit;
        }

        public static bool CheckHitCircle(Vector3 hittedBallPosition, float hittedBallRange, Vector3 hitBallPosition, float hitBallRange)
        {
            CircleCollider hittedBall = new CircleCollider();

            hittedBall.x = hittedBallPosition.x;
            hittedBall.y = hittedBallPosition.y;
            hittedBall.r = hittedBallRange;

            CircleCollider hitBall = new CircleCollider();
            hitBall.x = hitBallPosition.x;
            hitBall.y = hitBallPosition.y;
            hitBall.r = hitBallRange;

            bool isHit = hittedBall.CheckHit(hitBall);
            hittedBall = null;
            hitBall = null;
            return isHit;
        }

        /// <summary>
        /// Solves p = a + u'(c - a) + v'(b - a), where u' = u / f_d and v' = v / f_d, and p is
        /// inside when u' &gt;= 0, v' &gt;= 0 and u' + v' &lt;= 1. The code compares u, v and u + v
        /// against f_d instead of dividing, which relies on f_d being positive. Points on an edge
        /// count as inside.
        /// </summary>
        public static bool CheckPointInTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            // Compute vectors    
            Vector3 v0 = c - a;
            Vector3 v1 = b - a;
            Vector3 v2 = p - a;

            // Compute dot products    
            float dot00 = Vector3.Dot(v0, v0);
            float dot01 = Vector3.Dot(v0, v1);
            float dot02 = Vector3.Dot(v0, v2);
            float dot11 = Vector3.Dot(v1, v1);
            float dot12 = Vector3.Dot(v1, v2);
            // Compute barycentric coordinates    
            float f_d = (dot00 * dot11 - dot01 * dot01);
            if (f_d < 0)
            {
                Debug.LogError("erro f_d<0");
            }
            float u = (dot11 * dot02 - dot01 * dot12);
            float v = (dot00 * dot12 - dot01 * dot02);
            // Check if point is in triangle    
            if (u >= 0 && v >= 0 && (u + v - f_d) <= 0)
            {
                return true;
            }
            return false;
        }
    }
}
