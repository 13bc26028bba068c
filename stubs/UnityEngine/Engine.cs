// Stand-in for the Unity engine (UnityEngine): the player loop (Engine, not Unity API), Time, coroutines, messages, Instantiate, Destroy and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine;

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal float seconds;
    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public sealed class WaitForFixedUpdate : YieldInstruction { }

public class AsyncOperation : YieldInstruction
{
    public bool isDone => true;
    public float progress => 1f;
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string methodName;
    internal bool done, waiting;
    internal double until = -1;
    internal int frame;
    internal List<Coroutine> waiters;

    internal void Step()
    {
        if (done) return;
        bool more;
        try
        {
            more = routine.MoveNext();
        }
        catch (Exception e)
        {
            more = false;
            Engine.Report(e);
        }
        if (done) return;
        if (!more)
        {
            End();
            return;
        }
        object y = routine.Current;
        frame = Time.frameCount;
        until = y is WaitForSeconds w ? Engine.time + w.seconds : -1;
        waiting = false;
        if (y is IEnumerator e2) y = owner.StartCoroutine(e2);
        if (y is Coroutine c && !c.done && !done)
        {
            waiting = true;
            (c.waiters ??= new List<Coroutine>()).Add(this);
        }
    }
    internal void Stop()
    {
        if (done) return;
        done = true;
        owner.routines.Remove(this);
        foreach (Coroutine w in waiters ?? new List<Coroutine>()) w.waiting = false;
    }
    void End()
    {
        done = true;
        owner.routines.Remove(this);
        foreach (Coroutine w in waiters ?? new List<Coroutine>())
        {
            if (w.waiting && !w.done) w.Step();
        }
    }
    internal bool Due => !done && !waiting && frame < Time.frameCount && (until < 0 || Engine.time + 1e-5 >= until);
}

public static class Time
{
    public static float time => (float)Engine.time;
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float unscaledTime => (float)Engine.realtime;
    public static float realtimeSinceStartup => (float)Engine.realtime;
    public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelTime);
    public static int frameCount { get; internal set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float maximumDeltaTime { get; set; } = 0.33333334f;
    static float scale = 1f;
    public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
}

// The player loop that the host and the tests drive. Not part of Unity's API.
public static class Engine
{
    sealed class Msg
    {
        public MethodInfo m;
        public Type p;
    }

    sealed class Invocation
    {
        public MonoBehaviour owner;
        public string name;
        public double due;
        public float repeat;
        public int frame;
        public bool dead;
    }

    internal static int nextId, defer, pendingLevel = -1;
    internal static double time, realtime, levelTime;
    internal static bool inFrame, dirty;
    internal static List<GameObject> objects = new();
    internal static List<Component> comps = new();
    internal static List<Coroutine> coroutines = new();
    static List<Invocation> invokes = new();
    static List<Object> pendingDestroy = new();
    static List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();
    static HashSet<(BoxCollider, BoxCollider)> pairs = new HashSet<(BoxCollider, BoxCollider)>();
    static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
    internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
    static Dictionary<Type, Dictionary<string, Msg[]>> msgCache = new Dictionary<Type, Dictionary<string, Msg[]>>();
    static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
    static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ValueType) };

    /// <summary>Folder that Resources.Load reads text assets from.</summary>
    public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
    /// <summary>Exceptions thrown by game code during messages and coroutines (Unity logs and goes on).</summary>
    public static readonly List<Exception> Exceptions = new();
    /// <summary>Rethrow exceptions from game code instead of only logging them.</summary>
    public static bool ThrowExceptions;
    /// <summary>Set by Application.Quit.</summary>
    public static bool QuitRequested;

    /// <summary>All live scene GameObjects, in creation order.</summary>
    public static List<GameObject> Objects => objects.FindAll(g => g.IsLive);
    /// <summary>The live scene GameObjects without a parent.</summary>
    public static List<GameObject> Roots => objects.FindAll(g => g.IsLive && (object)g.tr.par == null);

    public static void Reset()
    {
        foreach (GameObject g in objects) Kill(g);
        foreach (Object o in prefabs.Values)
        {
            if (o is GameObject g) KillTree(g);
            o.destroyed = true;
        }
        objects.Clear();
        comps.Clear();
        coroutines.Clear();
        invokes.Clear();
        pendingDestroy.Clear();
        delayed.Clear();
        pairs.Clear();
        scenes.Clear();
        prefabs.Clear();
        Resources.cache.Clear();
        Exceptions.Clear();
        defer = 0;
        pendingLevel = -1;
        inFrame = dirty = QuitRequested = ThrowExceptions = false;
        time = realtime = levelTime = 0;
        Time.deltaTime = Time.unscaledDeltaTime = 0;
        Time.frameCount = 0;
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        Input.Reset();
        Screen.width = 960;
        Screen.height = 640;
        Screen.dpi = 160;
        Application.loadedLevel = 0;
        Random.seed = 12345;
        PlayerPrefs.DeleteAll();
        Shader.globals.Clear();
    }

    static void KillTree(GameObject g)
    {
        Kill(g);
        foreach (Transform c in g.tr.children) KillTree(c.go);
    }
    static void Kill(GameObject g)
    {
        g.destroyed = true;
        foreach (Component c in g.components)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) mb.routines.Clear();
        }
    }

    public static void RegisterScene(int index, Action build) => scenes[index] = build;
    public static void RegisterPrefab(string path, Object prefab)
    {
        prefabs[path] = prefab;
        if (prefab is GameObject g) MakePrefab(g);
    }
    /// <summary>Turns a GameObject and its children into an asset: out of the scene, no messages.</summary>
    public static void MakePrefab(GameObject go)
    {
        go.asset = true;
        dirty = true;
        foreach (Component c in go.components)
        {
            if (c is Behaviour b) b.enabledSent = false;
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
        }
        foreach (Transform t in go.tr.children) MakePrefab(t.go);
    }

    /// <summary>Runs build with Awake/OnEnable deferred, then wakes every object in creation order.</summary>
    public static void Build(Action build)
    {
        defer++;
        try
        {
            build();
        }
        finally
        {
            defer--;
        }
        if (defer == 0) SyncAll();
    }

    public static bool Step(float dt = 1f / 30f)
    {
        Compact();
        Time.unscaledDeltaTime = dt;
        Time.deltaTime = dt * Time.timeScale;
        time += Time.deltaTime;
        realtime += dt;
        Time.frameCount++;
        Input.BeginFrame();
        inFrame = true;
        try
        {
            Component[] snap = comps.ToArray();
            foreach (Component c in snap)
            {
                if (c is Animation a && a.enabledSent && !a.destroyed) a.Advance(Time.deltaTime);
            }
            foreach (Component c in snap)
            {
                if (c is MonoBehaviour mb && !mb.started && mb.enabledSent && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            }
            Phase(snap, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Due) co.Step();
            }
            coroutines.RemoveAll(co => co.done);
            RunInvokes();
            Phase(snap, "LateUpdate");
            Triggers();
            Visibility();
            for (int i = delayed.Count - 1; i >= 0; i--)
            {
                if (delayed[i].Value <= time + 1e-5)
                {
                    pendingDestroy.Add(delayed[i].Key);
                    delayed.RemoveAt(i);
                }
            }
        }
        finally
        {
            inFrame = false;
        }
        while (pendingDestroy.Count > 0)
        {
            Object o = pendingDestroy[0];
            pendingDestroy.RemoveAt(0);
            DestroyNow(o);
        }
        if (pendingLevel >= 0)
        {
            int l = pendingLevel;
            pendingLevel = -1;
            LoadNow(l);
        }
        Compact();
        return !QuitRequested;
    }

    static void Phase(Component[] snap, string name)
    {
        foreach (Component c in snap)
        {
            if (c is MonoBehaviour mb && mb.started && mb.enabledSent && !mb.destroyed) Call(mb, name);
        }
    }

    /// <summary>Steps frames until this much unscaled time has passed.</summary>
    public static void Run(float seconds, float dt = 1f / 30f)
    {
        int n = (int)Math.Ceiling(seconds / dt - 1e-4);
        for (int i = 0; i < n; i++) Step(dt);
    }
    public static bool RunUntil(Func<bool> cond, float maxSeconds, float dt = 1f / 30f)
    {
        for (double t = 0; t < maxSeconds - 1e-6; t += dt)
        {
            if (cond()) return true;
            Step(dt);
        }
        return cond();
    }
    /// <summary>Sends OnApplicationPause(paused) to every live active behaviour.</summary>
    public static void ApplicationPause(bool paused)
    {
        foreach (Component c in comps.ToArray())
        {
            if (c is MonoBehaviour && c.Alive && c.go.IsLive && c.go.activeInHierarchy) Send(c, "OnApplicationPause", paused);
        }
    }

    // ---- registration and activity ----
    internal static void AddObject(GameObject g) => objects.Add(g);
    internal static void AddComp(Component c)
    {
        if (!(c is Transform) && c.go.IsLive) comps.Add(c);
    }
    static void Compact()
    {
        if (!dirty) return;
        dirty = false;
        objects.RemoveAll(g => !g.IsLive);
        comps.RemoveAll(c => c.destroyed || !c.go.IsLive);
    }
    internal static Object[] Find(Type t, bool first)
    {
        List<Object> l = new();
        IEnumerable src = typeof(Component).IsAssignableFrom(t) ? comps : typeof(GameObject) == t ? objects : null;
        foreach (Object o in src ?? new Object[0])
        {
            GameObject g = o as GameObject ?? ((Component)o).go;
            if (t.IsInstanceOfType(o) && !o.destroyed && g.IsLive && g.activeInHierarchy)
            {
                l.Add(o);
                if (first) break;
            }
        }
        return l.ToArray();
    }
    static void SyncAll()
    {
        foreach (GameObject g in objects.ToArray()) SyncGO(g);
    }
    internal static void SyncTree(GameObject g)
    {
        if (defer > 0) return;
        SyncGO(g);
        foreach (Transform c in g.tr.children.ToArray()) SyncTree(c.go);
    }
    static void SyncGO(GameObject g)
    {
        if (!g.IsLive) return;
        foreach (Component c in g.components.ToArray()) SyncComp(c);
    }
    internal static void SyncComp(Component c)
    {
        if (defer > 0 || c.destroyed) return;
        GameObject g = c.go;
        bool act = g.IsLive && g.activeInHierarchy;
        if (act && !c.awoken)
        {
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake");
            if (c.destroyed) return;
            act = g.IsLive && g.activeInHierarchy;
        }
        if (c is Behaviour b)
        {
            bool want = act && b.m_enabled;
            if (want != b.enabledSent)
            {
                b.enabledSent = want;
                if (c is MonoBehaviour) Call(c, want ? "OnEnable" : "OnDisable");
            }
        }
        if (!act && c is MonoBehaviour mb && mb.routines.Count > 0) mb.StopAllCoroutines();
    }

    // ---- messages ----
    static Msg[] Methods(Type t, string name)
    {
        if (!msgCache.TryGetValue(t, out Dictionary<string, Msg[]> d)) msgCache[t] = d = new Dictionary<string, Msg[]>();
        if (d.TryGetValue(name, out Msg[] r)) return r;
        List<Msg> l = new();
        for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
        {
            foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name || m.IsAbstract || m.ContainsGenericParameters) continue;
                ParameterInfo[] ps = m.GetParameters();
                Type p = ps.Length == 1 ? ps[0].ParameterType : null;
                if (ps.Length <= 1 && !l.Exists(x => x.p == p)) l.Add(new Msg { m = m, p = p });
            }
        }
        return d[name] = l.ToArray();
    }
    // Calls a message on one component; with an argument a one-parameter method that takes it is
    // preferred, else a parameterless one. Returns the method's result; found tells if one existed.
    internal static object Send(Component c, string name, object arg, out bool found)
    {
        Msg one = null, zero = null;
        foreach (Msg m in Methods(c.GetType(), name))
        {
            if (m.p == null) zero = m;
            else if (one == null && arg != null && m.p.IsInstanceOfType(arg)) one = m;
        }
        Msg pick = one ?? zero;
        found = pick != null;
        if (pick == null) return null;
        try
        {
            return pick.m.Invoke(c, pick.p == null ? null : new[] { arg });
        }
        catch (TargetInvocationException e)
        {
            Report(e.InnerException);
            return null;
        }
    }
    internal static object Send(Component c, string name, object arg) => Send(c, name, arg, out bool _);
    internal static object Call(Component c, string name) => Send(c, name, null, out bool _);
    internal static bool Broadcast(GameObject g, string name, object arg)
    {
        bool any = false;
        foreach (Component c in g.components.ToArray())
        {
            if (c is MonoBehaviour && !c.destroyed)
            {
                Send(c, name, arg, out bool f);
                any |= f;
            }
        }
        return any;
    }
    internal static void Report(Exception e)
    {
        Exceptions.Add(e);
        Console.Out.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message);
        Console.Error.WriteLine(e);
        if (ThrowExceptions) ExceptionDispatchInfo.Capture(e).Throw();
    }

    // ---- coroutines and invokes ----
    internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine, string name)
    {
        if (routine == null) return null;
        if (!mb.Alive || !mb.go.IsLive || !mb.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
            return null;
        }
        Coroutine c = new Coroutine { owner = mb, routine = routine, methodName = name };
        mb.routines.Add(c);
        coroutines.Add(c);
        c.Step();
        return c;
    }
    internal static void AddInvoke(MonoBehaviour mb, string name, float t, float repeat)
    {
        invokes.Add(new Invocation { owner = mb, name = name, due = time + t, repeat = repeat, frame = Time.frameCount });
    }
    internal static void CancelInvoke(MonoBehaviour mb, string name)
    {
        foreach (Invocation i in invokes)
        {
            if (i.owner == mb && (name == null || i.name == name)) i.dead = true;
        }
    }
    internal static bool IsInvoking(MonoBehaviour mb, string name) => invokes.Exists(i => !i.dead && i.owner == mb && (name == null || i.name == name));
    static void RunInvokes()
    {
        foreach (Invocation i in invokes.ToArray())
        {
            if (i.dead || i.owner.destroyed)
            {
                i.dead = true;
                continue;
            }
            if (i.frame >= Time.frameCount || time + 1e-5 < i.due) continue;
            if (i.repeat > 0) i.due += i.repeat;
            else if (i.repeat < 0) i.dead = true;
            Send(i.owner, i.name, null, out bool found);
            if (!found) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
        }
        invokes.RemoveAll(i => i.dead);
    }

    // ---- triggers and visibility ----
    static bool Valid(BoxCollider c) => !c.destroyed && c.enabled && c.go.IsLive && c.go.activeInHierarchy;
    static void Triggers()
    {
        List<(BoxCollider c, Vector3 min, Vector3 max)> l = new List<(BoxCollider, Vector3, Vector3)>();
        foreach (Component k in comps)
        {
            if (k is BoxCollider c && Valid(c))
            {
                Transform t = c.go.tr;
                Vector3 s = t.lossyScale, mid = t.position + Vector3.Scale(c.center, s);
                Vector3 h = Vector3.Scale(c.size, s) * 0.5f;
                h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
                l.Add((c, mid - h, mid + h));
            }
        }
        l.Sort((a, b) => a.min.z.CompareTo(b.min.z));
        HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
        for (int i = 0; i < l.Count; i++)
        {
            var a = l[i];
            for (int j = i + 1; j < l.Count && l[j].min.z <= a.max.z; j++)
            {
                var b = l[j];
                if (!a.c.isTrigger && !b.c.isTrigger || ReferenceEquals(a.c.go, b.c.go)) continue;
                if (a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y)
                {
                    now.Add(a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c));
                }
            }
        }
        List<(BoxCollider, BoxCollider)> exits = new List<(BoxCollider, BoxCollider)>(), enters = new List<(BoxCollider, BoxCollider)>();
        foreach (var p in pairs)
        {
            if (!now.Contains(p)) exits.Add(p);
        }
        foreach (var p in now)
        {
            if (!pairs.Contains(p)) enters.Add(p);
        }
        pairs = now;
        foreach (var p in exits) Touch(p, "OnTriggerExit");
        foreach (var p in enters) Touch(p, "OnTriggerEnter");
    }
    static void Touch((BoxCollider a, BoxCollider b) p, string msg)
    {
        if (Valid(p.a) && Valid(p.b)) Broadcast(p.a.go, msg, p.b);
        if (Valid(p.a) && Valid(p.b)) Broadcast(p.b.go, msg, p.a);
    }
    static void Visibility()
    {
        Camera cam = Camera.main;
        float z0 = (object)cam != null ? cam.transform.position.z : 0, far = (object)cam != null ? cam.farClipPlane : 0;
        foreach (Component k in comps.ToArray())
        {
            if (!(k is Renderer r) || r.destroyed || !r.go.IsLive) continue;
            if (!r.enabled || !r.go.activeInHierarchy)
            {
                r.known = false;
                r.isVisible = false;
                continue;
            }
            float z = r.go.tr.position.z;
            bool v = (object)cam != null && z >= z0 && z <= z0 + far;
            if (r.known && v == r.isVisible) continue;
            bool send = r.known || v;
            r.known = true;
            r.isVisible = v;
            if (send) Broadcast(r.go, v ? "OnBecameVisible" : "OnBecameInvisible", null);
        }
    }

    // ---- destroy and levels ----
    internal static void Destroy(Object o, float t)
    {
        if ((object)o == null || o.destroyed) return;
        if (t > 0) delayed.Add(new KeyValuePair<Object, double>(o, time + t));
        else if (inFrame) pendingDestroy.Add(o);
        else DestroyNow(o);
    }
    internal static void DestroyNow(Object o)
    {
        if ((object)o == null || o.destroyed) return;
        if (o is Transform)
        {
            Debug.LogError("Destroying the transform component is not allowed.");
            return;
        }
        if (o is Component c)
        {
            if (c is Behaviour b && b.enabledSent)
            {
                b.enabledSent = false;
                Call(c, "OnDisable");
            }
            if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
            c.destroyed = true;
            c.go.components.Remove(c);
            EndComp(c);
            return;
        }
        if (!(o is GameObject g))
        {
            o.destroyed = true;
            return;
        }
        List<GameObject> all = new();
        Gather(g, all);
        foreach (GameObject x in all)
        {
            foreach (Component k in x.components.ToArray())
            {
                if (k is Behaviour b && b.enabledSent && !k.destroyed)
                {
                    b.enabledSent = false;
                    if (k is MonoBehaviour) Call(k, "OnDisable");
                }
            }
        }
        foreach (GameObject x in all)
        {
            foreach (Component k in x.components.ToArray())
            {
                if (k.awoken && k is MonoBehaviour && !k.destroyed) Call(k, "OnDestroy");
            }
        }
        foreach (GameObject x in all)
        {
            x.destroyed = true;
            foreach (Component k in x.components)
            {
                k.destroyed = true;
                EndComp(k);
            }
        }
        g.tr.par?.children.Remove(g.tr);
        g.tr.par = null;
        dirty = true;
    }
    static void Gather(GameObject g, List<GameObject> all)
    {
        all.Add(g);
        foreach (Transform t in g.tr.children) Gather(t.go, all);
    }
    static void EndComp(Component c)
    {
        dirty = true;
        if (c is MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            CancelInvoke(mb, null);
        }
    }
    internal static void LoadLevel(int index)
    {
        if (inFrame) pendingLevel = index;
        else LoadNow(index);
    }
    static void LoadNow(int index)
    {
        if (!scenes.TryGetValue(index, out Action build))
        {
            Debug.LogError("Level '" + index + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            return;
        }
        foreach (GameObject g in objects.ToArray())
        {
            if (g.IsLive && (object)g.tr.par == null && !g.keep) DestroyNow(g);
        }
        Application.loadedLevel = index;
        levelTime = time;
        Build(build);
    }
    internal static Object LoadResource(string path)
    {
        if (prefabs.TryGetValue(path, out Object p)) return p;
        if (Resources.cache.TryGetValue(path, out Object a)) return a;
        string dir = Path.Combine(ResourcesPath, Path.GetDirectoryName(path) ?? ""), file = Path.GetFileName(path);
        if (!Directory.Exists(dir)) return null;
        string[] files = Directory.GetFiles(dir);
        Array.Sort(files, StringComparer.Ordinal);
        foreach (string f in files)
        {
            if (!f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase))
            {
                TextAsset t = new(File.ReadAllText(f), File.ReadAllBytes(f)) { name = file };
                Resources.cache[path] = t;
                return t;
            }
        }
        return null;
    }

    // ---- Instantiate ----
    internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component)?.go;
        if ((object)src == null)
        {
            Object o = (Object)CloneShallow(original);
            o.id = ++nextId;
            o.name = original.name + "(Clone)";
            return o;
        }
        Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        List<Component> srcs = new();
        GameObject root = CloneTree(src, null, map, srcs);
        root.name = src.name + "(Clone)";
        root.tr.lp = pos ?? src.tr.position;
        root.tr.lr = rot ?? src.tr.rotation;
        foreach (Component c in srcs) ((Component)map[c]).CopyFrom(c, map);
        SyncTree(root);
        return (Object)map[original];
    }
    static object CloneShallow(object o) => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
    static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> srcs)
    {
        GameObject g = new(s.name) { tag = s.tag, layer = s.layer };
        g.m_active = s.m_active;
        map[s] = g;
        map[s.tr] = g.tr;
        g.tr.lp = s.tr.lp;
        g.tr.lr = s.tr.lr;
        g.tr.ls = s.tr.ls;
        g.tr.par = parent;
        parent?.children.Add(g.tr);
        foreach (Component c in s.components)
        {
            if (c is Transform) continue;
            Component d = (Component)Activator.CreateInstance(c.GetType(), true);
            d.go = g;
            g.components.Add(d);
            AddComp(d);
            map[c] = d;
            srcs.Add(c);
        }
        foreach (Transform t in s.tr.children) CloneTree(t.go, g.tr, map, srcs);
        return g;
    }
    static FieldInfo[] Fields(Type t)
    {
        if (fieldCache.TryGetValue(t, out FieldInfo[] r)) return r;
        List<FieldInfo> l = new();
        for (Type k = t; k != null && !coreTypes.Contains(k); k = k.BaseType)
        {
            foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsDefined(typeof(NonSerializedAttribute), false)) l.Add(f);
            }
        }
        return fieldCache[t] = l.ToArray();
    }
    internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
    {
        foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
    }
    static object Remap(object v, Dictionary<object, object> map)
    {
        if (v == null || v is string || v is Delegate || v is Type) return v;
        if (map.TryGetValue(v, out object m)) return m;
        Type t = v.GetType();
        if (v is Object || t.IsPrimitive || t.IsEnum) return v;
        if (v is Array a)
        {
            Type et = t.GetElementType();
            if (a.Rank != 1 || et.IsPrimitive || et.IsEnum || et == typeof(string)) return a.Clone();
            Array b = Array.CreateInstance(et, a.Length);
            map[v] = b;
            for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
            return b;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList l = (IList)Activator.CreateInstance(t);
            map[v] = l;
            foreach (object x in (IList)v) l.Add(Remap(x, map));
            return l;
        }
        if (t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
        object c = !t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        if (!t.IsValueType) map[v] = c;
        CopyFields(v, c, map);
        return c;
    }
}
