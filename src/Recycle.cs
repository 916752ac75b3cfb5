/*
 * Abstract timer: while working, it adds up tick intervals, and once they reach life it resets,
 * stops and calls OnRecycle.
 */
using UnityEngine;

public abstract class Recycle  {

    public float life = 0.0f;
    private float delta = 0.0f;
    public bool working = false;

    public void Tick(float interval)
    {
        if (working)
        {
            delta += interval;
            if (delta >= life)
            {
                delta = 0f;
                working = false;
                OnRecycle();
            }
        }
    }

    public abstract void Work();
    public abstract void OnRecycle();

}
