// Stand-in for EasyTouch Controls' ETCBase, ETCJoystick, ETCTouchPad and ETCButton: controls whose axes register with ETCInput.
using System.Collections.Generic;
using UnityEngine;

public abstract class ETCBase : MonoBehaviour
{
    public bool visible = true;
    public bool activated = true;

    protected abstract IEnumerable<ETCAxis> Axes();

    protected virtual void OnEnable() { foreach (var a in Axes()) ETCInput.Register(a); }
    protected virtual void OnDisable() { foreach (var a in Axes()) ETCInput.Unregister(a); }
}

public class ETCJoystick : ETCBase
{
    public ETCAxis axisX = new ETCAxis("Horizontal");
    public ETCAxis axisY = new ETCAxis("Vertical");

    protected override IEnumerable<ETCAxis> Axes() { return new[] { axisX, axisY }; }
}

public class ETCTouchPad : ETCBase
{
    public ETCAxis axisX = new ETCAxis("Horizontal");
    public ETCAxis axisY = new ETCAxis("Vertical");

    protected override IEnumerable<ETCAxis> Axes() { return new[] { axisX, axisY }; }
}

public class ETCButton : ETCBase
{
    public ETCAxis axis = new ETCAxis("Button");

    protected override IEnumerable<ETCAxis> Axes() { return new[] { axis }; }
}
