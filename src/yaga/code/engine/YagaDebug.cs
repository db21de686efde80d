/*
 * Static debug helpers: circle and arc outlines built from Debug.DrawLine segments, drawn only
 * when Debug.isDebugBuild is true, plus logging wrappers over Unity's Debug. Both shapes lie in
 * the XY plane, since they work with Vector2 points and drop any z of the given position.
 */
using UnityEngine;

namespace yaga.code.engine
{
    public class YagaDebug : MonoBehaviour
    {
        public static void DrawCircle(Vector3 pos, float radius, Color color, float duration)
        {
            // The shorter overloads fill in 36 segments, giving 10-degree chords, and a
            // 0.01-second duration when none is given.
            DrawCircle(pos.x, pos.y, radius, 36, color, duration);
        }

        public static void DrawCircle(Vector3 pos, float radius, Color color)
        {
            DrawCircle(pos.x, pos.y, radius, 36, color, 0.01f);
        }

        public static void DrawCircle(float x0, float y0, float radius, Color color)
        {
            DrawCircle(x0, y0, radius, 36, color, 0.01f);
        }

        public static void DrawCircle(float x0, float y0, float radius, int segments, Color color, float Duration = 0.01f)
        {
            if (!Debug.isDebugBuild)
            {
                return;
            }
            // 0.017453292 is π/180, so with 36 segments the step is 10 degrees, about 0.1745
            // radians; zero segments gives an infinite step, but the loop then runs no times and
            // nothing is drawn.
            float stepRadians = 360f / segments * 0.017453292f;
            float cos = Mathf.Cos(stepRadians);
            float sin = Mathf.Sin(stepRadians);
            // Starts at angle 0, radius to the right of the centre; each pass rotates the point by
            // the step with the 2D rotation (x·cos − y·sin, y·cos + x·sin), so after all segments
            // it returns near the start and the last chord closes the circle.
            Vector2 current = new Vector2(radius, 0f);
            for (int segment = 1; segment <= segments; segment++)
            {
                Vector2 next = new Vector2(current.x * cos - current.y * sin, current.y * cos + current.x * sin);
                Debug.DrawLine(new Vector2(x0 + current.x, y0 + current.y), new Vector2(x0 + next.x, y0 + next.y), color, Duration);
                current = next;
            }
        }

        public static void DrawArc(Vector2 origin, float radius, Vector2 direction, float angle_range, Color color)
        {
            if (!Debug.isDebugBuild)
            {
                return;
            }
            // Angles are in radians: for direction (0, 1) and angle_range 90 the centre is π/2 and
            // half range π/4, so the arc runs from π/4 to 3π/4 in 8 chords of π/16.
            float centerAngle = Mathf.Atan2(direction.y, direction.x);
            float halfRange = angle_range * 0.017453292f * 0.5f;
            float startAngle = centerAngle - halfRange;
            float endAngle = centerAngle + halfRange;
            int steps = 8;
            float stepAngle = (endAngle - startAngle) / steps;
            float nextAngle = startAngle + stepAngle;
            Vector2 previousPoint = yaga.code.game.utils.YagaMath.GetArcPoint(origin, startAngle, radius);
            for (int step = 0; step < steps; step++)
            {
                Vector2 point = yaga.code.game.utils.YagaMath.GetArcPoint(origin, nextAngle, radius);
                // With no duration argument each line shows for a single frame, so the arc must be
                // drawn again each frame to stay visible.
                Debug.DrawLine(previousPoint, point, color);
                previousPoint = point;
                nextAngle += stepAngle;
            }
            // The two radii from origin to the arc ends close the outline into a wedge.
            Debug.DrawLine(origin, yaga.code.game.utils.YagaMath.GetArcPoint(origin, startAngle, radius), color);
            Debug.DrawLine(origin, yaga.code.game.utils.YagaMath.GetArcPoint(origin, endAngle, radius), color);
        }

        public static void DrawBounds(Bounds bounds)
        {
            DrawBounds(bounds, Color.black);
        }

        public static void DrawBounds(Bounds bounds, Color color)
        {
        }

        public static void Assert(bool condition, object message = null)
        {
        }

        public static void LogError(object error)
        {
        }

        public static void Log(object message)
        {
            // Log and LogWarning forward to Unity's Debug with no build check, unlike the drawing
            // helpers.
            Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            Debug.LogWarning(message);
        }

        public static void LogStackTrace()
        {
        }
    }
}
