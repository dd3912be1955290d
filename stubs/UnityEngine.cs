// A plain stand-in for Unity in 2D: what the scripts call, and Engine for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }

public enum Space { Self }

public enum RigidbodyConstraints2D { FreezePosition = 3, FreezeAll = 7 }

public record struct Vector2(float x, float y)
{
    public static Vector2 right => new(1, 0);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
}

public record struct Quaternion(float z);

public static class Mathf
{
    public const float PI = MathF.PI;
    public static float Abs(float f) => MathF.Abs(f);
    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
    public static float Asin(float f) => MathF.Asin(f);
}

/// <summary>
/// Fixed at one sixtieth of a second in this stub; Unity's deltaTime is the real time since the
/// previous frame.
/// </summary>
public static class Time { public const float deltaTime = 1 / 60f; }

public static class Debug { public static void Log(object message) => Console.Error.WriteLine(message); }

// Set by the host
public static class Input
{
    public static Dictionary<string, float> axes = new();
    public static Vector3 mousePosition;
    public static bool mouseHeld;
    /// <summary>
    /// An axis that was never set gives 0 here, whereas Unity throws for an axis name that is not
    /// defined.
    /// </summary>
    public static float GetAxis(string name) => axes.GetValueOrDefault(name);
}

public class Object
{
    /// <summary>
    /// This is only a null check, while Unity's Object also converts to false once the object has
    /// been destroyed.
    /// </summary>
    public static implicit operator bool(Object o) => o is not null;
    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public Transform transform = new();
    public int layer;
    public bool activeSelf = true;
    internal List<Component> components = new();
    public GameObject() => Engine.objects.Add(this);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        components.Add(new T { gameObject = this });
        return (T)components[^1];
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

// A child follows its parent's place and turn; rotation.z is sin(angle / 2)
public class Transform
{
    public Transform parent;
    public Vector3 localPosition;
    float angle;
    internal float Angle => (parent?.Angle ?? 0) + angle;
    public Quaternion rotation => new(Mathf.Sin(Angle * Mathf.PI / 360));

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.Angle);
        set => localPosition = parent == null ? value : Turn(value + parent.position * -1, -parent.Angle);
    }

    /// <summary>
    /// Only z is applied, and x, y and relativeTo are ignored, unlike Unity, which turns about
    /// every given axis.
    /// </summary>
    public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => angle += z;

    public void RotateAround(Vector3 point, Vector3 axis, float degrees)
    {
        position = point + Turn(position + point * -1, degrees * axis.z);
        angle += degrees * axis.z;
    }

    static Vector3 Turn(Vector3 v, float degrees)
    {
        float r = degrees * Mathf.PI / 180, c = Mathf.Cos(r), s = Mathf.Sin(r);
        return new(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
    }
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
    internal void Send(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
}

public record WaitForSeconds(float seconds);

/// <summary>
/// Bodies here have no gravity and move only by velocity in Engine.Frame, unlike Unity, where a
/// dynamic Rigidbody2D falls by default.
/// </summary>
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public RigidbodyConstraints2D constraints;
}

// A box of this size about its object
public class Collider2D : Component
{
    public Vector2 size = new(1, 1);

    internal bool Touches(Vector3 p, float radius)
    {
        Vector3 d = p + transform.position * -1;
        float dx = MathF.Max(Mathf.Abs(d.x) - size.x / 2, 0), dy = MathF.Max(Mathf.Abs(d.y) - size.y / 2, 0);
        return dx * dx + dy * dy <= radius * radius;
    }
}

public record struct RaycastHit2D(Collider2D collider);

public static class Physics2D
{
    // Tries nine points along the sweep
    public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
        new(Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => (layerMask >> c.gameObject.layer & 1) == 1
            && Enumerable.Range(0, 9).Any(i => c.Touches(origin + (Vector3)direction * (distance * i / 8), radius))));
}

// Orthographic, 800 x 600 pixels at 60 a unit
public class Camera : Component
{
    public static Camera main => FindObjectOfType<Camera>();
    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 400) / 60, (p.y - 300) / 60, p.z);
}

public static class Engine
{
    internal static List<GameObject> objects = new();
    static List<(IEnumerator routine, double at)> waiting = new();
    static double time;
    static bool mouseWasHeld;
    static GameObject dragged;

    public static void Clear()
    {
        objects.Clear();
        waiting.Clear();
    }

    internal static void Run(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            waiting.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    // Free bodies move, the mouse picks what it presses, scripts run, coroutines resume
    public static void Frame()
    {
        time += Time.deltaTime;
        Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>();
        foreach (Rigidbody2D b in bodies.Where(b => !bodies.Any(f => f.constraints.HasFlag(RigidbodyConstraints2D.FreezePosition) && (f == b || f.transform.parent == b.transform))))
        {
            b.transform.position += (Vector3)b.velocity * Time.deltaTime;
        }
        if (Input.mouseHeld && !mouseWasHeld)
        {
            Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            dragged = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.Touches(p, 0))?.gameObject;
        }
        mouseWasHeld = Input.mouseHeld;
        foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (!m.started)
            {
                m.started = true;
                m.Send("Start");
            }
            m.Send("Update");
            if (mouseWasHeld && m.gameObject == dragged)
            {
                m.Send("OnMouseDrag");
            }
        }
        foreach (var w in waiting.Where(w => w.at <= time).ToList())
        {
            waiting.Remove(w);
            Run(w.routine);
        }
    }
}
