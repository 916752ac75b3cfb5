/*
 * Registers the level and model configuration loaders and, on Init, loads each in registration
 * order, reading its file synchronously.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCore.Loader;

public class XmlManager : SingleInstance<XmlManager>
{

    private List<IXml> manager = new List<IXml>();

    public void Init()
    {
        Register();
        Load();
    }

    private void Register()
    {
        manager.Add(LevelXml.Instance);
        manager.Add(ModelXml.Instance);
    }

    private void Load()
    {
        foreach (var item in manager)
        {
            item.Load();
        }
    }

}
