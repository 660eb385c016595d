// Replacement for the part of the Dest.Math library the game calls: 2D box and circle overlap tests.
using UnityEngine;

namespace Dest.Math
{
    public struct AAB2
    {
        public Vector2 Min;
        public Vector2 Max;

        public static AAB2 CreateFromTwoPoints(Vector2 point0, Vector2 point1)
        {
            AAB2 box;
            box.Min = new Vector2(Mathf.Min(point0.x, point1.x), Mathf.Min(point0.y, point1.y));
            box.Max = new Vector2(Mathf.Max(point0.x, point1.x), Mathf.Max(point0.y, point1.y));
            return box;
        }
    }

    public struct Circle2
    {
        public Vector2 Center;
        public float Radius;

        public Circle2(Vector2 center, float radius)
        {
            Center = center;
            Radius = radius;
        }
    }

    public static class Intersection
    {
        public static bool TestAAB2Circle2(ref AAB2 box, ref Circle2 circle)
        {
            float closestX = Mathf.Clamp(circle.Center.x, box.Min.x, box.Max.x);
            float closestY = Mathf.Clamp(circle.Center.y, box.Min.y, box.Max.y);
            float dx = circle.Center.x - closestX;
            float dy = circle.Center.y - closestY;
            return dx * dx + dy * dy <= circle.Radius * circle.Radius;
        }

        public static bool TestCircle2Circle2(ref Circle2 circle0, ref Circle2 circle1)
        {
            float dx = circle1.Center.x - circle0.Center.x;
            float dy = circle1.Center.y - circle0.Center.y;
            float r = circle0.Radius + circle1.Radius;
            return dx * dx + dy * dy <= r * r;
        }
    }
}
