/*
 * Forwards each Tick interval to the registered Life managers in registration order.
 */
using System.Collections.Generic;
using UnityEngine;
public class LifeManager : SingleInstance<LifeManager>
{
    private List<Life> manager = new List<Life>();

    public void Init()
    {
        Register();
    }

    /// <summary>
    /// Each call appends again, so a repeated Init ticks each manager several times.
    /// </summary>
    public void Register()
    {
        manager.Add(EventManager.Instance);
        manager.Add(WindowsManger.Instance);
        manager.Add(SoundManager.Instance);

    }

    public void Tick(float interval)
    {
        foreach (var item in manager)
        {
            item.Tick(interval);
        }
    }

    

}
