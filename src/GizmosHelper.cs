/*
 * Draws gizmo shapes with Gizmos lines: circles, arcs, arrows, arrow caps, lines and labels.
 * Circles and caps go through DrawArc, which rotates a start vector about a normal in 32 segments
 * per full turn, rounded up. RotateTo turns up into a vector perpendicular to the normal to give a
 * starting direction. Colour is whatever Gizmos.color the caller last set.
 */
using UnityEngine;

public class GizmosHelper
{
    private const int circleSegments = 32;

    private static void GetGizmosColor()
    {
    }

    private static Quaternion RotateTo(Vector3 direction)
    {
        return Quaternion.FromToRotation(Vector3.forward, direction);
    }

    public static void DrawArrow(Vector3 start, Vector3 direction, float length, float capSize)
    {
        Vector3 end = start + direction * length;

        Gizmos.DrawLine(start, end);
        DrawArrowCap(end - direction * 0.5f, direction, capSize);
    }

    /// <summary>
    /// A cone: its tip capSize ahead of position along direction, its base a circle of half
    /// capSize round position.
    /// </summary>
    public static void DrawArrowCap(Vector3 position, Vector3 direction, float capSize)
    {
        direction = direction.normalized;
        // A side vector perpendicular to the direction, half capSize long, is turned in 90 degree
        // steps to give four slanted lines from tip to base.
        Vector3 side = RotateTo(direction) * Vector3.up * (capSize * 0.5f);

        for (int i = 0; i < 4; i++)
            Gizmos.DrawLine(position + direction * capSize, position + Quaternion.AngleAxis(90f * i, direction) * side);
        DrawCircle(position, direction, capSize * 0.5f);
    }

    public static void DrawCircle(Vector3 center, Vector3 normal, float radius)
    {
        // Rotating forward onto the normal turns up into a vector perpendicular to the normal,
        // which serves as the circle's start direction.
        DrawArc(center, normal, RotateTo(normal) * Vector3.up, 360f, radius, true);
    }

    public static void DrawCircle(Vector3 center, float radius)
    {
        DrawCircle(center, Vector3.up, radius);
    }

    public static void DrawLabel(Vector3 position, string text)
    {
        UnityEditor.Handles.Label(position, text);
    }

    public static void DrawLine(Vector3 start, Vector3 end)
    {
        Gizmos.DrawLine(start, end);
    }

    public static void DrawCircleWithCenterLine(Vector3 center, float radius, float lineHeight)
    {
        DrawCircle(center, Vector3.up, radius);
        DrawLine(center, center + Vector3.up * lineHeight);
    }

    /// <summary>
    /// Line segments round normal from the direction `from`; a solid arc (wire off) also draws
    /// spokes from the centre to each point.
    /// </summary>
    public static void DrawArc(Vector3 center, Vector3 normal, Vector3 from, float angle, float radius, bool wire)
    {
        from = from.normalized * radius;
        // Segment count scales with the sweep. 90 degrees gives 8 segments and 10 degrees rounds
        // up to 1. A zero angle still draws one segment of zero length.
        int segments = Mathf.Max(1, Mathf.CeilToInt(Mathf.Abs(angle) / 360f * circleSegments));
        Vector3 last = center + from;

        for (int i = 1; i <= segments; i++)
        {
            // The step is worked out from i each time rather than summed, so the last point lands
            // exactly at the full angle.
            Vector3 point = center + Quaternion.AngleAxis(angle * i / segments, normal) * from;
            Gizmos.DrawLine(last, point);
            if (!wire)
                Gizmos.DrawLine(center, point);
            last = point;
        }
    }

    public static void DrawArc(Vector3 center, Vector3 from, float angle, float radius, bool wire = true)
    {
        DrawArc(center, Vector3.up, from, angle, radius, wire);
    }
}
