/*
 * Swings the object about its Y axis between 0 and maxRotationAngel degrees, a fixed step each
 * frame, and halts while the DataModel singleton reports gameover.
 */
using UnityEngine;

public class SelfRotation : MonoBehaviour
{

    private float currentRotationAngel = 0f;

    public float maxRotationAngel = 60.0f;

    private float rotationSpeed = 0.8f;

    /// <summary>
    /// Holds 1 or -1 and flips at either limit, so 60 / 0.8 gives 75 frames per sweep.
    /// </summary>
    private float isClockwise = 1;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (SingleInstance<DataModel>.Instance.gameover)
        {
            return;
        }

        if (this.currentRotationAngel >= this.maxRotationAngel && isClockwise == 1f)
        {
            isClockwise = -1;
        } else if (this.currentRotationAngel <= 0.0f && isClockwise == -1f)
        {

            isClockwise = 1;
        }

        this.gameObject.transform.Rotate(new Vector3(0, rotationSpeed * isClockwise, 0));
        this.currentRotationAngel += rotationSpeed * isClockwise;
    }
}
