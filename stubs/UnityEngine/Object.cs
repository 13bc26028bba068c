// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour, GameObject and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal int id = ++Engine.nextId;
    internal bool destroyed;
    string m_name = "";
    public virtual string name { get => m_name; set => m_name = value; }
    internal virtual bool Alive => !destroyed;
    // A destroyed object equals null, like Unity's.
    public static bool operator ==(Object a, Object b) => (object)a == null ? (object)b == null || !b.Alive : (object)b == null ? !a.Alive : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => (object)o != null && o.Alive;
    public override bool Equals(object other) => (other == null || other is Object) && this == (other as Object);
    public override int GetHashCode() => id;
    public override string ToString() => this ? name + " (" + GetType().FullName + ")" : "null";

    public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
    public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
    public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject g = target as GameObject ?? (target as Component)?.go;
        if ((object)g != null) g.keep = true;
    }
    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    public static Object FindObjectOfType(Type t) => Array.Find(Engine.Find(t), o => true);
    public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(Engine.Find(typeof(T)), o => (T)o);
}

public class Component : Object
{
    internal GameObject go;
    internal bool awoken;
    public GameObject gameObject => go;
    public Transform transform => go?.tr;
    internal override bool Alive => !destroyed && (object)go != null;
    public override string name { get => go?.name ?? base.name; set => go.name = value; }
    public string tag { get => go.tag; set => go.tag = value; }
    public Camera camera => GetComponent<Camera>();
    public Animation animation => GetComponent<Animation>();
    public Renderer renderer => GetComponent<Renderer>();
    public AudioSource audio => GetComponent<AudioSource>();
    public T GetComponent<T>() where T : Component => go.GetComponent<T>();
    public Component GetComponent(Type t) => go.GetComponent(t);
    public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => go.GetComponentsInChildren<T>(includeInactive);
    public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
    public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
    // Instantiate: copies the original's state into this new instance.
    internal virtual void CopyFrom(Component src, Dictionary<object, object> map) => Engine.CopyFields(src, this, map);
}

public class Behaviour : Component
{
    internal bool m_enabled = true, enabledSent;
    public bool enabled
    {
        get => m_enabled;
        set
        {
            if (m_enabled == value) return;
            m_enabled = value;
            Engine.SyncComp(this);
        }
    }
    internal override void CopyFrom(Component src, Dictionary<object, object> map)
    {
        m_enabled = ((Behaviour)src).m_enabled;
        base.CopyFrom(src, map);
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
    internal List<Coroutine> routines = new();
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine, null);
    public Coroutine StartCoroutine(string methodName, object value = null)
    {
        for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                x => x.Name == methodName && x.ReturnType == typeof(IEnumerator) && x.GetParameters().Length == (value == null ? 0 : 1));
            if (m != null) return Engine.StartCo(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }
        Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
        return null;
    }
    // Like Unity, stops only the coroutines that were started by this name.
    public void StopCoroutine(string methodName) => routines.FindAll(c => c.methodName == methodName).ForEach(c => c.Stop());
    public void StopCoroutine(IEnumerator routine) => routines.FindAll(c => c.routine == routine).ForEach(c => c.Stop());
    public void StopCoroutine(Coroutine routine) => routine?.Stop();
    public void StopAllCoroutines() => Array.ForEach(routines.ToArray(), c => c.Stop());
    public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
    public void CancelInvoke() => Engine.CancelInvoke(this, null);
    public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
}

public sealed class GameObject : Object
{
    internal List<Component> components = new();
    internal Transform tr;
    internal bool m_active = true, asset, keep;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        this.name = name;
        tr = new Transform { go = this };
        components.Add(tr);
        Engine.objects.Add(this);
    }
    public GameObject(string name, params Type[] components) : this(name)
    {
        foreach (Type t in components) AddComponent(t);
    }
    // A child of a prefab is part of the prefab.
    internal bool IsLive => !destroyed && !asset && ((object)tr.par == null || tr.par.go.IsLive);
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public Transform transform => tr;
    public GameObject gameObject => this;
    public bool activeSelf => m_active;
    public bool activeInHierarchy => m_active && ((object)tr.par == null || tr.par.go.activeInHierarchy);
    // Unity 3 API: reads and sets activeSelf only.
    public bool active { get => m_active; set => SetActive(value); }
    public void SetActive(bool value)
    {
        if (m_active == value) return;
        m_active = value;
        Engine.SyncTree(this);
    }
    public void SetActiveRecursively(bool state)
    {
        foreach (GameObject g in Engine.Tree(this)) g.m_active = state;
        Engine.SyncTree(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type t)
    {
        if (t == typeof(Transform)) return tr;
        Component c = (Component)Activator.CreateInstance(t, true);
        c.go = this;
        components.Add(c);
        Engine.AddComp(c);
        Engine.SyncComp(c);
        return c;
    }
    public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
    public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
    public T[] GetComponents<T>() where T : Component => components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)c).ToArray();
    public T GetComponentInChildren<T>() where T : Component => Array.Find(GetComponentsInChildren<T>(), c => true);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
    {
        List<T> l = new();
        foreach (GameObject g in Engine.Tree(this, !includeInactive)) l.AddRange(g.GetComponents<T>());
        return l.ToArray();
    }

    // Messages reach every script of an active object, disabled ones too, like Unity's.
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        if (IsLive && activeInHierarchy && !Engine.Broadcast(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

    public static GameObject Find(string name)
    {
        foreach (GameObject g in Engine.objects)
        {
            if (!g.IsLive || !g.activeInHierarchy) continue;
            if (g.name == name) return g;
            string[] p = name.TrimStart('/').Split('/', 2);
            if (p.Length == 2 && (object)g.tr.par == null && g.name == p[0] && g.tr.Find(p[1]) is Transform t && t.go.activeInHierarchy) return t.go;
        }
        return null;
    }
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.IsLive && g.tag == tag && g.activeInHierarchy);
}

public class Transform : Component, IEnumerable
{
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform par;
    internal List<Transform> children = new();

    internal Transform() { }
    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
    /// <summary>
    /// Multiplies the scales down the parent chain component by component and ignores rotation, so
    /// under a rotated parent with non-uniform scale it can differ from Unity, which derives
    /// lossyScale from the world matrix.
    /// </summary>
    public Vector3 lossyScale => (object)par == null ? ls : Vector3.Scale(par.lossyScale, ls);
    public Vector3 position { get => (object)par == null ? lp : par.TransformPoint(lp); set => lp = (object)par == null ? value : par.InverseTransformPoint(value); }
    public Quaternion rotation { get => (object)par == null ? lr : par.rotation * lr; set => lr = (object)par == null ? value : Quaternion.Inverse(par.rotation) * value; }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Transform parent { get => par; set => SetParent(value, true); }
    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        p = p ? p : null;
        for (Transform t = p; (object)t != null; t = t.par)
        {
            if (ReferenceEquals(t, this)) return;
        }
        if (ReferenceEquals(p, par)) return;
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        par?.children.Remove(this);
        par = p;
        par?.children.Add(this);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            ls = (object)par == null ? ws : Div(ws, par.lossyScale);
        }
        Engine.SyncTree(go);
    }
    public int childCount => children.Count;
    // A direct child by name; "a/b" walks down.
    public Transform Find(string name)
    {
        Transform t = this;
        foreach (string part in name.Split('/')) t = t?.children.Find(c => c.go.name == part);
        return t;
    }
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Apply(Quaternion.Euler(eulers), relativeTo);
    public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Apply(Quaternion.AngleAxis(angle, axis), relativeTo);
    public void RotateAroundLocal(Vector3 axis, float angle) => Apply(Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis), Space.Self);
    void Apply(Quaternion q, Space s)
    {
        if (s == Space.Self) lr = lr * q;
        else rotation = q * rotation;
    }
    public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
    public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
    public Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);
    static Vector3 Div(Vector3 a, Vector3 b) => new(b.x != 0 ? a.x / b.x : a.x, b.y != 0 ? a.y / b.y : a.y, b.z != 0 ? a.z / b.z : a.z);
    internal override void CopyFrom(Component src, Dictionary<object, object> map) { }
}
