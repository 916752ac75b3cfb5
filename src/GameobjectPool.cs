/*
 * Abstract component with a recycle flag and subclass-defined Do and Recycle actions.
 */
using UnityEngine;

public abstract class GameobjectPool : MonoBehaviour {

    public bool recycle = false;
    public abstract void Do();
    public abstract void Recycle();
}
