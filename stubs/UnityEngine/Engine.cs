// Stand-in for the Unity engine (UnityEngine): the player loop (class Engine, not Unity API), Time, coroutines, messages, Instantiate, Destroy and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string methodName;
    internal bool done, waiting;
    internal double until = -1;
    internal int frame;
    internal List<Coroutine> waiters = new();

    // Runs to the next yield and records what it waits for.
    internal void Step()
    {
        bool more = false;
        try
        {
            more = !done && routine.MoveNext();
        }
        catch (Exception e)
        {
            Engine.Report(e);
        }
        if (done) return;
        if (!more)
        {
            List<Coroutine> resume = waiters.FindAll(w => w.waiting && !w.done);
            Stop();
            resume.ForEach(w => w.Step());
            return;
        }
        object y = routine.Current;
        frame = Time.frameCount;
        until = y is WaitForSeconds s ? Engine.time + s.seconds : -1;
        if (y is IEnumerator e2) y = owner.StartCoroutine(e2);
        waiting = y is Coroutine c && !c.done && !done;
        if (waiting) ((Coroutine)y).waiters.Add(this);
    }
    internal void Stop()
    {
        done = true;
        owner.routines.Remove(this);
        waiters.ForEach(w => w.waiting = false);
    }
    internal bool Due => !done && !waiting && frame < Time.frameCount && (until < 0 || Engine.time + 1e-5 >= until);
}

public static class Time
{
    static float scale = 1f;
    public static float time => (float)Engine.time;
    public static float deltaTime { get; internal set; }
    public static float realtimeSinceStartup => (float)Engine.realtime;
    public static int frameCount { get; internal set; }
    public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
}

// The player loop that the host and the tests drive.
public static class Engine
{
    sealed record Msg(MethodInfo m, Type p);
    sealed class Invocation
    {
        public MonoBehaviour owner;
        public string name;
        public double due;
        public int frame;
        public bool dead;
    }

    internal static int nextId, defer, pendingLevel = -1;
    internal static double time, realtime;
    internal static bool inFrame, dirty;
    internal static List<GameObject> objects = new();
    internal static List<Component> comps = new();
    static List<Coroutine> coroutines = new();
    static List<Invocation> invokes = new();
    static List<Object> pendingDestroy = new();
    static List<(Object o, double t)> delayed = new();
    static HashSet<(BoxCollider, BoxCollider)> pairs = new();
    static Dictionary<int, Action> scenes = new();
    internal static Dictionary<string, Object> prefabs = new(StringComparer.OrdinalIgnoreCase), loaded = new(StringComparer.OrdinalIgnoreCase);
    static Dictionary<(Type, string), Msg[]> msgCache = new();
    static Dictionary<Type, FieldInfo[]> fieldCache = new();
    static readonly HashSet<Type> coreTypes = new() { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ValueType) };

    // Folder that Resources.Load reads text assets from.
    public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
    // The live scene GameObjects in creation order, and those without a parent.
    public static List<GameObject> Objects => objects.FindAll(g => g.IsLive);
    internal static List<GameObject> Roots => objects.FindAll(g => g.IsLive && (object)g.tr.par == null);

    public static void Reset()
    {
        foreach (GameObject g in objects) Kill(g);
        foreach (Object o in prefabs.Values) Kill(o);
        objects.Clear();
        comps.Clear();
        coroutines.Clear();
        invokes.Clear();
        delayed.Clear();
        pairs.Clear();
        scenes.Clear();
        prefabs.Clear();
        loaded.Clear();
        pendingDestroy.Clear();
        defer = 0;
        pendingLevel = -1;
        inFrame = dirty = false;
        time = realtime = 0;
        Time.deltaTime = 0;
        Time.frameCount = 0;
        Time.timeScale = 1f;
        Input.Reset();
        Screen.width = 960;
        Screen.height = 640;
        Screen.dpi = 160;
        Application.loadedLevel = 0;
        Random.seed = 12345;
        Shader.globals.Clear();
    }
    static void Kill(Object o)
    {
        o.destroyed = true;
        foreach (GameObject x in o is GameObject g ? Tree(g) : new())
        {
            x.destroyed = true;
            x.components.ForEach(c => c.destroyed = true);
        }
    }

    public static void RegisterScene(int index, Action build) => scenes[index] = build;
    // For Resources.Load(path); a GameObject becomes an asset (see MakePrefab).
    public static void RegisterPrefab(string path, Object prefab)
    {
        prefabs[path] = prefab;
        if (prefab is GameObject g) MakePrefab(g);
    }
    // Takes a GameObject and its children out of the scene: no messages, not found by Find or triggers.
    public static void MakePrefab(GameObject go)
    {
        foreach (GameObject g in Tree(go))
        {
            g.asset = dirty = true;
            foreach (Component c in g.components)
            {
                if (c is Behaviour b) b.enabledSent = false;
                (c as MonoBehaviour)?.StopAllCoroutines();
            }
        }
    }
    // Runs build with Awake/OnEnable deferred (as while Unity loads a scene), then wakes the objects in creation order.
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
        if (defer == 0) Array.ForEach(objects.ToArray(), SyncGO);
    }

    // One frame: Start, Update, coroutines, Invokes, LateUpdate, triggers, visibility, destroys, level load.
    public static void Step(float dt = 1f / 30f)
    {
        Compact();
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
                // Legacy animations advance here, before Start and Update; Unity advances them
                // after Update and coroutines, just ahead of LateUpdate.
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
            // Trigger messages come after LateUpdate here, while Unity sends them from its physics
            // step before Update.
            Triggers();
            Visibility();
            pendingDestroy.AddRange(delayed.FindAll(d => d.t <= time + 1e-5).ConvertAll(d => d.o));
            delayed.RemoveAll(d => d.t <= time + 1e-5);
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
        if (pendingLevel >= 0) LoadNow(pendingLevel);
        Compact();
    }
    static void Phase(Component[] snap, string name)
    {
        foreach (Component c in snap)
        {
            if (c is MonoBehaviour mb && mb.started && mb.enabledSent && !mb.destroyed) Call(mb, name);
        }
    }
    // Steps frames until this much unscaled time has passed.
    public static void Run(float seconds, float dt = 1f / 30f)
    {
        for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0; i--) Step(dt);
    }
    public static bool RunUntil(Func<bool> cond, float maxSeconds, float dt = 1f / 30f)
    {
        for (double t = 0; t < maxSeconds - 1e-6 && !cond(); t += dt) Step(dt);
        return cond();
    }
    // Sends OnApplicationPause(paused) to every active script.
    public static void ApplicationPause(bool paused)
    {
        foreach (GameObject g in Objects.FindAll(g => g.activeInHierarchy)) Broadcast(g, "OnApplicationPause", paused);
    }

    // ---- scene membership and activity ----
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
    internal static Object[] Find(Type t)
    {
        IEnumerable<Object> src = t == typeof(GameObject) ? objects : comps;
        return src.Where(o => t.IsInstanceOfType(o) && !o.destroyed && ((o as GameObject) ?? ((Component)o).go) is GameObject g && g.IsLive && g.activeInHierarchy).ToArray();
    }
    // The object and its descendants, depth first; activeOnly skips inactive subtrees.
    internal static List<GameObject> Tree(GameObject g, bool activeOnly = false, List<GameObject> l = null)
    {
        l ??= new();
        if (activeOnly && !g.activeInHierarchy) return l;
        l.Add(g);
        foreach (Transform c in g.tr.children) Tree(c.go, activeOnly, l);
        return l;
    }
    internal static void SyncTree(GameObject g)
    {
        if (defer == 0) Tree(g).ForEach(SyncGO);
    }
    static void SyncGO(GameObject g)
    {
        if (g.IsLive) Array.ForEach(g.components.ToArray(), SyncComp);
    }
    // Brings a component's messages in line with its object's activity: Awake once, OnEnable/OnDisable on change.
    internal static void SyncComp(Component c)
    {
        if (defer > 0 || c.destroyed) return;
        GameObject g = c.go;
        if (!c.awoken && g.IsLive && g.activeInHierarchy)
        {
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake");
            if (c.destroyed) return;
        }
        bool act = g.IsLive && g.activeInHierarchy;
        if (c is Behaviour b && b.enabledSent != (act && b.m_enabled))
        {
            b.enabledSent = !b.enabledSent;
            if (c is MonoBehaviour) Call(c, b.enabledSent ? "OnEnable" : "OnDisable");
        }
        if (!act && c is MonoBehaviour mb && mb.routines.Count > 0) mb.StopAllCoroutines();
    }

    // ---- messages: methods found by name on the runtime type, any access, 0 or 1 parameter ----
    static Msg[] Methods(Type t, string name)
    {
        if (msgCache.TryGetValue((t, name), out Msg[] r)) return r;
        List<Msg> l = new();
        for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
        {
            foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] ps = m.GetParameters();
                Type p = ps.Length == 1 ? ps[0].ParameterType : null;
                if (m.Name == name && ps.Length <= 1 && !m.IsAbstract && !m.ContainsGenericParameters && !l.Exists(x => x.p == p)) l.Add(new Msg(m, p));
            }
        }
        return msgCache[(t, name)] = l.ToArray();
    }
    // Calls a message on one component: a one-parameter method taking arg is preferred, else a parameterless one.
    internal static object Send(Component c, string name, object arg, out bool found)
    {
        Msg[] ms = Methods(c.GetType(), name);
        Msg pick = Array.Find(ms, m => arg != null && m.p != null && m.p.IsInstanceOfType(arg)) ?? Array.Find(ms, m => m.p == null);
        found = pick != null;
        try
        {
            return pick?.m.Invoke(c, pick.p == null ? null : new[] { arg });
        }
        catch (TargetInvocationException e)
        {
            Report(e.InnerException);
            return null;
        }
    }
    internal static object Call(Component c, string name) => Send(c, name, null, out _);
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
    // Like Unity, an exception in game code is logged and play goes on.
    internal static void Report(Exception e)
    {
        Console.Out.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message);
        Console.Error.WriteLine(e);
    }

    // ---- coroutines and Invoke ----
    internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine, string name)
    {
        if (routine == null) return null;
        if (!mb.Alive || !mb.go.IsLive || !mb.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
            return null;
        }
        Coroutine c = new() { owner = mb, routine = routine, methodName = name };
        mb.routines.Add(c);
        coroutines.Add(c);
        c.Step();
        return c;
    }
    internal static void AddInvoke(MonoBehaviour mb, string name, float t) => invokes.Add(new Invocation { owner = mb, name = name, due = time + t, frame = Time.frameCount });
    internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.FindAll(i => i.owner == mb && (name == null || i.name == name)).ForEach(i => i.dead = true);
    static void RunInvokes()
    {
        foreach (Invocation i in invokes.ToArray())
        {
            i.dead |= i.owner.destroyed;
            if (i.dead || i.frame >= Time.frameCount || time + 1e-5 < i.due) continue;
            i.dead = true;
            Send(i.owner, i.name, null, out bool found);
            if (!found) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
        }
        invokes.RemoveAll(i => i.dead);
    }

    // ---- triggers (world AABBs, rotation ignored, swept along z) and visibility ----
    static bool Valid(BoxCollider c) => !c.destroyed && c.enabled && c.go.IsLive && c.go.activeInHierarchy;
    static void Triggers()
    {
        List<(BoxCollider c, Vector3 min, Vector3 max)> l = new();
        foreach (Component k in comps)
        {
            if (k is BoxCollider c && Valid(c))
            {
                Vector3 s = c.go.tr.lossyScale, mid = c.go.tr.position + Vector3.Scale(c.center, s), h = Vector3.Scale(c.size, s) * 0.5f;
                h = new(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
                l.Add((c, mid - h, mid + h));
            }
        }
        l.Sort((a, b) => a.min.z.CompareTo(b.min.z));
        HashSet<(BoxCollider, BoxCollider)> now = new();
        for (int i = 0; i < l.Count; i++)
        {
            for (int j = i + 1; j < l.Count && l[j].min.z <= l[i].max.z; j++)
            {
                var (a, b) = (l[i], l[j]);
                // Unlike Unity, neither object needs a Rigidbody: any two overlapping box
                // colliders on different objects count, provided at least one is a trigger.
                if ((a.c.isTrigger || b.c.isTrigger) && !ReferenceEquals(a.c.go, b.c.go) && a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y)
                {
                    now.Add(a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c));
                }
            }
        }
        List<(BoxCollider, BoxCollider)> exits = new(pairs), enters = new(now);
        exits.RemoveAll(now.Contains);
        enters.RemoveAll(pairs.Contains);
        pairs = now;
        exits.ForEach(p => Touch(p, "OnTriggerExit"));
        // Only enter and exit are sent; Unity also sends OnTriggerStay on every physics step while
        // the overlap lasts.
        enters.ForEach(p => Touch(p, "OnTriggerEnter"));
    }
    static void Touch((BoxCollider a, BoxCollider b) p, string msg)
    {
        if (Valid(p.a) && Valid(p.b)) Broadcast(p.a.go, msg, p.b);
        if (Valid(p.a) && Valid(p.b)) Broadcast(p.b.go, msg, p.a);
    }
    // Visible: the object's z lies between the main camera's z and its far clip plane.
    static void Visibility()
    {
        // Unity asks whether any camera's view frustum, the editor's included, shows the renderer;
        // here x, y, the camera's facing and all cameras but the main one play no part.
        Camera cam = Camera.main;
        foreach (Component k in comps.ToArray())
        {
            if (!(k is Renderer r) || r.destroyed || !r.go.IsLive) continue;
            if (!r.enabled || !r.go.activeInHierarchy)
            {
                r.known = r.isVisible = false;
                continue;
            }
            float z = r.go.tr.position.z, z0 = cam ? cam.transform.position.z : 0;
            bool v = cam && z >= z0 && z <= z0 + cam.farClipPlane, send = r.known ? v != r.isVisible : v;
            r.known = true;
            r.isVisible = v;
            if (send) Broadcast(r.go, v ? "OnBecameVisible" : "OnBecameInvisible", null);
        }
    }

    // ---- Destroy and levels ----
    internal static void Destroy(Object o, float t)
    {
        if (!o) return;
        // Outside Step the object goes at once; Unity always waits until the current Update loop
        // has finished.
        if (t > 0) delayed.Add((o, time + t));
        else if (inFrame) pendingDestroy.Add(o);
        else DestroyNow(o);
    }
    internal static void DestroyNow(Object o)
    {
        if (!o) return;
        if (o is Transform)
        {
            Debug.LogError("Destroying the transform component is not allowed.");
            return;
        }
        List<GameObject> all = o is GameObject g ? Tree(g) : new();
        List<Component> cs = o is Component c ? new() { c } : new();
        all.ForEach(x => cs.AddRange(x.components));
        if (cs.Count == 0)
        {
            o.destroyed = true;
            return;
        }
        foreach (Component k in cs)
        {
            if (k is Behaviour b && b.enabledSent && !k.destroyed)
            {
                b.enabledSent = false;
                if (k is MonoBehaviour) Call(k, "OnDisable");
            }
        }
        foreach (Component k in cs)
        {
            if (k.awoken && k is MonoBehaviour && !k.destroyed) Call(k, "OnDestroy");
        }
        foreach (Component k in cs)
        {
            k.destroyed = dirty = true;
            if (k is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                CancelInvoke(mb, null);
            }
        }
        all.ForEach(x => x.destroyed = true);
        if (o is Component one) one.go.components.Remove(one);
        else if (o is GameObject root)
        {
            root.tr.par?.children.Remove(root.tr);
            root.tr.par = null;
        }
    }
    internal static void LoadLevel(int index)
    {
        if (inFrame) pendingLevel = index;
        else LoadNow(index);
    }
    // Destroys the scene but the DontDestroyOnLoad objects, then builds the registered scene.
    static void LoadNow(int index)
    {
        pendingLevel = -1;
        if (!scenes.TryGetValue(index, out Action build))
        {
            Debug.LogError("Level '" + index + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            return;
        }
        Roots.FindAll(g => !g.keep).ForEach(DestroyNow);
        Application.loadedLevel = index;
        Build(build);
    }
    // Resources.Load: a registered prefab, else a TextAsset from ResourcesPath/<path>.*
    internal static Object LoadResource(string path)
    {
        if (prefabs.TryGetValue(path, out Object p) || loaded.TryGetValue(path, out p)) return p;
        string dir = Path.Combine(ResourcesPath, Path.GetDirectoryName(path) ?? ""), file = Path.GetFileName(path);
        string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
        Array.Sort(files, StringComparer.Ordinal);
        string f = Array.Find(files, x => !x.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(x), file, StringComparison.OrdinalIgnoreCase));
        // Every matching file other than a .meta file is read as text, images included; Unity
        // returns each asset as its imported type.
        return f == null ? null : loaded[path] = new TextAsset(File.ReadAllText(f)) { name = file };
    }

    // ---- Instantiate ----
    internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component)?.go;
        if ((object)src == null)
        {
            // MemberwiseClone is shallow, so reference fields of the copy still point at the
            // original's objects; Unity copies a non-GameObject asset through its serializer.
            Object o = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            o.id = ++nextId;
            o.name = original.name + "(Clone)";
            return o;
        }
        Dictionary<object, object> map = new(ReferenceEqualityComparer.Instance);
        List<Component> srcs = new();
        GameObject root = CloneTree(src, null, map, srcs);
        root.name = src.name + "(Clone)";
        root.tr.lp = pos ?? src.tr.position;
        root.tr.lr = rot ?? src.tr.rotation;
        srcs.ForEach(c => ((Component)map[c]).CopyFrom(c, map));
        SyncTree(root);
        return (Object)map[original];
    }
    static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> srcs)
    {
        GameObject g = new(s.name) { tag = s.tag, layer = s.layer, m_active = s.m_active };
        map[s] = g;
        map[s.tr] = g.tr;
        (g.tr.lp, g.tr.lr, g.tr.ls, g.tr.par) = (s.tr.lp, s.tr.lr, s.tr.ls, parent);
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
    // The game's fields (declared below UnityEngine's base classes), [NonSerialized] ones excepted.
    static FieldInfo[] Fields(Type t)
    {
        if (fieldCache.TryGetValue(t, out FieldInfo[] r)) return r;
        List<FieldInfo> l = new();
        for (Type k = t; !coreTypes.Contains(k); k = k.BaseType)
        {
            l.AddRange(Array.FindAll(k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), f => !f.IsDefined(typeof(NonSerializedAttribute), false)));
        }
        return fieldCache[t] = l.ToArray();
    }
    internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
    {
        foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
    }
    // References into the cloned hierarchy point to the clone; arrays, lists and [Serializable] game objects are copied.
    static object Remap(object v, Dictionary<object, object> map)
    {
        if (v == null || v is string || v is Delegate || v is Type) return v;
        if (map.TryGetValue(v, out object m)) return m;
        Type t = v.GetType();
        if (v is Object || t.IsPrimitive || t.IsEnum) return v;
        if (v is Array a)
        {
            Array b = (Array)a.Clone();
            map[v] = b;
            if (a.Rank == 1 && !t.GetElementType().IsPrimitive)
            {
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
            }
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
        object c = !t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        if (!t.IsValueType) map[v] = c;
        CopyFields(v, c, map);
        return c;
    }
}
