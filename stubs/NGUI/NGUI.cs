// Stand-in for NGUI (Tasharen's UI library): the widgets, event listener, UICamera input entry points, NGUITools and RealTime that the game uses.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    float mAlpha = 1f;
    public float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public string text { get => mText; set => mText = value ?? ""; }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";
    [SerializeField] float mFillAmount = 1f;
    public string spriteName { get => mSpriteName; set => mSpriteName = value; }
    public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
}

public class UITexture : UIWidget { }

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    /// <summary>
    /// Only clicks are forwarded here; NGUI's own listener also has delegates for press, hover,
    /// drag, select and other events.
    /// </summary>
    public VoidDelegate onClick;

    void OnClick() => onClick?.Invoke(gameObject);

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;

    // Host entry points: what NGUI's UICamera would send when a touch hits the object's collider,
    // through an enabled UICamera whose camera draws the object's layer. The finger lifts at the end.
    static bool Reaches(GameObject go)
    {
        // NGUI raycasts touches against colliders, but this check needs no collider at all: only
        // an active object on a layer that some enabled UICamera draws.
        if (go == null || !go.activeInHierarchy) return false;
        foreach (UICamera c in FindObjectsOfType<UICamera>())
        {
            if (c.enabled && c.camera != null && (c.camera.cullingMask & (1 << go.layer)) != 0) return true;
        }
        return false;
    }
    public static bool Click(GameObject go)
    {
        if (!Reaches(go)) return false;
        hoveredObject = go;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        hoveredObject = null;
        return true;
    }
    public static bool Press(GameObject go, bool pressed)
    {
        if (!Reaches(go)) return false;
        hoveredObject = pressed ? go : null;
        go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
        return true;
    }
    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (!Reaches(go)) return false;
        go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go) go.SetActiveRecursively(state);
    }
    public static bool GetActive(Behaviour mb) => mb && mb.enabled && mb.gameObject.activeInHierarchy;
    public static bool GetActive(GameObject go) => go && go.activeInHierarchy;
    public static GameObject AddChild(GameObject parent) => AddChild(parent, null);
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

public class RealTime : MonoBehaviour
{
    public static float time => Time.realtimeSinceStartup;
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>
    /// This fires on every click, even while disabled; NGUI's version sends only while enabled and
    /// can use other triggers.
    /// </summary>
    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject t = target != null ? target : gameObject;
        t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
