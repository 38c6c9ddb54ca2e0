// Stand-in for UnityEngine's Transform and RectTransform (engine stand-in; no real engine here).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal Vector3 _localPosition = Vector3.zero, _localScale = Vector3.one;
    internal Quaternion _localRotation = Quaternion.identity;
    internal Transform _parent;
    internal readonly List<Transform> children = new List<Transform>();

    public Transform parent { get => _parent; set => SetParent(value, true); }
    public Transform root => _parent == null ? this : _parent.root;
    public int childCount => children.Count;
    /// <summary>
    /// An index out of range throws the List's ArgumentOutOfRangeException here, whereas Unity
    /// throws a UnityException ("Transform child out of bounds").
    /// </summary>
    public Transform GetChild(int index) => children[index];

    public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
    public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
    public Vector3 localScale { get => _localScale; set => _localScale = value; }
    public Vector3 position
    {
        get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
        set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
        set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    /// <summary>
    /// This multiplies the local scales of the chain component by component and ignores every
    /// parent's rotation. Unity derives lossyScale from the world matrix, so under a rotated,
    /// non-uniformly scaled parent the two give different values.
    /// </summary>
    public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;

    static float Inv(float f) => f == 0f ? 0f : 1f / f;
    static Vector3 Div(Vector3 v, Vector3 s) => new Vector3(v.x * Inv(s.x), v.y * Inv(s.y), v.z * Inv(s.z));
    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
        return _parent == null ? v : _parent.TransformPoint(v);
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 v = _parent == null ? p : _parent.InverseTransformPoint(p);
        return Div(Quaternion.Inverse(_localRotation) * (v - _localPosition), _localScale);
    }
    public Vector3 TransformDirection(Vector3 d) => rotation * d;
    public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

    public void Rotate(Vector3 eulers) => _localRotation = _localRotation * Quaternion.Euler(eulers);
    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 worldPosition, Vector3? worldUp = null)
    {
        Vector3 d = worldPosition - position;
        if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp ?? Vector3.up);
    }

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        if (p == _parent) return;
        for (Transform t = p; t != null; t = t._parent) if (t == this) { Debug.LogError("Can't parent a transform to its own child."); return; }
        Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
        SceneData scene = gameObject.RootData();
        Detach();
        _parent = p;
        if (p != null) p.children.Add(this);
        else SceneData.AddRoot(scene, gameObject);
        if (worldPositionStays) { position = pos; rotation = rot; _localScale = Div(scale, p == null ? Vector3.one : p.lossyScale); }
        Lifecycle.RefreshTree(gameObject);
    }
    // Removes this transform from its parent's children (or its scene's roots).
    internal void Detach()
    {
        if (_parent != null) { _parent.children.Remove(this); _parent = null; }
        else gameObject.sceneData?.roots.Remove(gameObject);
        gameObject.sceneData = null;
    }
    public void SetSiblingIndex(int index)
    {
        if (_parent != null) Move(_parent.children, this, index);
        else if (gameObject.sceneData != null) Move(gameObject.sceneData.roots, gameObject, index);
    }
    static void Move<T>(List<T> list, T item, int index) { list.Remove(item); list.Insert(Math.Max(0, Math.Min(index, list.Count)), item); }
    public void SetAsFirstSibling() => SetSiblingIndex(0);
    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

    public Transform Find(string n)
    {
        Transform t = this;
        foreach (string part in n.Split('/'))
            if ((t = t.children.Find(c => c.name == part)) == null) return null;
        return t;
    }

    // Swaps this transform for another (AddComponent<RectTransform> on a plain GameObject).
    internal void ReplaceWith(Transform t)
    {
        GameObject go = gameObject;
        t._localPosition = _localPosition; t._localRotation = _localRotation; t._localScale = _localScale;
        t._parent = _parent;
        if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = t;
        foreach (Transform c in children) { c._parent = t; t.children.Add(c); }
        children.Clear();
        t._gameObject = go;
        go.components[go.components.IndexOf(this)] = t;
        Engine.allComponents[Engine.allComponents.IndexOf(this)] = t;
        go._transform = t;
        destroyed = true;
    }
}

public sealed class RectTransform : Transform
{
    public enum Axis { Horizontal = 0, Vertical = 1 }
    public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100f, 100f);
    Vector2 _anchoredPosition;

    // The anchored position also moves the local position (anchors are not laid out here).
    public Vector2 anchoredPosition
    {
        get => _anchoredPosition;
        set { _anchoredPosition = value; localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
    Vector2 ParentSize() => parent is RectTransform p ? new Vector2(p.rect.width, p.rect.height) : new Vector2(Screen.width, Screen.height);
    public Rect rect
    {
        get
        {
            Vector2 ps = anchorMin.x != anchorMax.x || anchorMin.y != anchorMax.y ? ParentSize() : new Vector2(0f, 0f);
            float w = ps.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, h = ps.y * (anchorMax.y - anchorMin.y) + sizeDelta.y;
            return new Rect(-pivot.x * w, -pivot.y * h, w, h);
        }
    }
    public void SetSizeWithCurrentAnchors(Axis axis, float size)
    {
        Vector2 ps = ParentSize();
        if (axis == Axis.Horizontal) sizeDelta = new Vector2(size - ps.x * (anchorMax.x - anchorMin.x), sizeDelta.y);
        else sizeDelta = new Vector2(sizeDelta.x, size - ps.y * (anchorMax.y - anchorMin.y));
    }
}
