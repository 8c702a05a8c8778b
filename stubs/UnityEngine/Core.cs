// A plain stand-in for the Unity engine: objects, the frame loop, time, input, saved preferences.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
        Clone(original, clone => (clone.transform.position, clone.transform.rotation) = (position, rotation));

    public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays) =>
        Clone(original, clone => clone.transform.SetParent(parent, worldPositionStays));

    static GameObject Clone(GameObject original, Action<GameObject> place)
    {
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
        clone.components.Clear();
        foreach (var c in original.components)
        {
            var copy = (Component)c.MemberwiseClone();
            copy.gameObject = clone;
            clone.components.Add(copy);
            // Children are not copied: the clone's Transform starts with no parent or children,
            // whereas Unity clones the whole hierarchy.
            if (copy is Transform t)
                (clone.transform, t.parent, t.children) = (t, null, new List<Transform>());
        }
        place(clone);
        clone.Send("Awake");
        return clone;
    }

    /// <summary>
    /// Only a GameObject passes this cast, whereas Unity also destroys components and other
    /// objects; removal waits for the end of Step.
    /// </summary>
    public static void Destroy(Object obj) => PlayerLoop.destroyed.Add((GameObject)obj);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        PlayerLoop.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        if (c is Transform t)
        {
            components.Remove(transform);
            transform = t;
        }
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public void SetActive(bool value) => activeSelf = value;
    public static GameObject Find(string name) => PlayerLoop.Active().FirstOrDefault(o => o.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.Active().FirstOrDefault(o => o.tag == tag);

    internal void Send(string methodName, params object[] args)
    {
        foreach (var b in GetComponents<MonoBehaviour>())
            b.Send(methodName, args);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
    public Quaternion rotation = Quaternion.identity;
    internal Transform parent;
    internal List<Transform> children = new();

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        // Parent scale is ignored here, unlike Unity, which applies it to the local position.
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    // Unity turns by z, then x, then y
    public Vector3 eulerAngles
    {
        set => rotation = Quaternion.AngleAxis(value.y, Vector3.up) * Quaternion.AngleAxis(value.x, new Vector3(1, 0, 0))
            * Quaternion.AngleAxis(value.z, Vector3.forward);
    }

    public Vector3 up => rotation * Vector3.up;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    // only new objects get a parent, and keep their local position
    public void SetParent(Transform parent, bool worldPositionStays) => (this.parent = parent).children.Add(this);
}

public class RectTransform : Transform { }

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Run(routine, false);
    public void Invoke(string methodName, float time) => Run(Call(methodName, time, -1), true);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Run(Call(methodName, time, repeatRate), true);
    public void CancelInvoke() => PlayerLoop.routines.RemoveAll(r => r.owner == this && r.invoke);

    void Run(IEnumerator routine, bool invoke)
    {
        var r = new Routine(this, routine, invoke);
        PlayerLoop.routines.Add(r);
        r.Resume();
    }

    IEnumerator Call(string methodName, float time, float repeatRate)
    {
        for (float wait = time; wait >= 0; wait = repeatRate)
        {
            yield return new WaitForSeconds(wait);
            Send(methodName);
        }
    }

    // the scripts' Awake, Start, Update... are private: called by name
    internal void Send(string methodName, params object[] args) =>
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

record Routine(MonoBehaviour owner, IEnumerator routine, bool invoke)
{
    public float due;

    public void Resume()
    {
        if (!routine.MoveNext())
            PlayerLoop.routines.Remove(this);
        else
            due = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime);
    }
}

public class WaitForSeconds(float seconds) { internal readonly float seconds = seconds; }

public class SerializeField : Attribute { }

// The frame loop: the host steps it.
public static class PlayerLoop
{
    public static readonly List<GameObject> objects = new();
    internal static readonly List<Routine> routines = new();
    internal static readonly List<GameObject> destroyed = new();
    static HashSet<(Collider2D, Collider2D)> contacts = new();

    internal static GameObject[] Active() => objects.Where(o => o.activeSelf).ToArray();

    public static void Step()
    {
        Time.time += Time.deltaTime;
        Input.NextFrame();
        Call("FixedUpdate");
        Physics();
        Call("Update");
        foreach (var r in routines.ToArray())
            if (r.due <= Time.time && routines.Contains(r))
                r.Resume();
        foreach (var go in destroyed)
        {
            objects.Remove(go);
            routines.RemoveAll(r => r.owner.gameObject == go);
        }
        destroyed.Clear();
        if (SceneManager.loading != null)
            Load();
    }

    static void Call(string methodName)
    {
        foreach (var b in Active().SelectMany(o => o.GetComponents<MonoBehaviour>()))
        {
            if (!b.started)
            {
                b.started = true;
                b.Send("Start");
            }
            b.Send(methodName);
        }
    }

    static void Physics()
    {
        foreach (var rb in Active().Select(o => o.GetComponent<Rigidbody2D>()).Where(rb => rb != null))
            rb.Simulate();
        var cols = Active().SelectMany(o => o.GetComponents<CircleCollider2D>()).Where(c => c.enabled).ToArray();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < cols.Length; i++)
            for (int j = i + 1; j < cols.Length; j++)
            {
                var (a, b) = (cols[i], cols[j]);
                if ((a.GetComponent<Rigidbody2D>() ?? b.GetComponent<Rigidbody2D>()) != null
                    && Vector2.Distance(a.transform.position, b.transform.position) < a.radius + b.radius
                    && now.Add((a, b)) && !contacts.Contains((a, b)))
                {
                    // Every new overlap sends OnTriggerEnter2D, with no trigger flag, bounce or
                    // exit message; Unity sends it only when one of the colliders is a trigger.
                    a.gameObject.Send("OnTriggerEnter2D", b);
                    b.gameObject.Send("OnTriggerEnter2D", a);
                }
            }
        contacts = now;
    }

    // all the scene's objects exist before the first Awake
    static void Load()
    {
        (SceneManager.active, SceneManager.loading) = (SceneManager.loading, null);
        objects.Clear();
        routines.Clear();
        SceneManager.scenes[SceneManager.active]();
        foreach (var go in Active())
            go.Send("Awake");
    }
}

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// Time advances a fixed 0.02 s per Step and FixedUpdate runs once per Step, whereas Unity's
    /// deltaTime varies with the frame rate.
    /// </summary>
    public const float deltaTime = 0.02f, fixedDeltaTime = deltaTime, unscaledDeltaTime = deltaTime;
}

public enum KeyCode { Escape }

public static class Input
{
    static readonly Dictionary<string, float> axes = new();
    static HashSet<KeyCode> pressed = new(), down = new();

    /// <summary>
    /// The value comes back exactly as set, without the smoothing Unity applies to keyboard axes.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);

    // for the host
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    public static void PressKey(KeyCode key) => pressed.Add(key);
    internal static void NextFrame() => (down, pressed) = (pressed, new HashSet<KeyCode>());
}

public static class PlayerPrefs
{
    // a "key=value" a line
    public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");

    static Dictionary<string, int> Read() => File.Exists(path)
        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new Dictionary<string, int>();

    public static bool HasKey(string key) => Read().ContainsKey(key);
    public static int GetInt(string key) => Read().GetValueOrDefault(key);

    public static void SetInt(string key, int value)
    {
        var prefs = Read();
        prefs[key] = value;
        File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
    }
}

public static class Application
{
    public static int targetFrameRate;
    public static event Action quitting;
    /// <summary>
    /// Only the quitting event is raised; Unity would also close a built player.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

public static class Screen { public static int width = 1280, height = 720; }

public static class Cursor { public static bool visible = true; }
