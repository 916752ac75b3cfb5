/*
 * Adds each frame's time to delta and destroys its own game object once delta reaches at least
 * life seconds.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{

    public float life = 2.0f;
    private float delta = 0.0f;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (delta < life)
        {
            delta += Time.deltaTime;
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }
}
