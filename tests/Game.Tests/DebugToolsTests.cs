/*
 * Drives debug helpers in the test scene through the host console: the speed readout of a driven
 * car, a mouse click projected onto the ground, and circle and arc gizmo drawing. Each test calls
 * Fresh.Start first so that no engine state carries over from earlier tests.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class DebugToolsTests
{
    [Fact]
    public void TestSceneConsoleShowsTheSpeedOfTheDrivenCar()
    {
        Fresh.Start();
        var h = HostConsole.Open("TestScene");
        h.Execute("drive 1 0");
        h.Execute("wait 1");
        float speed = GameObject.Find("TestCar").GetComponent<Car>().controller.speed;
        Assert.True(speed > 3f);
        Assert.Contains("gui Test car :: speed " + Mathf.RoundToInt(speed), h.Execute("show"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ClickOnTheGroundMovesTheTargetThereAndRaisesOnHit()
    {
        Fresh.Start();
        var h = HostConsole.Open("TestScene");
        Vector3 hit = Vector3.one;
        Object.FindObjectOfType<ClickPoint>().OnHit.AddListener(p => hit = p);
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(900f, 500f, 0f));
        // Intersects the click ray with the ground plane y = 0 by moving origin.y / direction.y
        // back along the ray. For example, origin y 10 and direction y -0.5 give a step of -20, so
        // origin - direction * -20 adds 20 directions and ends at y 10 - 10 = 0.
        Vector3 expected = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);

        h.Execute("mouse 900 500 down");

        Vector3 target = GameObject.Find("ClickTarget").transform.position;
        Assert.True(Vector3.Distance(expected, target) < 1e-3f, target.ToString());
        Assert.True(hit == target);
    }

    [Fact]
    public void CircleLiesAtItsRadiusRoundItsNormalAndArcSpansItsAngle()
    {
        Fresh.Start();
        Gizmos.lines.Clear();
        Vector3 center = new Vector3(1f, 2f, 3f), normal = new Vector3(1f, 1f, 0f).normalized;
        Debugger.DrawCircle(center, normal, 2f);
        Assert.True(Gizmos.lines.Count > 8);
        foreach (var line in Gizmos.lines)
        {
            Assert.Equal(2f, (line.Key - center).magnitude, 3);
            Assert.Equal(0f, Vector3.Dot(line.Key - center, normal), 3);
        }
        // The first segment starts where the last one ends, so the drawn circle is closed.
        Assert.True(Gizmos.lines[0].Key == Gizmos.lines.Last().Value);

        Gizmos.lines.Clear();
        Debugger.DrawWireArc(Vector3.zero, Vector3.forward, 90f, 3f);
        // With radius 3 and 90 degrees, the arc must start 3 along +z and end 3 along +x, a
        // quarter turn later.
        Assert.True(Gizmos.lines[0].Key == new Vector3(0f, 0f, 3f));
        Assert.True(Gizmos.lines.Last().Value == new Vector3(3f, 0f, 0f));
    }
}
