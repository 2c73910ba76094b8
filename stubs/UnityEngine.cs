// A stand-in for the part of the Unity engine that the scripts call, and its player loop: not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static System.Reflection.BindingFlags;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    /// <summary>
    /// Prints each number in its shortest invariant form, such as (2, 0, 0), unlike Unity, which
    /// prints a fixed number of decimal places.
    /// </summary>
    public override string ToString() => FormattableString.Invariant($"({x}, {y}, {z})");
}

public enum KeyCode { F }

public static class Input
{
    internal static KeyCode[] Pressed = { };
    public static bool GetKeyDown(KeyCode key) => Pressed.Contains(key);
}

public class SerializeField : Attribute { }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class SpaceAttribute : Attribute { }
public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }

public class Object
{
    public string name { get; set; }

    // The copy has the original's children; its components are made anew, then given the serialized fields
    public static T Instantiate<T>(T original) where T : Object
    {
        var copies = new Dictionary<Object, Object>();
        Copy(original as GameObject ?? (original as Component).gameObject, null, copies).SetActive(true);
        // This stub carries only value types, strings and Object references to the copies. Unity
        // also copies serializable lists and classes.
        foreach (var (from, to) in copies)
            for (var type = from.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(Instance | Public | NonPublic | DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && (field.FieldType.IsValueType || field.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(field.FieldType)))
                    {
                        var value = field.GetValue(from);
                        field.SetValue(to, value is Object reference && copies.ContainsKey(reference) ? copies[reference] : value);
                    }
        return (T)copies[original];
    }

    static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> copies)
    {
        var to = new GameObject(from.name);
        to.SetActive(from.activeSelf);
        to.transform.SetParent(parent);
        copies[from] = to;
        copies[from.transform] = to.transform;
        foreach (var component in from.Components.Skip(1)) copies[component] = to.AddComponent(component.GetType());
        foreach (var child in from.transform.children) Copy(child.gameObject, to.transform, copies);
        return to;
    }

    public static void Destroy(Object obj) => PlayerLoop.Doomed.Add(obj);
    public static T[] FindObjectsOfType<T>() => GameObject.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<T>().ToArray();
    internal virtual void OnDestroyed() { }
}

public class GameObject : Object
{
    internal static List<GameObject> Scene = new List<GameObject>();
    internal List<Component> Components { get; } = new List<Component>();
    public GameObject(string name) { this.name = name; Scene.Add(this); AddComponent<Transform>(); }
    public Transform transform => (Transform)Components[0];
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
    /// <summary>
    /// This stub only sets the flag. Unity also sends OnEnable or OnDisable to the object's scripts
    /// when its active state in the hierarchy changes.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        Components.Add(component);
        return component;
    }
    public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 localPosition { get; set; }
    public Vector3 position { get => localPosition + (parent?.position ?? default); set => localPosition = value - (parent?.position ?? default); }
    public Transform parent { get; private set; }
    internal List<Transform> children { get; } = new List<Transform>();
    public void SetParent(Transform newParent)
    {   // keeps the world position
        var stays = position;
        parent?.children.Remove(this);
        (parent = newParent)?.children.Add(this);
        position = stays;
    }
    // which way an object faces is the renderer's: not kept here
    public void LookAt(Vector3 target) { }
    public void Rotate(Vector3 axis, float angle) { }
}

public class Behaviour : Component { }

public class MonoBehaviour : Behaviour
{
    internal bool Started { get; set; }
    public static void print(object message) => Console.WriteLine(message);

    internal void Call(string message)
    {   // the script's own or inherited method; its exception is logged and the frame goes on
        for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            if (type.GetMethod(message, Instance | Public | NonPublic | DeclaredOnly, Type.EmptyTypes) is MethodInfo method)
            {
                try { method.Invoke(this, null); } catch (TargetInvocationException e) { print(e.InnerException); }
                return;
            }
    }
}

public class ScriptableObject : Object { }

public static class PlayerLoop
{
    internal static List<Object> Doomed = new List<Object>();

    public static void Clear()
    {
        GameObject.Scene.Clear();
        Doomed.Clear();
    }

    // One frame with the keys pressed in it: Start once, then Update, on the active objects' scripts; then the frame's Destroy calls
    public static void RunFrame(params KeyCode[] keys)
    {
        Input.Pressed = keys;
        var scripts = Object.FindObjectsOfType<MonoBehaviour>();
        // This stub never sends Awake or OnEnable, unlike Unity, which sends them before Start.
        foreach (var script in scripts.Where(s => !s.Started))
        {
            script.Started = true;
            script.Call("Start");
        }
        foreach (var script in scripts) script.Call("Update");
        Doomed.ForEach(Remove);
        Doomed.Clear();
    }

    static void Remove(Object obj)
    {
        if (obj is GameObject gameObject)
        {
            GameObject.Scene.Remove(gameObject);
            gameObject.Components.ForEach(c => c.OnDestroyed());
            gameObject.transform.children.ForEach(t => Remove(t.gameObject));
        }
        else if (obj is Component component && component.gameObject.Components.Remove(component)) component.OnDestroyed();
    }
}
