using UnityEngine;

/// <summary>
/// Base class for UI windows; OnShow and OnHide are where subclasses attach and detach their event
/// handlers.
/// </summary>
public abstract class BaseWindow : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public virtual void OnShow()
    {

    }

    public virtual void OnHide()
    {

    }
}
