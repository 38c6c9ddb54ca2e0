// Stand-in for Curvy's CurvySplineSegment: a control point (a child of its CurvySpline).
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySplineSegment : MonoBehaviour
    {
        public CurvySpline Spline { get { return transform.parent != null ? transform.parent.GetComponent<CurvySpline>() : null; } }
        public int ControlPointIndex { get { var s = Spline; return s != null ? s.ControlPoints.IndexOf(this) : -1; } }
        public bool IsFirstVisibleControlPoint { get { return ControlPointIndex == 0; } }
        public bool IsLastVisibleControlPoint { get { var s = Spline; return s != null && ControlPointIndex == s.ControlPointCount - 1; } }
        // TF of the point localF (0..1) of the way from here to the next control point.
        public float LocalFToTF(float localF) { var s = Spline; return s != null ? s.ControlPointTF(ControlPointIndex, localF) : 0; }
    }
}
