/*
 * Static debugging facade over Unity's Debug and Gizmos APIs. The console log, warning and error
 * methods are gated by isDebugging, which is fixed at false, so they emit nothing. LogUI always
 * forwards to DebugUIConsole, and Break always pauses the editor. The drawing half sets
 * Gizmos.color, which stays changed after the call, and either draws directly or hands circles,
 * labels, arrow caps and arcs to GizmosHelper. Like any Gizmos drawing, these calls only take
 * effect inside gizmo callbacks such as OnDrawGizmos.
 */
using UnityEngine;

public static class Debugger
{
    public static bool isDebugging
    {
        // Constant false: every gated log method below returns without logging while this holds.
        get { return false; }
    }

    public static void Log(object message)
    {
        if (isDebugging)
            Debug.Log("DEBUGGER :: " + message);
    }

    public static void Log(string message, params object[] args)
    {
        if (isDebugging)
            Debug.LogFormat("DEBUGGER :: " + message, args);
    }

    public static void LogUI(object message)
    {
        // Passes the message's text as the single argument of a "{0}" format. A null message
        // throws NullReferenceException from ToString.
        DebugUIConsole.Log("{0}", message.ToString());
    }
    
    public static void LogUI(string message, params object[] args)
    {
        DebugUIConsole.Log(message, args);
    }

    public static void LogWarning(object message)
    {
        if (isDebugging)
            Debug.LogWarning(message);
    }

    public static void LogWarning(string message, params object[] args)
    {
        if (isDebugging)
            Debug.LogWarningFormat(message, args);
    }

    public static void LogError(object message)
    {
        if (isDebugging)
            Debug.LogError(message);
    }

    public static void LogError(string message, params object[] args)
    {
        if (isDebugging)
            Debug.LogErrorFormat(message, args);
    }

    public static void Break()
    {
        Debug.Break();
    }
    
    public static void Break(object message)
    {
        // The warning goes through the gated LogWarning, so with debugging off only the pause
        // happens.
        LogWarning(message);
        Debug.Break();
    }

    public static void Break(string message, params object[] args)
    {
        LogWarning(message, args);
        Debug.Break();
    }

    #region GizmosHelper
    public static Color color
    {
        get { return Gizmos.color; }
        set { Gizmos.color = value; }
    }

    public static void DrawLine(Vector3 from, Vector3 to)
    {
        Gizmos.DrawLine(from, to);
    }

    public static void DrawLine(Vector3 from, Vector3 to, Color color)
    {
        // The color is set through the color property and is not restored, so gizmos drawn later
        // without a color inherit it.
        Debugger.color = color;
        Gizmos.DrawLine(from, to);
    }

    public static void DrawWireSphere(Vector3 center, float radius)
    {
        Gizmos.DrawWireSphere(center, radius);
    }

    public static void DrawWireSphere(Vector3 center, float radius, Color color)
    {
        Debugger.color = color;
        Gizmos.DrawWireSphere(center, radius);
    }

    public static void DrawSphere(Vector3 center, float radius, Color color)
    {
        Debugger.color = color;
        Gizmos.DrawSphere(center, radius);
    }

    public static void DrawWireCube(Vector3 center, Vector3 size, Quaternion rotation)
    {
        // Builds a transform that scales a unit cube to size, rotates it and moves it to center,
        // then combines it with the current Gizmos matrix, so the unit cube drawn at the origin
        // lands in place. For example, size (2,1,4) stretches the one-unit cube to 2 by 1 by 4.
        Matrix4x4 matrix = Matrix4x4.TRS(center, rotation, size);
        Matrix4x4 tmpMatrix = Gizmos.matrix;
        Gizmos.matrix *= matrix;

        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);

        // Restores the saved matrix so later gizmo calls are not drawn in this cube's space.
        Gizmos.matrix = tmpMatrix;
    }

    public static void DrawWireCube(Vector3 center, Vector3 size, Quaternion rotation, Color color)
    {
        Debugger.color = color;
        DrawWireCube(center, size, rotation);
    }

    public static void DrawCircle(Vector3 center, float radius)
    {
        GizmosHelper.DrawCircle(center, radius);
    }

    public static void DrawCircle(Vector3 center, float radius, Color color)
    {
        Debugger.color = color;
        GizmosHelper.DrawCircle(center, radius);
    }

    public static void DrawCircle(Vector3 center, Vector3 normal, float radius)
    {
        GizmosHelper.DrawCircle(center, normal, radius);
    }

    public static void DrawLabel(Vector3 position, string text)
    {
        GizmosHelper.DrawLabel(position, text);
    }

    public static void DrawLabel(Vector3 position, string text, Color color)
    {
        Debugger.color = color;
        GizmosHelper.DrawLabel(position, text);
    }

    public static void DrawArrowCap(Vector3 position, Vector3 direction, float capSize)
    {
        GizmosHelper.DrawArrowCap(position, direction, capSize);
    }

    public static void DrawArrowCap(Vector3 position, Vector3 direction, float capSize, Color color)
    {
        Debugger.color = color;
        GizmosHelper.DrawArrowCap(position, direction, capSize);
    }

    public static void DrawWireArc(Vector3 center, Vector3 from, float angle, float radius)
    {
        GizmosHelper.DrawArc(center, from, angle, radius, true);
    }

    public static void DrawWireArc(Vector3 center, Vector3 from, float angle, float radius, Color color)
    {
        Debugger.color = color;
        GizmosHelper.DrawArc(center, from, angle, radius, true);
    } 
    #endregion

}
