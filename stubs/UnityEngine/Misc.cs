// Stand-in for the Unity engine (UnityEngine): Camera, Renderer, BoxCollider, legacy Animation, audio, Input, Screen, Application, Resources, Debug and plain settings.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public enum Space { World, Self }
public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }
public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
}
public sealed class ExecuteInEditMode : Attribute { }
public sealed class SerializeField : Attribute { }
public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type a, Type b = null, Type c = null) => (m_Type0, m_Type1, m_Type2) = (a, b, c);
}

public class Camera : Behaviour
{
    public float farClipPlane = 1000f, nearClipPlane = 0.3f, fieldOfView = 60f, depth;
    // The first enabled camera on an active object tagged MainCamera.
    public static Camera main => (Camera)Engine.comps.Find(c => c is Camera k && k.enabledSent && !k.destroyed && k.go.tag == "MainCamera");
    public static Camera[] allCameras => Engine.comps.FindAll(c => c is Camera k && k.enabledSent && !k.destroyed).ConvertAll(c => (Camera)c).ToArray();
}

public class Renderer : Component
{
    public bool enabled = true;
    public int lightmapIndex = -1;
    internal bool known;
    public bool isVisible { get; internal set; }
    internal override void CopyFrom(Component src, Dictionary<object, object> map)
    {
        base.CopyFrom(src, map);
        known = isVisible = false;
    }
}
public class MeshRenderer : Renderer { }

public class Collider : Component
{
    public bool enabled = true, isTrigger;
}
public class BoxCollider : Collider
{
    public Vector3 center, size = Vector3.one;
}

public class TrackedReference
{
    public static bool operator ==(TrackedReference a, TrackedReference b) => ReferenceEquals(a, b);
    public static bool operator !=(TrackedReference a, TrackedReference b) => !ReferenceEquals(a, b);
    public static implicit operator bool(TrackedReference r) => (object)r != null;
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => base.GetHashCode();
}

public sealed class AnimationClip : Object
{
    public float length { get; set; }
    public WrapMode wrapMode { get; set; }
    public AnimationClip() { }
    // Host convenience: a named clip of a given length.
    public AnimationClip(string name, float length, bool loop = false) => (this.name, this.length, wrapMode) = (name, length, loop ? WrapMode.Loop : WrapMode.Once);
}

public sealed class AnimationState : TrackedReference
{
    public AnimationClip clip { get; internal set; }
    public string name { get; set; }
    public float time { get; set; }
    public float speed { get; set; } = 1f;
    public float weight { get; set; }
    public bool enabled { get; set; }
    public WrapMode wrapMode { get; set; }
    public float length => clip.length;
    public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
    internal bool loop => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
    internal bool playing => enabled && (loop || (speed >= 0 ? time < length : time > 0));
    // A looping state wraps; another stops at its end and keeps its time.
    internal void Advance(float dt)
    {
        time += dt * speed;
        if (loop && length > 0) time = Mathf.Repeat(time, length);
        else if (!loop && (speed >= 0 ? time >= length : time <= 0))
        {
            time = Mathf.Clamp(time, 0, length);
            enabled = false;
        }
    }
    internal AnimationState Copy() => (AnimationState)MemberwiseClone();
}

public sealed class Animation : Behaviour, IEnumerable
{
    List<AnimationState> states = new();
    public AnimationClip clip { get; set; }
    public WrapMode wrapMode;
    public AnimationState this[string name] => states.Find(s => s.name == name);
    public void AddClip(AnimationClip clip, string newName)
    {
        states.RemoveAll(s => s.name == newName);
        states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
        this.clip = this.clip ? this.clip : clip;
    }
    public AnimationClip GetClip(string name) => this[name]?.clip;
    public int GetClipCount() => states.Count;
    public bool isPlaying => states.Exists(s => s.playing);
    public bool IsPlaying(string name) => this[name]?.playing == true;
    public bool Play() => states.Find(s => s.clip == clip) is AnimationState s && Play(s.name);
    // Like Unity: stops the other states; a state that is already playing is not rewound.
    public bool Play(string animation)
    {
        AnimationState s = this[animation];
        if (s == null) return false;
        states.FindAll(o => o != s).ForEach(Halt);
        s.time = s.playing ? s.time : s.speed < 0 ? s.length : 0f;
        s.enabled = true;
        s.weight = 1f;
        return true;
    }
    public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
    public void Stop() => states.ForEach(Halt);
    public void Stop(string name) => states.FindAll(s => s.name == name).ForEach(Halt);
    static void Halt(AnimationState s) => (s.enabled, s.time) = (false, 0f);
    public void Rewind() => states.ForEach(s => s.time = 0f);
    public void Rewind(string name) => states.FindAll(s => s.name == name).ForEach(s => s.time = 0f);
    public void Sample() { }
    public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
    internal void Advance(float dt) => states.FindAll(s => s.enabled).ForEach(s => s.Advance(dt));
    internal override void CopyFrom(Component src, Dictionary<object, object> map)
    {
        base.CopyFrom(src, map);
        states = ((Animation)src).states.ConvertAll(s => s.Copy());
    }
}

public sealed class AudioClip : Object
{
    public float length { get; set; }
    public AudioClip() { }
    public AudioClip(string name, float length = 0f) => (this.name, this.length) = (name, length);
}

public sealed class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f, pitch = 1f;
    public bool loop, mute, playOnAwake = true;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = (object)clip != null;
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
}

public struct Touch
{
    public int fingerId { get; set; }
    public Vector2 position { get; set; }
    public Vector2 deltaPosition { get; set; }
    public int tapCount { get; set; }
    public TouchPhase phase { get; set; }
}

// Set by the host: touches stay until changed; a key press shows in GetKeyDown for the next frame.
public static class Input
{
    static readonly HashSet<KeyCode> held = new(), down = new(), up = new(), nextDown = new(), nextUp = new();
    static Touch[] current = new Touch[0];
    public static Vector3 acceleration { get; set; }
    public static Vector3 mousePosition { get; set; }
    public static int touchCount => current.Length;
    public static Touch[] touches => (Touch[])current.Clone();
    public static Touch GetTouch(int index) => current[index];
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    public static void SetTouches(params Touch[] touches) => current = (Touch[])(touches ?? new Touch[0]).Clone();
    public static void SetAcceleration(Vector3 a) => acceleration = a;
    public static void SetKey(KeyCode key, bool pressed)
    {
        if (pressed ? held.Add(key) : held.Remove(key)) (pressed ? nextDown : nextUp).Add(key);
    }
    public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);
    internal static void BeginFrame()
    {
        down.Clear();
        up.Clear();
        down.UnionWith(nextDown);
        up.UnionWith(nextUp);
        nextDown.Clear();
        nextUp.Clear();
    }
    internal static void Reset()
    {
        held.Clear();
        nextDown.Clear();
        nextUp.Clear();
        BeginFrame();
        current = new Touch[0];
        acceleration = mousePosition = Vector3.zero;
    }
}

public static class Screen
{
    public static int width { get; set; } = 960;
    public static int height { get; set; } = 640;
    public static float dpi { get; set; } = 160;
}

public static class Application
{
    public static int loadedLevel { get; internal set; }
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
    public static bool isEditor => false;
    public static bool isPlaying => true;
    public static int targetFrameRate { get; set; } = -1;
    public static void LoadLevel(int index) => Engine.LoadLevel(index);
    public static void Quit() => Engine.QuitRequested = true;
}

public sealed class TextAsset : Object
{
    public string text { get; }
    public byte[] bytes { get; }
    public TextAsset(string text) : this(text, System.Text.Encoding.UTF8.GetBytes(text)) { }
    internal TextAsset(string text, byte[] bytes) => (this.text, this.bytes) = (text, bytes);
    public override string ToString() => text;
}

public static class Resources
{
    public static Object Load(string path) => Engine.LoadResource(path);
    public static T Load<T>(string path) where T : Object => Load(path) as T;
    public static AsyncOperation UnloadUnusedAssets() => new();
}

public static class Debug
{
    public static bool isDebugBuild => false;
    public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
    public static void Log(object message, Object context) => Log(message);
    public static void LogWarning(object message) => Log("[Warning] " + (message ?? "Null"));
    public static void LogWarning(object message, Object context) => LogWarning(message);
    public static void LogError(object message) => Log("[Error] " + (message ?? "Null"));
    public static void LogError(object message, Object context) => LogError(message);
    public static void LogException(Exception e) => LogError(e.GetType().Name + ": " + e.Message);
}

public static class SystemInfo
{
    public static int systemMemorySize { get; set; } = 1024;
    public static int graphicsMemorySize { get; set; } = 256;
    public static string deviceModel { get; set; } = "StandIn";
}

public static class QualitySettings
{
    public static int antiAliasing { get; set; }
    public static BlendWeights blendWeights { get; set; } = BlendWeights.FourBones;
}

public sealed class Shader : Object
{
    internal static Dictionary<string, float> globals = new();
    public static void SetGlobalFloat(string propertyName, float value) => globals[propertyName] = value;
    public static float GetGlobalFloat(string propertyName) => globals.GetValueOrDefault(propertyName);
}

public struct LayerMask
{
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Invincible" };
    public int value;
    public static implicit operator int(LayerMask m) => m.value;
    public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
    public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
}

// In memory only.
public static class PlayerPrefs
{
    static readonly Dictionary<string, object> data = new();
    public static void SetInt(string key, int value) => data[key] = value;
    public static void SetFloat(string key, float value) => data[key] = value;
    public static void SetString(string key, string value) => data[key] = value;
    public static int GetInt(string key, int defaultValue = 0) => data.GetValueOrDefault(key) is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => data.GetValueOrDefault(key) is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => data.GetValueOrDefault(key) is string s ? s : defaultValue;
    public static bool HasKey(string key) => data.ContainsKey(key);
    public static void DeleteKey(string key) => data.Remove(key);
    public static void DeleteAll() => data.Clear();
    public static void Save() { }
}
