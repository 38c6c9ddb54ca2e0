// Stand-in for Curvy's CurvySplineSegment: a control point (a child of its CurvySpline) and the segment to the next one.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySplineSegment : MonoBehaviour
    {
        public CurvySpline Spline { get { return transform.parent != null ? transform.parent.GetComponent<CurvySpline>() : null; } }

        public int ControlPointIndex { get { var s = Spline; return s != null ? s.ControlPoints.IndexOf(this) : -1; } }
        public bool IsFirstVisibleControlPoint { get { return ControlPointIndex == 0; } }
        public bool IsLastVisibleControlPoint { get { var s = Spline; return s != null && ControlPointIndex == s.ControlPointCount - 1; } }

        /// <summary>TF of the point localF (0..1) of the way from this control point to the next.</summary>
        public float LocalFToTF(float localF) { var s = Spline; return s != null ? s.ControlPointTF(ControlPointIndex, localF) : 0; }

        /// <summary>Length of the segment to the next control point (0 for the last of an open spline).</summary>
        public float Length
        {
            get
            {
                var s = Spline;
                if (s == null) return 0;
                var cps = s.ControlPoints;
                int i = cps.IndexOf(this), next = i + 1 < cps.Count ? i + 1 : s.Closed ? 0 : -1;
                return next < 0 || next == i ? 0 : Vector3.Distance(transform.position, cps[next].transform.position);
            }
        }
    }
}
