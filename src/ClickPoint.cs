/*
 * Turns a left mouse click into a world point by casting a ray from the main camera through the
 * cursor in each frame where the chosen button phase occurs. The last hit's point, collider object
 * and layer sit on one shared instance that the static properties read, so other code can poll
 * them without holding a reference. When a hit lands and a target transform is set, the target
 * moves to the point and OnHit fires with it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ClickPoint : MonoBehaviour
{
    protected static ClickPoint _instance;
    /// <summary>
    /// Lazily resolves the shared instance: first any ClickPoint already in the scene, else a new
    /// GameObject with one added, so the static accessors never get null.
    /// </summary>
    protected static ClickPoint instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<ClickPoint>();

            if (_instance == null)
            {
                GameObject go = new GameObject();
                _instance = go.AddComponent<ClickPoint>();
            }

            return _instance;
        }
    }

    public LayerMask layerMask;
    public float rayLength = 1000;
    /// <summary>
    /// When true, only x and z are copied from the hit, so y keeps whatever it held before, which
    /// is zero on a fresh instance.
    /// </summary>
    public bool ignoreY = true;

    public Transform targetObject;
    public float targetRadius = 0.25f;

    public ButtonEventType eventType = ButtonEventType.Up;

    [Serializable]
    public class ClickPointEvent : UnityEvent<Vector3>
    {
    }
    public ClickPointEvent OnHit;

    protected Ray ray;
    protected RaycastHit hit;
    protected Vector3 _point;
    protected bool _hasHit;
    protected int _layer;
    protected GameObject _go;

    protected bool mustDoIt;
    protected Vector3 target;

    public static bool hasHit { get { return instance._hasHit; } }
    public static Vector3 point { get { return instance._point; } }
    public static int layer { get { return instance._layer; } }
    public static GameObject go { get { return instance._go; } }


    public enum ButtonEventType
    {
        Down = 0,
        Press = 1,
        Up = 2,
    }


    protected virtual void Update()
    {
        mustDoIt = false;

        switch (eventType)
        {
            case ButtonEventType.Down:
                mustDoIt = Input.GetMouseButtonDown(0);
                break;
            case ButtonEventType.Press:
                mustDoIt = Input.GetMouseButton(0);
                break;
            case ButtonEventType.Up:
                mustDoIt = Input.GetMouseButtonUp(0);
                break;
        }

        if (mustDoIt)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, rayLength, layerMask))
            {
                if (ignoreY)
                {
                    _point.x = hit.point.x;
                    _point.z = hit.point.z;
                }
                else
                {
                    _point = hit.point;
                }

                _go = hit.collider.gameObject;
                _layer = hit.collider.gameObject.layer;
                _hasHit = true;
            }
            else
            {
                _hasHit = false;
            }
        }
        else
        {
            _hasHit = false;
        }



        // OnHit is raised only when a target transform is assigned. A hit with no target still
        // updates the static properties but raises no event.
        if (_hasHit && targetObject != null)
        {
            targetObject.transform.position = _point;
            OnHit.Invoke(_point);
        }
    }
}
