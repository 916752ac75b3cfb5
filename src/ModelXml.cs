/*
 * Loads model lists from /Data/Model.xml under streaming assets into a dictionary keyed by id.
 * ModelXml.Load fetches the file with a blocking WWW request and has ModelConfig parse each model
 * element. A later duplicate id overwrites the earlier entry.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using GameCore.Loader;
using UnityEngine;
using System;


public class ModelConfig
{
    public string id;
    public int count;
    public List<string> modelList;

    public void Load(XElement element)
    {
        // id and modelList have no default, so a missing one throws.
        id = element.GetAttribute("id");
        string listStr = element.GetAttribute("modelList");
        // Split returns at least one item, so "a,b" gives two models and "" gives one empty name;
        // count mirrors the list length.
        string[] subStr = listStr.Split(',');
        if (subStr.Length > 0)
        {
            modelList = new List<string>();
            foreach (string model in subStr)
            {
                modelList.Add(model);
            }
        }
        count = modelList.Count;
    }
}


public class ModelXml : SingleInstance<ModelXml>, IXml
{

    public Dictionary<string, ModelConfig> dicModels = new Dictionary<string, ModelConfig>();

    public string Path()
    {
        return "/Data/Model.xml";
    }

    public void Load()
    {
        string subUrl = Helper.GetStreamAssetsByPlatform(Path());
        if (string.IsNullOrEmpty(subUrl))
        {
            return;
        }
        WWW resTxt = new WWW(subUrl);
        while (!resTxt.isDone) { }
        if (!string.IsNullOrEmpty(resTxt.text))
        {
            XDocument xDoc = XDocument.Parse(resTxt.text);
            var modelsDoc = xDoc.Elements("models");
            var modelDoc = modelsDoc.Elements("model");
            foreach (var em in modelDoc)
            {
                ModelConfig config = new ModelConfig();
                config.Load(em);
                dicModels[config.id] = config;
            }
        }
        resTxt.Dispose();
    }
}
