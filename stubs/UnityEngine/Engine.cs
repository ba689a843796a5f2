// A plain stand-in for the Unity engine, not a rebuild of it: only what the game's scripts, the example and the tests call.
// The host builds a scene in code and calls Engine.Step() once a frame; nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }
public class SpaceAttribute : Attribute { }
public class RequireComponent(Type type) : Attribute { }

public class Object
{
    public string name;

    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static implicit operator bool(Object o) => o != null;

    // An active copy in the scene, its components' fields as they are.
    public static GameObject Instantiate(GameObject original)
    {
        GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
        copy.transform.position = original.transform.position;
        copy.transform.localScale = original.transform.localScale;
        foreach (Component component in original.components)
        {
            // A shallow MemberwiseClone that is always active, unlike Unity, which remaps
            // references to the copy's own parts and keeps the original's active state.
            copy.Add((Component)component.MemberwiseClone());
        }
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this, name = name };
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

    internal Component Add(Component component)
    {
        component.gameObject = this;
        component.name = name;
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

// A child keeps its offset to its parent, so it moves with it.
public class Transform : Component
{
    Transform parentTransform;
    Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Vector3 position
    {
        get => parentTransform ? parentTransform.position + localPosition : localPosition;
        // Only the parent's position counts; its scale is ignored, unlike Unity, where a child
        // also takes on its parent's scale and rotation.
        set => localPosition = parentTransform ? value - parentTransform.position : value;
    }

    public Transform parent
    {
        get => parentTransform;
        set
        {
            Vector3 world = position;
            parentTransform = value;
            position = world;
        }
    }
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Console.WriteLine(message);

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class WaitForSeconds(float seconds) { internal float seconds = seconds; }

// The engine's loop: the host sets a scene up, then calls Step() for each frame, one fixed step of 0.02 s.
public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
    static List<(IEnumerator routine, float wake)> waiting = new List<(IEnumerator, float)>();

    // An empty scene.
    public static void Reset()
    {
        objects.Clear();
        awoken.Clear();
        waiting.Clear();
        Physics2D.contacts.Clear();
        Time.time = 0;
        Time.timeScale = 1;
    }

    // An object that is not in the scene (a prefab) until it is instantiated.
    public static GameObject Asset(string name)
    {
        GameObject asset = new GameObject(name);
        objects.Remove(asset);
        return asset;
    }

    // Sets a private [SerializeField] field by name, as a scene file does.
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    public static void Step()
    {
        // New behaviours get Awake and Start together in the next Step, and FixedUpdate runs once
        // per Step; Unity calls Awake at creation and may run FixedUpdate zero or several times a
        // frame.
        MonoBehaviour[] fresh = All<MonoBehaviour>().Where(awoken.Add).ToArray();
        Call(fresh, "Awake");
        Call(fresh, "Start");
        if (Time.timeScale > 0)
        {
            Call(All<MonoBehaviour>(), "FixedUpdate");
            Physics2D.Simulate();
        }
        Call(All<MonoBehaviour>(), "Update");
        foreach (var coroutine in waiting.ToArray().Where(c => Time.time >= c.wake && waiting.Remove(c)))
        {
            Resume(coroutine.routine);
        }
        Input.down.Clear();
        Time.time += Time.deltaTime;
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    internal static void Send(GameObject target, string message, object argument) =>
        Call(target.components.OfType<MonoBehaviour>().ToArray(), message, argument);

    internal static T[] All<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();

    static void Call(MonoBehaviour[] behaviours, string message, object argument = null)
    {
        // Only the object's activeSelf is checked, not enabled, unlike Unity, which skips Start
        // and the update calls for a disabled behaviour.
        foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeSelf && awoken.Contains(b)))
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : [argument], null);
        }
    }
}

public static class Time
{
    public static float time, timeScale = 1, fixedDeltaTime = 0.02f;

    public static float deltaTime => fixedDeltaTime * timeScale;
}

// What the host feeds: axes stay as set, a button is down for one frame.
public static class Input
{
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static HashSet<string> down = new HashSet<string>();

    /// <summary>
    /// Returns the set value at once, unlike Unity, whose keyboard axes ease toward it.
    /// </summary>
    public static float GetAxis(string name) => axes.GetValueOrDefault(name);

    public static bool GetButtonDown(string name) => down.Contains(name);
}

public static class Screen { public static int width = 960, height = 540; }

// An orthographic camera.
public class Camera : Behaviour
{
    public float orthographicSize = 5;

    public static Camera main => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == "MainCamera")?.GetComponent<Camera>();

    public Vector3 WorldToScreenPoint(Vector3 point) =>
        new Vector3(Screen.width / 2f, Screen.height / 2f) + (point - transform.position) * (Screen.height / 2f / orthographicSize);
}

// Nothing is drawn.
public static class Debug { public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration) { } }
public static class Gizmos { public static Color color; public static void DrawWireSphere(Vector3 center, float radius) { } }
public static class Application { public static bool isPlaying = true; }
