/*
 * Reads level settings from /Data/Level.xml under streaming assets. For each fixed level that
 * names a config file, it also reads a list of special level entries from that file. Load fetches
 * the text with a blocking WWW request and parses each level element into a LevelConfig. It stores
 * each config in a list that keeps file order and in a dictionary keyed by id, where a later
 * duplicate id replaces the earlier one. LoadSpecialLevel follows the same fetch-and-parse path
 * for the per-level file.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using GameCore.Loader;
using System;
using UnityEngine;

public class SpecialLevelConfig
{
    public string id;
    public string modelId;
    public float angle;

    public void Load(XElement element)
    {
        id = element.GetAttribute("id", string.Empty);
        modelId = element.GetAttribute("modelId", string.Empty);
        // angle has no default, so a missing attribute throws KeyNotFoundException and stops the
        // whole load.
        angle = (float)Convert.ToDouble(element.GetAttribute("angle"));
    }
}

public class LevelConfig
{
    public string id;
    public int minFloor;
    public int maxFloor;
    public bool isRandom;
    public string modelListId;
    public int itemNumLimit;
    public string configId;
    public List<SpecialLevelConfig> specialLevels;
    public float temRate;

    public void Load(XElement element)
    {
        id = element.GetAttribute("id", string.Empty);
        minFloor = Convert.ToInt32(element.GetAttribute("minFloor"));
        maxFloor = Convert.ToInt32(element.GetAttribute("maxFloor"));
        // Only the value 1 marks a level as random; any other number counts as fixed.
        isRandom = Convert.ToInt32(element.GetAttribute("isRandom")) == 1;
        configId = element.GetAttribute("configId", string.Empty);
        modelListId = element.GetAttribute("modelListId");
        itemNumLimit = Convert.ToInt32(element.GetAttribute("itemNumLimit"));
        // The rate is scaled by 100 and truncated toward zero, so 0.257 becomes 25.
        temRate = (Int32)(Convert.ToDouble(element.GetAttribute("temRate")) * 100);
    }

}
public class LevelXml : SingleInstance<LevelXml>, IXml
{
    public List<LevelConfig> levels = new List<LevelConfig>();
    public Dictionary<string, LevelConfig> dicLevels = new Dictionary<string, LevelConfig>();

    public string Path()
    {
        return "/Data/Level.xml";
    }


    public void Load()
    {
        string subUrl = Helper.GetStreamAssetsByPlatform(Path());
        if (string.IsNullOrEmpty(subUrl))
        {
            return;
        }
        WWW resTxt = new WWW(subUrl);
        // Busy-waits until the request completes, blocking the calling thread.
        while (!resTxt.isDone) { }
        if (!string.IsNullOrEmpty(resTxt.text))
        {
            XDocument xDoc = XDocument.Parse(resTxt.text);
            var levelsDoc = xDoc.Elements("levels");
            var levelDoc = levelsDoc.Elements("level");
            foreach (var em in levelDoc)
            {
                LevelConfig config = new LevelConfig();
                config.Load(em);
                if (!config.isRandom && !string.IsNullOrEmpty(config.configId))
                {
                    // For configId "A" this reads /Data/A.xml; specialLevels stays null for random
                    // levels or an empty configId.
                    config.specialLevels = LoadSpecialLevel(string.Format("/Data/{0}.xml", config.configId));
                }
                levels.Add(config);
                dicLevels[config.id] = config;
            }
        }
        resTxt.Dispose();
    }

    public List<SpecialLevelConfig> LoadSpecialLevel(string xml)
    {

        List<SpecialLevelConfig> specialLevels = new List<SpecialLevelConfig>();
        string subUrl = Helper.GetStreamAssetsByPlatform(xml);
        if (string.IsNullOrEmpty(subUrl))
        {
            return null;
        }
        WWW resTxt = new WWW(subUrl);
        while (!resTxt.isDone) { }
        if (!string.IsNullOrEmpty(resTxt.text))
        {
            XDocument xDoc = XDocument.Parse(resTxt.text);
            var configsDoc = xDoc.Elements("configs");
            var configDoc = configsDoc.Elements("config");
            foreach (var em in configDoc)
            {
                SpecialLevelConfig config = new SpecialLevelConfig();
                config.Load(em);
                specialLevels.Add(config);
            }
        }
        resTxt.Dispose();

        return specialLevels;
    }
}
