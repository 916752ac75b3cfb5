// Stand-in for the NGUI toolkit: labels, sprites, event listeners, tweens and the UI camera. Nothing is
// drawn: each keeps the state that the scripts set and that the host reads.
using UnityEngine;

public class DoNotObfuscateNGUI : System.Attribute
{
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
    public float fillAmount = 1f;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UICamera : MonoBehaviour
{
    // The camera of the scene's UICamera.
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera c in Engine.All<UICamera>())
                if (c.enabled) return c.GetComponent<Camera>();
            return null;
        }
    }
}

// The value moves from "from" to "to" over "duration" seconds as frames pass.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;
    float direction;

    public void ResetToBeginning()
    {
        factor = direction < 0 ? 1f : 0f;
        Sample(factor);
    }

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    void Update()
    {
        if (direction == 0) return;
        factor = duration <= 0 ? (direction > 0 ? 1f : 0f) : System.Math.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f);
        Sample(factor);
        if (factor == 0f || factor == 1f) direction = 0;
    }

    protected abstract void Sample(float f);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f, value = 1f;

    protected override void Sample(float f) { value = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// This loop ends only because this stub's Destroy detaches each child at once. Unity's Destroy
    /// acts after the current update, so childCount would not drop.
    /// </summary>
    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0) Object.Destroy(t.GetChild(0).gameObject);
    }
}
