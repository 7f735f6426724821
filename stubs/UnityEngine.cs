// Stand-in for the Unity engine: what the game's scripts call, plus Scene.Load and Scene.Frame for the start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public enum KeyCode { A, D, S, W, L, Space, Escape, LeftShift, LeftControl, Mouse0 }

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    internal float this[int i] => i == 0 ? x : i == 1 ? y : z;

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        var d = target + current * -1;
        var length = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
    }
}

public struct Quaternion
{
    internal N.Quaternion q;
    public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };

    // Turns about z, then x, then y, as Unity does.
    public static Quaternion Euler(float x, float y, float z) =>
        new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Degree, x * Degree, z * Degree) };
    const float Degree = MathF.PI / 180;

    public static Vector3 operator *(Quaternion a, Vector3 v)
    {
        var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
        return new Vector3(r.X, r.Y, r.Z);
    }
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Round(float f) => MathF.Round(f);
}

public static class Random
{
    /// <summary>
    /// Unity's float Range can return max itself; NextSingle stays below 1, so this stub never
    /// does.
    /// </summary>
    public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
}

public static class Time
{
    public static float deltaTime, timeScale = 1;
}

public static class Cursor
{
    public static bool visible = true;
}

public static class Input
{
    public static HashSet<KeyCode> held = new(), last = new();
    public static Dictionary<string, float> axes = new();
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
    /// <summary>
    /// Returns the raw value that Play set, or 0 for an axis never set, unlike Unity, which throws
    /// for an axis not set up in its Input Manager.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public record WaitForSeconds(float seconds);

public class GameObject
{
    public string name, tag;
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();
    internal float? destroyIn;
    internal bool started;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Only sets the flag; Unity also sends OnEnable or OnDisable, which this stub never does.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public static GameObject Find(string name) => Scene.objects.Find(g => g.activeSelf && g.name == name);
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal Component Clone() => (Component)MemberwiseClone();
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    // Read through the parent chain; the scripts set them on roots only.
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = value;
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = value;
    }

    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
}

public class Camera : Component
{
}

public class AudioSource : Component
{
    public int plays;
    /// <summary>
    /// Only counts calls; no clip is played, unlike Unity.
    /// </summary>
    public void Play() => plays++;
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool useGravity = true;
}

// A box of size scaled by localScale, centred on its object.
public class Collider : Component
{
    /// <summary>
    /// Unity's Collider base class has no size; there, BoxCollider carries it.
    /// </summary>
    public Vector3 size = new Vector3(1, 1, 1);
    public bool isTrigger;
    internal float Half(int i) => size[i] * transform.localScale[i] / 2;
    internal float Min(int i) => transform.position[i] - Half(i);
    internal float Max(int i) => transform.position[i] + Half(i);
    internal bool Overlaps(Collider o) => Enumerable.Range(0, 3).All(i => Min(i) < o.Max(i) && o.Min(i) < Max(i));
    internal bool Meets(Vector3 a, Vector3 b) => Enumerable.Range(0, 3).All(i => Min(i) <= Math.Max(a[i], b[i]) && Math.Min(a[i], b[i]) <= Max(i));
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Scene.Run(routine);

    public static void Destroy(GameObject obj, float t) => obj.destroyIn = t;

    // A field that points at the original points at the copy. The copy wakes at once.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // Unlike Unity, which clones the whole hierarchy, this copies only the original's own
        // components and none of its child objects.
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.localPosition = position;
        copy.transform.localRotation = rotation;
        copy.components = original.components.Select(c => c.Clone()).ToList();
        foreach (var c in copy.components)
        {
            foreach (var f in c.GetType().GetFields())
            {
                if (f.GetValue(c) == original) f.SetValue(c, copy);
            }
        }
        Scene.objects.Add(copy);
        Scene.Send(copy, "Awake");
        return copy;
    }
}

public static class Physics
{
    // Exact for a ray along an axis, as the scripts cast. A box that holds the origin is not hit.
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Scene.Live<Collider>()
        .Any(c => !c.isTrigger && !c.Meets(origin, origin) && c.Meets(origin, origin + direction * maxDistance));
}

public static class Scene
{
    public static List<GameObject> objects = new();
    static List<(IEnumerator routine, float at)> routines = new();
    static HashSet<(Collider, Collider)> touching = new();
    static float clock;

    // Starts afresh: new objects, time and input.
    public static void Load(params GameObject[] scene)
    {
        objects = scene.ToList();
        routines.Clear();
        Time.timeScale = 1;
        Input.last.Clear();
        foreach (var g in scene.Where(g => g.activeSelf)) Send(g, "Awake");
    }

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        clock += Time.deltaTime;
        var due = routines.FindAll(r => r.at <= clock);
        routines.RemoveAll(due.Contains);
        var live = objects.FindAll(g => g.activeSelf);
        foreach (var g in live.Where(g => !g.started))
        {
            g.started = true;
            Send(g, "Start");
        }
        foreach (var g in live.Where(g => g.activeSelf)) Send(g, "Update");
        due.ForEach(r => Run(r.routine));
        Step(Time.deltaTime);
        objects.RemoveAll(g => (g.destroyIn -= Time.deltaTime) <= 0);
        Input.last = new(Input.held);
    }

    internal static List<T> Live<T>() => objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();

    // Resumes once the seconds waited have passed, else next frame.
    internal static void Run(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((routine, clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    internal static void Send(GameObject g, string message, params object[] args)
    {
        foreach (var b in g.components.OfType<MonoBehaviour>()) b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
    }

    static void Step(float dt)
    {
        var colliders = Live<Collider>();
        foreach (var rb in Live<Rigidbody>())
        {
            if (rb.useGravity) rb.velocity.y -= 9.81f * dt;
            var t = rb.transform;
            t.position += rb.velocity * dt;
            var body = rb.GetComponent<Collider>();
            if (body == null || body.isTrigger || rb.velocity.y >= 0) continue;
            // A falling body comes to rest on a solid collider that has no Rigidbody.
            foreach (var c in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() == null && body.Overlaps(c)))
            {
                t.position = new Vector3(t.position.x, c.Max(1) + body.Half(1), t.position.z);
                rb.velocity.y = 0;
            }
        }
        // A trigger starting to overlap tells both sides, once until they part.
        var now = new HashSet<(Collider, Collider)>();
        // Unity sends trigger messages only when one of the two objects has a Rigidbody; this stub
        // sends them for any overlapping pair.
        foreach (var a in colliders.Where(c => c.isTrigger))
        {
            foreach (var b in colliders.Where(b => a != b && a.gameObject.activeSelf && b.gameObject.activeSelf && !now.Contains((b, a)) && a.Overlaps(b)))
            {
                now.Add((a, b));
                if (!touching.Add((a, b))) continue;
                Send(a.gameObject, "OnTriggerEnter", b);
                Send(b.gameObject, "OnTriggerEnter", a);
            }
        }
        touching = now;
    }
}
