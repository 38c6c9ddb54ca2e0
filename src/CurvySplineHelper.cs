/*
 * Extension methods on Curvy splines that pick a random control point, measure the angle between
 * the travel direction and a control point's tangent, and find a point some distance along the
 * spline from a position.
 */
using FluffyUnderware.Curvy;
using UnityEngine;

public static class CurvySplineHelper
{
    public static CurvySplineSegment RandomControlPoint(this CurvySpline spline)
    {
        MathHelper.SeedRandom();

        // Range's integer maximum is exclusive, so the index runs from 0 to ControlPointCount
        // minus one.
        return spline.ControlPoints[Random.Range(0, spline.ControlPointCount)];
    }

    public static float AngleTo(this CurvySpline spline, CurvySplineSegment controlPoint, float tf, int direction)
    {
        var angle = 0f;

        if (spline && controlPoint)
        {
            var tangent = spline.GetTangentFast(tf);
            var tangentControlPoint = controlPoint.Spline.GetTangentFast(controlPoint.LocalFToTF(0f));

            // On an open spline, leaving backwards through the first visible point or forwards
            // through the last runs against that point's tangent, so the tangent is flipped first;
            // the result is in degrees, 0 to 180.
            var reversed = !controlPoint.Spline.Closed && ((controlPoint.IsFirstVisibleControlPoint && direction == -1) || (controlPoint.IsLastVisibleControlPoint && direction == 1));

            if (reversed)
                tangentControlPoint *= -1f;

            angle = Vector3.Angle(tangent, tangentControlPoint);
        }

        return angle;
    }

    /// <summary>
    /// The point distance metres along the spline past the point nearest position (a negative
    /// distance looks back).
    /// </summary>
    public static Vector3 PointAhead(this CurvySpline spline, Vector3 position, float distance)
    {
        // Distance becomes a TF offset by dividing by length: 10 metres on a 200 metre spline adds
        // 0.05. For splines under one metre, Max divides by 1 instead.
        return spline.Interpolate(spline.GetNearestPointTF(position) + distance / Mathf.Max(1f, spline.Length));
    }
}
