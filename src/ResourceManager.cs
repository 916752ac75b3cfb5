/*
 * Loads prefabs and audio clips from Resources by short key and caches them. Init runs Register
 * first, so InitLoad can preload every registered key through LoadObj and LoadSound. An
 * unregistered key falls back to the Prefab/ or Sound/ folder, with the key as the file name.
 * InstanceObj returns a clone of the cached prefab, or null when loading failed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : SingleInstance<ResourceManager>
{
	Dictionary<string, string> dicObjPath = new Dictionary<string, string>();
	Dictionary<string, string> dicSoundPath = new Dictionary<string, string>();
	Dictionary<string, GameObject> dicObj = new Dictionary<string, GameObject>();
	Dictionary<string, AudioClip> dicSound = new Dictionary<string, AudioClip>();

	public void Init()
	{
		Register();
		InitLoad();
	}

	public GameObject InstanceObj(string res)
	{
		GameObject loadObj = LoadObj(res);
		if(loadObj != null)
		{
			return GameObject.Instantiate(loadObj);
		}
		return null;
	}

	public GameObject LoadObj(string res)
	{
		// A cached null from an earlier failed load fails this test, so the load is tried again.
		if(dicObj.ContainsKey(res) && null != dicObj[res])
			return dicObj[res];
		if(dicObjPath.ContainsKey(res))
		{
			GameObject o = Resources.Load(dicObjPath[res]) as GameObject;
			dicObj[res] = o;
			return o;
		}
		else
		{
			// An unregistered key such as "109" loads from "Prefab/109". The result is cached even
			// when it is null.
			GameObject o = Resources.Load("Prefab/" + res) as GameObject;
			dicObj[res] = o;
			return o;
		}
	}
	public AudioClip LoadSound(string res)
	{
		if(dicSound.ContainsKey(res) && null != dicSound[res])
			return dicSound[res];
		if(dicSoundPath.ContainsKey(res))
		{
			AudioClip o = Resources.Load(dicSoundPath[res], typeof(AudioClip)) as AudioClip;
			dicSound[res] = o;
			return o;
		}
		else
		{
			AudioClip o = Resources.Load("Sound/" + res, typeof(AudioClip)) as AudioClip;
			dicSound[res] = o;
			return o;
		}
	}


	/// <summary>
	/// Drops the key, so the next LoadObj reads it from Resources again.
	/// </summary>
	public void DestroyObj(string res)
	{
		if(dicObj.ContainsKey(res) && null != dicObj[res])
		{
			GameObject.Destroy(dicObj[res]);
			dicObj.Remove(res);
		}
	}

	private void Register()
	{
		// Replaces the tables rather than merging them. Each registered path equals the fallback
		// path for its key.
		this.dicObjPath = new Dictionary<string, string>(){
			{"LobbyWindow", "Prefab/LobbyWindow"},
			{"101", "Prefab/101"},
			{"102", "Prefab/102"},
			{"103", "Prefab/103"},
			{"104", "Prefab/104"},
			{"105", "Prefab/105"},
			{"106", "Prefab/106"},
			{"107", "Prefab/107"},
			{"108", "Prefab/108"},
		};
		this.dicSoundPath = new Dictionary<string, string>() {
			{"back", "Sound/back"},
			{"gameover", "Sound/gameover"},
			{"normalcollider", "Sound/normalcollider"},
			{"radish", "Sound/radish"},
			{"victory", "Sound/victory"},
			{"break", "Sound/break"},
		};
	}

	void InitLoad()
	{
		foreach(KeyValuePair<string, string> kv in this.dicObjPath)
		{
			this.LoadObj(kv.Key);
		}
		foreach(KeyValuePair<string, string> kv in this.dicSoundPath)
		{
			this.LoadSound(kv.Key);
		}
	}
}
