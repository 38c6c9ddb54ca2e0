using System;

/// <summary>
/// Describes how the Controller's <c>UpVectorAuto</c> flag is interpreted.
/// </summary>
[Obsolete]
public enum CurvyInitialUpDefinition
{
    /// <summary>Use the up vector of the last spline control point</summary>
    ControlPoint,

    /// <summary>Auto align up vector to MinAxis.</summary>
    MinAxis
}
