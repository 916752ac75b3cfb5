/*
 * A Life member whose Tick takes the interval but does no work.
 */
using UnityEngine;

public class GameobjectPoolManager : Life
{

    public void Tick(float interval)
    {

    }
}
