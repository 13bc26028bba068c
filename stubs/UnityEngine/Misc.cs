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
public enum KeyCode
{
    None = 0,
    Escape = 27,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow
}
public sealed class ExecuteInEditMode : Attribute { }
public sealed class SerializeField : Attribute { }

public class Camera : Behaviour
{
    public float farClipPlane = 1000f;
    public int cullingMask = -1;
    // The first enabled camera on an active object tagged MainCamera.
    public static Camera main => (Camera)Engine.comps.Find(c => c is Camera k && k.enabledSent && !k.destroyed && k.go.tag == "MainCamera");
}

public class Renderer : Component
{
    public bool enabled = true;
    public int lightmapIndex = -1;
    internal bool known;
    internal bool isVisible;
    internal override void CopyFrom(Component src, Dictionary<object, object> map)
    {
        base.CopyFrom(src, map);
        known = isVisible = false;
    }
}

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

public sealed class Animation : Behaviour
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
    /// <summary>
    /// fadeLength is ignored and the state switches at once, exactly as Play does, whereas Unity
    /// blends the weights toward the new state over fadeLength seconds.
    /// </summary>
    public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
    public void Stop() => states.ForEach(Halt);
    static void Halt(AnimationState s) => (s.enabled, s.time) = (false, 0f);
    public void Rewind() => states.ForEach(s => s.time = 0f);
    /// <summary>
    /// Empty in this stub, so nothing is posed; Unity's Sample applies the current state of the
    /// animations to the object right away.
    /// </summary>
    public void Sample() { }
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
    public AudioClip(string name, float length = 0f) => (this.name, this.length) = (name, length);
}

public sealed class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public bool isPlaying { get; private set; }
    /// <summary>
    /// isPlaying turns true whenever a clip is set and stays true until Stop, even for a clip that
    /// does not loop and whatever its length; Unity clears it once a non-looping clip has finished.
    /// </summary>
    public void Play() => isPlaying = (object)clip != null;
    public void Stop() => isPlaying = false;
    /// <summary>
    /// Plays nothing and leaves isPlaying unchanged; in Unity the clip is heard, scaled by
    /// volumeScale, alongside whatever the source is playing.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
}

public struct Touch
{
    public Vector2 position { get; set; }
    public Vector2 deltaPosition { get; set; }
    public TouchPhase phase { get; set; }
}

// Set by the host: touches stay until changed; a key press shows in GetKeyDown for the next frame.
public static class Input
{
    static readonly HashSet<KeyCode> held = new(), down = new(), nextDown = new();
    static Touch[] current = new Touch[0];
    public static Vector3 acceleration { get; set; }
    public static int touchCount => current.Length;
    public static Touch[] touches => (Touch[])current.Clone();
    public static Touch GetTouch(int index) => current[index];
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static void SetTouches(params Touch[] touches) => current = (Touch[])(touches ?? new Touch[0]).Clone();
    public static void SetKey(KeyCode key, bool pressed)
    {
        if (pressed && held.Add(key)) nextDown.Add(key);
        else if (!pressed) held.Remove(key);
    }
    internal static void BeginFrame()
    {
        down.Clear();
        down.UnionWith(nextDown);
        nextDown.Clear();
    }
    internal static void Reset()
    {
        held.Clear();
        nextDown.Clear();
        BeginFrame();
        current = new Touch[0];
        acceleration = Vector3.zero;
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
    public static void LoadLevel(int index) => Engine.LoadLevel(index);
}

public sealed class TextAsset : Object
{
    public string text { get; }
    public TextAsset(string text) => this.text = text;
    public override string ToString() => text;
}

public static class Resources
{
    public static Object Load(string path) => Engine.LoadResource(path);
}

public static class Debug
{
    /// <summary>
    /// Fixed at false, unlike Unity, where it is true in the editor and in development builds.
    /// </summary>
    public static bool isDebugBuild => false;
    public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
    public static void LogWarning(object message) => Log("[Warning] " + (message ?? "Null"));
    public static void LogError(object message) => Log("[Error] " + (message ?? "Null"));
}

public static class SystemInfo
{
    public static int systemMemorySize { get; set; } = 1024;
    public static int graphicsMemorySize { get; set; } = 256;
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
}

public struct LayerMask
{
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Invincible" };
    public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
}
