// Stand-in for the Unity engine: only the UnityEngine members that src/ calls. Engine, the host's side, plays the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object {
    public string name { get; set; }

    public static void DontDestroyOnLoad(Object target) {
    }
}

public class GameObject : Object {
    /// <summary>
    /// Every GameObject ever created stays in this list for Find, so a name matches whichever
    /// object was made first.
    /// </summary>
    private static readonly List<GameObject> all = new();
    private readonly List<MonoBehaviour> components = new();

    public GameObject() {
        all.Add(this);
    }

    public static GameObject Find(string name) {
        return all.Find(go => go.name == name);
    }

    public T AddComponent<T>() where T : MonoBehaviour, new() {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        Engine.Call(component, "Awake");
        return component;
    }

    /// <summary>
    /// A component without that method is silently skipped. In Unity, by default, a message with no
    /// receiver logs an error.
    /// </summary>
    public void SendMessage(string methodName, object value) {
        foreach (MonoBehaviour component in components.ToArray()) {
            Engine.Call(component, methodName, value);
        }
    }
}

public class MonoBehaviour : Object {
    public GameObject gameObject { get; internal set; }

    public void StartCoroutine(string methodName) {
        Engine.Start(this, methodName, (IEnumerator)Engine.Call(this, methodName));
    }

    public void StartCoroutine(IEnumerator routine) {
        Engine.Start(this, null, routine);
    }

    public void StopCoroutine(string methodName) {
        Engine.Stop(this, methodName);
    }
}

/// <summary>
/// The wait counts Engine's played clock in milliseconds, not unscaled real time as in Unity. It
/// only ends through Engine.Play.
/// </summary>
public class WaitForSecondsRealtime {
    private readonly long until;

    public WaitForSecondsRealtime(float time) {
        until = Engine.now + (long)Math.Round(time * 1000);
    }

    public bool keepWaiting {
        get { return Engine.now < until; }
    }
}

public static class Debug {
    public static void Log(object message) {
        Console.WriteLine(message);
    }
}

/// <summary>
/// Values live only in memory for the process, unlike Unity, which stores PlayerPrefs on disk.
/// </summary>
public static class PlayerPrefs {
    private static readonly Dictionary<string, int> ints = new();

    public static int GetInt(string key, int defaultValue) {
        return ints.GetValueOrDefault(key, defaultValue);
    }

    public static void SetInt(string key, int value) {
        ints[key] = value;
    }
}

public delegate void AndroidJavaRunnable();

// Reaches the Android stand-ins of this assembly by their Java class names, by reflection.
public class AndroidJavaObject : IDisposable {
    private readonly Type type;
    private readonly object instance;

    public AndroidJavaObject(string className, params object[] args) {
        type = JavaClass(className);
        instance = Activator.CreateInstance(type, Unwrap(args));
    }

    internal AndroidJavaObject(Type type, object instance) {
        this.type = type;
        this.instance = instance;
    }

    public void Call(string methodName, params object[] args) {
        Invoke<object>(instance, methodName, args);
    }

    public T Call<T>(string methodName, params object[] args) {
        return Invoke<T>(instance, methodName, args);
    }

    public void CallStatic(string methodName, params object[] args) {
        Invoke<object>(null, methodName, args);
    }

    public T GetStatic<T>(string fieldName) {
        return Wrap<T>(type.GetField(fieldName).GetValue(null));
    }

    /// <summary>
    /// Nothing is released here, unlike Unity, which frees the Java reference.
    /// </summary>
    public void Dispose() {
    }

    internal static Type JavaClass(string className) {
        return typeof(AndroidJavaObject).Assembly.GetType(className, true);
    }

    private T Invoke<T>(object target, string methodName, object[] args) {
        MethodInfo method = Array.Find(type.GetMethods(), m => m.Name == methodName && m.GetParameters().Length == args.Length);
        return Wrap<T>(method.Invoke(target, Unwrap(args)));
    }

    private static T Wrap<T>(object value) {
        if (value != null && typeof(T) == typeof(AndroidJavaObject))
            return (T)(object)new AndroidJavaObject(value.GetType(), value);
        return (T)value;
    }

    private static object[] Unwrap(object[] args) {
        return Array.ConvertAll(args, a => a is AndroidJavaObject o ? o.instance : a);
    }
}

public class AndroidJavaClass : AndroidJavaObject {
    public AndroidJavaClass(string className) : base(JavaClass(className), null) {
    }
}

public static class Engine {
    private const long FrameMs = 20;
    internal static long now;
    private static readonly List<(MonoBehaviour owner, string name, IEnumerator body)> routines = new();

    // Plays seconds of frames: each moves the clock on and resumes the coroutines whose wait is over.
    public static void Play(float seconds) {
        for (long end = now + (long)Math.Round(seconds * 1000); now < end;) {
            now = Math.Min(now + FrameMs, end);
            foreach (var r in routines.ToArray()) {
                if (routines.Contains(r) && !Step(r.body))
                    routines.Remove(r);
            }
        }
    }

    internal static void Start(MonoBehaviour owner, string name, IEnumerator body) {
        if (Step(body))
            routines.Add((owner, name, body));
    }

    internal static void Stop(MonoBehaviour owner, string name) {
        routines.RemoveAll(r => r.owner == owner && r.name == name);
    }

    internal static object Call(object target, string methodName, params object[] args) {
        MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return method == null ? null : method.Invoke(target, args);
    }

    private static bool Step(IEnumerator body) {
        WaitForSecondsRealtime wait = body.Current as WaitForSecondsRealtime;
        return wait != null && wait.keepWaiting || body.MoveNext();
    }
}
