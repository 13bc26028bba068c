using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the game's scenes and prefabs would hold: objects, inspector values, clips and data. The
/// menu scene is in MenuScene.cs and the game scene in RunScene.cs.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene(0, BuildMenu);
        Engine.RegisterScene(1, BuildRun);
        RegisterMenuPrefabs();
        RegisterUpgradePrefabs();
        RegisterRunPrefabs();
    }

    public static string Command(string[] words)
    {
        return MenuCommand(words) ?? UpgradeCommand(words) ?? RunCommand(words);
    }

    public static string Look()
    {
        return MenuLook() + UpgradeLook() + RunLook() + TutorialLook();
    }

    /// <summary>
    /// The loading scene: an object with the Loading script.
    /// </summary>
    public static void BuildLoading()
    {
        Make("Loading").AddComponent<Loading>();
    }

    /// <summary>
    /// The UI root's layer, drawn by its UI camera; the 3D previews' layer, drawn by their camera.
    /// </summary>
    public const int UILayer = 5, PreviewLayer = 9;

    /// <summary>
    /// The UI root's camera: NGUI's UICamera on a camera that draws the UI layer only.
    /// </summary>
    static void MakeUICamera(GameObject root)
    {
        GameObject go = Make("UI Camera", root);
        go.AddComponent<Camera>().cullingMask = 1 << UILayer;
        go.AddComponent<UICamera>();
    }

    /// <summary>
    /// Puts an object and its children on a layer, as the editor's layer field does.
    /// </summary>
    static void Layer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform c in go.transform)
        {
            Layer(c.gameObject, layer);
        }
    }

    public static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        return go;
    }

    public static GameObject Make(string name, GameObject parent)
    {
        return Make(name, parent.transform);
    }

    /// <summary>
    /// A prefab: an object kept out of the scene until it is instantiated; its components and
    /// children get their messages in the copies only.
    /// </summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        Engine.MakePrefab(go);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    /// <summary>
    /// Fills the unset public object fields of a component with child objects named after them,
    /// as a scene's inspector references would be; array fields of a set length get one child a
    /// slot, named with the slot's number.
    /// </summary>
    public static T Fill<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType.IsArray && f.GetValue(c) is Array arr)
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr.GetValue(i) == null && Child(c.transform, f.Name + i, f.FieldType.GetElementType()) is object o)
                    {
                        arr.SetValue(o, i);
                    }
                }
            }
            else if (f.GetValue(c) == null || f.GetValue(c).Equals(null))
            {
                object o = Child(c.transform, f.Name, f.FieldType);
                if (o != null)
                {
                    f.SetValue(c, o);
                }
            }
        }
        return c;
    }

    static object Child(Transform parent, string name, Type type)
    {
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
        {
            return null;
        }
        Transform t = parent.Find(name);
        GameObject go = t != null ? t.gameObject : Make(name, parent);
        if (type == typeof(GameObject))
        {
            return go;
        }
        if (type == typeof(Transform))
        {
            return go.transform;
        }
        Component existing = go.GetComponent(type);
        return existing != null ? existing : go.AddComponent(type);
    }
}
