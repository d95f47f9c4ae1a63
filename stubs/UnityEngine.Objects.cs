// Stand-in for UnityEngine's objects and player loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine;

public class Object
{
    public string name;
    static bool Dead(Object o) => o is null || (o is Component c ? Dead(c.gameObject) : o is GameObject g && !GameObject.all.Contains(g));
    public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    /// <summary>
    /// A shallow MemberwiseClone; Unity copies serialized fields, so nested serializable classes
    /// and arrays get their own copies.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object => (T)original.MemberwiseClone();
    public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation) => Instantiate(prefab, null, position);
    public static GameObject Instantiate(GameObject prefab, Transform parent, Vector3 position = default)
    {
        // Builds a new object from the prefab's recipe instead of cloning the prefab's hierarchy
        // as Unity does.
        var copy = prefab.recipe();
        copy.transform.parent = parent;
        copy.transform.position = position;
        copy.SetActive(true);
        return copy;
    }
    /// <summary>
    /// Takes effect at once, sending OnDisable and removing the whole tree; Unity defers
    /// destruction to the end of the frame and also sends OnDestroy.
    /// </summary>
    public static void Destroy(GameObject g)
    {
        g.SetActive(false);
        GameObject.all.RemoveAll(g.Tree().ToList().Contains);
    }
    public static T[] FindObjectsOfType<T>() => GameObject.Live<T>(GameObject.all);
}

public class GameObject : Object
{
    public static List<GameObject> all = new();
    public List<Component> components = new();
    public Transform transform;
    public bool activeSelf = true;
    public Func<GameObject> recipe;
    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        all.Add(this);
    }
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public IEnumerable<GameObject> Tree() => all.Where(g => g.transform.parent == transform).SelectMany(g => g.Tree()).Prepend(this);
    public static T[] Live<T>(IEnumerable<GameObject> objects) => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    public void SetActive(bool value)
    {
        var before = Live<MonoBehaviour>(Tree());
        activeSelf = value;
        var after = Live<MonoBehaviour>(Tree());
        foreach (var b in before.Except(after)) b.Send("OnDisable");
        foreach (var b in after.Except(before)) b.Wake();
    }
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this, name = name };
        components.Add(c);
        if (c is MonoBehaviour b && activeInHierarchy) b.Wake();
        return c;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() => Live<T>(Tree()).FirstOrDefault();
    public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    public Transform parent;
    public Transform Find(string name) => GameObject.all.FirstOrDefault(g => g.transform.parent == this && g.name == name)?.transform;
}

public class MonoBehaviour : Component
{
    public bool enabled = true;
    bool awake, started;
    public void Send(string message, params object[] args)
    {
        if (this != null) GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
    public void Wake()
    {
        if (!awake) Send("Awake");
        awake = true;
        Send("OnEnable");
    }
    public void Step(string message)
    {
        if (!started) Send("Start");
        started = true;
        Send(message);
    }
}

public class ScriptableObject : Object { }

public class Engine : SynchronizationContext
{
    static ConcurrentQueue<(SendOrPostCallback, object)> posted = new();
    public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));
    public static void Reset()
    {
        foreach (var g in GameObject.all.ToArray()) Object.Destroy(g);
        SetSynchronizationContext(new Engine());
    }
    static void Each(string message) => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList().ForEach(b => b.Step(message));
    public static void Frame()
    {
        for (int n = posted.Count; n > 0 && posted.TryDequeue(out var p); n--) p.Item1(p.Item2);
        Each("FixedUpdate");
        var colliders = Object.FindObjectsOfType<Collider2D>();
        // Only circle distance is tested, and only OnTriggerEnter2D is sent, to the trigger's
        // scripts; Unity also sends stay and exit messages, to both objects.
        foreach (var t in colliders.Where(c => c.isTrigger)) foreach (var o in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
        {
            if (((Vector2)t.transform.position - o.transform.position).magnitude >= t.radius + o.radius) t.touching.Remove(o);
            else if (t.touching.Add(o)) foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) b.Send("OnTriggerEnter2D", o);
        }
        Each("Update");
        Input.down.Clear();
    }
}
