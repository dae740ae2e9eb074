/*
 * Plays clips on pooled AudioSource components attached to one lazily created AudioPlayer object.
 * PlayAudio takes a source from the pool or adds a new one, pairs it with the requesting component
 * in a Source record, and starts a coroutine that waits, plays, then removes the record and
 * recycles the source. The StopAudio overloads and StopAllAudios cut that coroutine short and do
 * the same cleanup themselves. The pool keeps at most poolSize idle sources, and any extra
 * returned source is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Tracks one playback: who asked for it, which AudioSource plays it, and the coroutine
    /// instance so that this one playback can be stopped on its own.
    /// </summary>
    private class Source
    {
        public Component component;
        public AudioSource audioSource;
        public IEnumerator coroutinePlay;

        public Source()
        {
            component = null;
            audioSource = null;
            coroutinePlay = null;
        }

        public Source(Component _component, AudioSource _audioSource, IEnumerator _coroutinePlay)
        {
            component = _component;
            audioSource = _audioSource;
            coroutinePlay = _coroutinePlay;
        }
    }
    static AudioPlayer _instance = null;

    /// <summary>
    /// Idle sources ready for reuse; every entry is a component added to this same GameObject.
    /// </summary>
    List<AudioSource> audioSourcePool = new List<AudioSource>();
    /// <summary>
    /// Records whose coroutine is still running; each is removed when its coroutine ends or when a
    /// stop method cancels it.
    /// </summary>
    List<Source> playingSources = new List<Source>();
    int poolSize = 4;

    public static AudioPlayer GetInstance()
    {
        // On first use this creates a new GameObject and adds this component to it.
        if (_instance == null)
        {
            GameObject go = new GameObject("AudioPlayer");
            _instance = go.AddComponent<AudioPlayer>();
        }

        return _instance;
    }

    /// <summary>
    /// Returns the AudioSource so callers can stop it later with StopAudio(AudioSource). When time
    /// &gt; 0 the clip loops for that many seconds; otherwise it plays once until it ends.
    /// timeDelay waits that many seconds before starting.
    /// </summary>
    public AudioSource PlayAudio(Component user, AudioClip audio, float time = -1f, float timeDelay = 0f, float volume = 1f)
    {
        AudioSource audioSource = null;
        if (audioSourcePool.Count > 0)
        {
            audioSource = audioSourcePool[0];
            audioSourcePool.Remove(audioSource);
        }
        else
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        Source source = new Source();
        source.audioSource = audioSource;
        source.component = user;

        // The coroutine is stored before starting so StopCoroutine can later target this exact
        // playback.
        source.coroutinePlay = _PlayAudio(source, audio, time, timeDelay, volume);
        playingSources.Add(source);
        StartCoroutine(source.coroutinePlay);

        return audioSource;
    }

    /// <summary>
    /// Example: with time = 3 and a 1 s clip, loop is set after Play, so the clip repeats for about
    /// 3 seconds of frame time before Stop.
    /// </summary>
    IEnumerator _PlayAudio(Source source, AudioClip audio, float time, float timeDelay, float volume)
    {
        float timer = 0f;
        if (timeDelay > 0)
        {
            while (timer < timeDelay)
            {
                timer += Time.deltaTime;
                yield return null;
            }
        }
        source.audioSource.playOnAwake = false;
        source.audioSource.loop = false;
        source.audioSource.volume = volume;
        source.audioSource.clip = audio;
        source.audioSource.Play();
        if (time > 0)
        {
            source.audioSource.loop = true;
            timer = 0f;
            while (timer < time)
            {
                timer += Time.deltaTime;
                yield return null;
            }
            source.audioSource.Stop();
        }
        else
        {
            // Polls each frame until the one-shot clip finishes.
            while (source.audioSource.isPlaying)
            {
                yield return null;
            }
        }
        // This cleanup runs only when playback completes on its own; the stop methods halt the
        // coroutine first and recycle by themselves.
        playingSources.Remove(source);
        Recycle(source.audioSource);
    }

    public void StopAllAudios()
    {
        // Stops every coroutine on this component, not only playback ones, before recycling each
        // source.
        StopAllCoroutines();
        foreach (var source in playingSources)
        {
            source.audioSource.Stop();
            Recycle(source.audioSource);
        }
        playingSources.Clear();
    }

    public void StopAudio(AudioSource audioSource)
    {
        foreach (var source in playingSources)
        {
            if (source.audioSource == audioSource)
            {
                StopCoroutine(source.coroutinePlay);
                source.audioSource.Stop();
                // Removing from the list inside foreach is followed at once by break, so
                // enumeration does not continue.
                playingSources.Remove(source);
                Recycle(source.audioSource);
                break;
            }
        }
    }

    public void StopAudio(Component user)
    {
        // Matches are collected first and removed after the loop, because playingSources cannot
        // change while it is being enumerated.
        List<Source> sources = new List<Source>();
        foreach (var source in playingSources)
        {
            if (source.component == user)
            {
                StopCoroutine(source.coroutinePlay);
                source.audioSource.Stop();
                sources.Add(source);
            }
        }

        foreach(var source in sources)
        {
            playingSources.Remove(source);
            Recycle(source.audioSource);
        }
    }

    void Recycle(AudioSource audioSource)
    {
        // Example: with poolSize 4 and four idle sources, a fifth returned source is destroyed
        // instead of pooled.
        if (audioSourcePool.Count < poolSize)
        {
            audioSourcePool.Add(audioSource);
        }
        else
        {
            Destroy(audioSource);
        }
    }
}
