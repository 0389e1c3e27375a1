/*
 * Keeps one AudioSource per configured Sound on this object and plays or stops sounds by name.
 * Awake keeps the first instance as the shared one and destroys later copies before they create
 * sources. Play ignores a sound that is already playing, so it never restarts it.
 */
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public static AudioManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;

            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;

            if (s.playOnAwake)
            {
                s.source.Play();
            }
        }
    }

    public void Play(string name)
    {
        // The name lookup is linear, and with duplicate names the first match wins.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogError("Sound: " + name + " not found!");
            return;
        }

        if (s.source.isPlaying == true)
            return;

        s.source.Play();
    }

    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogError("Sound: " + name + " not found!");
            return;
        }

        if (s.source.isPlaying == false)
            return;

        s.source.Stop();
    }

    internal void PlayRandomAudio(string[] clips)
    {
        // With int arguments, Random.Range excludes the upper bound, so each entry in clips is
        // equally likely.
        int index = UnityEngine.Random.Range(0, clips.Length);
        Play(clips[index]);
    }
}
