/*
 * Pools one-shot sound players. SoundManager.Play takes an idle SoundAudio or makes a new one,
 * sets its clip name and parent, and starts it through Work. Tick then moves any sound whose
 * working flag is off back to the idle list. A SoundAudio builds its own GameObject with an
 * AudioSource on first use and keeps that object across reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundAudio : Recycle
{
    public GameObject selfGo = null;
    public Transform parent = null;
    public string music = string.Empty;

    public void Init()
    {

    }

    public override void Work()
    {
        if (selfGo == null)
        {
            selfGo = new GameObject();
            selfGo.AddComponent<AudioSource>();
        }

        // A reused sound is put under this call's parent too.
        if (parent == null)
        {
            GameObject scene = GameObject.Find("Scene");
            parent = scene.transform;
        }

        selfGo.transform.parent = parent;
        selfGo.transform.localPosition = Vector3.zero;
        selfGo.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        AudioClip clip = SingleInstance<ResourceManager>.Instance.LoadSound(music);
        AudioSource source = selfGo.GetComponent<AudioSource>();
        source.clip = clip;
        // A null clip from LoadSound would throw here. Recycle counts life down, then clears working.
        life = clip.length;
        source.Play();

        working = true;
    }

    public override void OnRecycle()
    {
        // Clearing the parent makes the next Work call without one fall back to the Scene object.
        parent = null;
    }
}

public class SoundManager : SingleInstance<SoundManager>, Life
{
    public List<SoundAudio> idleAudios = new List<SoundAudio>();
    public List<SoundAudio> workingAudios = new List<SoundAudio>();
    /// <summary>
    /// Scratch list: finished sounds are collected during the loop and removed afterwards, because
    /// workingAudios cannot be changed while it is being enumerated.
    /// </summary>
    List<SoundAudio> stashAudios = new List<SoundAudio>();

    public void Init()
    {

    }

    public void Play(string music)
    {
        Play(music, null);
    }

    public void Play(string music, Transform parent)
    {
        SoundAudio soundAudio = null;

        if (idleAudios.Count == 0)
        {
            soundAudio = new SoundAudio();
        }
        else
        {
            // Takes the front of the idle list, while Tick appends finished sounds at the back.
            soundAudio = idleAudios[0];
            idleAudios.RemoveAt(0);
        }

        soundAudio.music = music;
        soundAudio.parent = parent;
        soundAudio.Work();

        workingAudios.Add(soundAudio);
    }

    public void Tick(float delta)
    {
        stashAudios.Clear();

        foreach (SoundAudio a in workingAudios)
        {
            // A sound that is still working is ticked; one whose working flag is off goes back to
            // the idle list.
            if (a.working)
            {
                a.Tick(delta);
            }
            else
            {
                idleAudios.Add(a);
                stashAudios.Add(a);
            }
        }

        foreach (SoundAudio a in stashAudios)
        {
            workingAudios.Remove(a);
        }
    }
}
