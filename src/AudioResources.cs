/*
 * Manages one sound channel: a pool of AudioSources under a child object, a list of clip entries
 * loaded from JSON, and a channel volume from 0 to 1. PlayAudio finds the entry by its use name
 * and asks ResourcesManager to load it asynchronously. When the load completes, it plays the clip
 * on a source from GetAudioSource. It can either play the clip at once or fade the music source
 * out and back in through EaseToChangeMusic. The fade coroutine runs on AudioManager, because this
 * class is not a MonoBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioResources
{
    public List<AudioSource> audioSources = new List<AudioSource>();
    public SoundType soundType = SoundType.Music;
    public List<AudioClipData> audioResList = new List<AudioClipData>();
    /// <summary>
    /// These entries come from the channel's JSON file, and GetAudioClip searches them by useName.
    /// </summary>
    private List<ResourceAssetData> audioDatas = new List<ResourceAssetData>();
    /// <summary>
    /// This is the channel volume, which is copied onto new or reused sources.
    /// </summary>
    private float volume = 1f;
    /// <summary>
    /// The fade step per fixed update is this value divided by 1000. For example, 21 gives 0.021,
    /// so fading from 1 to 0 takes about 48 steps.
    /// </summary>
    public float volumeCgangeSpeed = 21.0f;
    GameObject audioSourcesBody;

    #region Method

    /// <summary>
    /// One source is created up front, so the Music channel always has audioSources[0].
    /// </summary>
    public void Initialize(string path, SoundType soundType, Transform parent)
    {
        this.soundType = soundType;
        audioDatas = AssetDataUtils.LoadJsonFileToAssetData<ResourceAssetData>(path);

        audioSourcesBody = new GameObject(soundType.ToString());
        audioSourcesBody.transform.SetParent(parent);
        AddAudioSource();
    }

    public float GetVolume()
    {
        return volume;
    }

    public void SetVolume(float setvolume)
    {
        // The value is clamped before use, so for example 1.5 becomes 1 and -0.2 becomes 0, on
        // every source and on the stored volume.
        var vol = Mathf.Clamp(setvolume, 0f, 1f);
        foreach (var audios in audioSources)
        {
            audios.volume = vol;
        }

        volume = vol;
    }

    public void GetAudioClip(string useName, CallBack<ResourceAssetData> loadOnCompleted)
    {
        ResourceAssetData resourceAssetData = null;
        foreach (ResourceAssetData data in audioDatas)
        {
            if (data.useName == useName)
            {
                resourceAssetData = data;
                break;
            }
        }

        // An unknown name is logged, and the callback is never called.
        if (resourceAssetData == null)
        {
            Debug.LogError("Don't have Audio use name :" + useName);
            return;
        }

        resourceAssetData.resLoadType = ResourcesManager.Instance.ResType;
        resourceAssetData.callBack = loadOnCompleted;
        if (loadOnCompleted == null)
        {
            Debug.LogError("loadOnCompleted is null . useName : " + useName);
        }
        ResourcesManager.Instance.LoadResourcesDataAsync(resourceAssetData);
    }

    public AudioSource AddAudioSource()
    {
        var audioSource = audioSourcesBody.AddComponent<AudioSource>();
        audioSource.volume = volume;
        audioSources.Add(audioSource);
        return audioSource;
    }

    /// <summary>
    /// Music always uses the single first source, so a new track replaces the current one. Other
    /// channels take the first idle source or grow the pool, so overlapping effects don't cut each
    /// other off. The pool never shrinks.
    /// </summary>
    public AudioSource GetAudioSource()
    {
        if (soundType == SoundType.Music)
        {
            return audioSources[0];
        }
        AudioSource useAudio = null;
        foreach (AudioSource source in audioSources)
        {
            if (!source.isPlaying)
            {
                useAudio = source;
                break;
            }
        }
        if (useAudio == null)
        {
            useAudio = AddAudioSource();
        }
        // A reused source may still carry a per-clip volume from an earlier request, so it is
        // reset to the channel volume.
        useAudio.volume = volume;
        return useAudio;
    }

    public void StopAll()
    {
        foreach (AudioSource aus in audioSources)
        {
            if (aus.isPlaying)
            {
                aus.Stop();
            }
        }
    }
    #endregion


    /// <summary>
    /// This flag ensures that only one fade coroutine runs per channel at a time.
    /// </summary>
    private bool isFadeVol = false;

    /// <summary>
    /// clip, isLoop and pitch are shared per channel and hold the most recent request's settings.
    /// </summary>
    private AudioClip clip;
    private bool isLoop;
    private float pitch;
    private float tempVolume;

    public void PlayAudio(string name, bool isLoop, float volume = -1, float pitch = 1, bool fadeVol = false)
    {
        this.isLoop = isLoop;
        this.pitch = pitch;
        this.tempVolume = volume;
        GetAudioClip(name, delegate (ResourceAssetData data)
        {
            if (data == null || data.MemoryData == null)
            {
                Debug.Log("LoadFald!! name: " + name);
                return;
            }
            clip = (AudioClip)data.MemoryData;
            var audioSource = GetAudioSource();
            // If a fade is already running, no new coroutine starts. The running one picks up
            // whatever clip and settings are stored when it reaches its swap, and fades again at
            // its end for a request that came after the swap.
            if (fadeVol)
            {
                this.isLoop = isLoop;
                this.pitch = pitch;
                this.tempVolume = volume;
                if (!isFadeVol)
                {
                    AudioManager.Instance.StartCoroutine(EaseToChangeMusic(audioSource));
                }
            }
            else
            {
                audioSource.clip = clip;
                audioSource.loop = isLoop;
                audioSource.pitch = pitch;
                // An explicit volume overrides the channel volume only while the channel is not
                // muted. For example, 0.5 on a channel at volume 1 plays at 0.5, while a channel
                // at 0 stays silent.
                if (GetVolume() != 0 && volume != -1)
                {
                    audioSource.volume = Mathf.Clamp01(volume);
                }
                audioSource.Play();
            }
        });
    }

    /// <summary>
    /// 頭渡されたAudioSourceの音量を徐々に上げたり下げたりする
    /// </summary>
    IEnumerator EaseToChangeMusic(AudioSource aus)
    {
        isFadeVol = true;
        // The starting volume is remembered as the fade-in target.
        var tempVol = aus.volume;
        var speed = volumeCgangeSpeed / 1000f;
        if (aus.isPlaying)
        {
            // The source fades out only if it is already playing. It loses one step per physics
            // update until its volume reaches 0.
            while (aus.volume > 0)
            {
                aus.volume -= speed;
                yield return new WaitForFixedUpdate();
            }
        }
        // The clip and settings are read here, after the fade-out, so a newer request made during
        // the fade-out wins.
        aus.clip = clip;
        aus.loop = isLoop;
        aus.pitch = pitch;
        if (GetVolume() != 0 && tempVolume != -1)
        {
            aus.volume = Mathf.Clamp01(tempVolume);
        }
        aus.Play();
        // The source fades back up to the remembered volume, whatever explicit volume was set. For
        // example, a source at 0.8 with 0.5 requested drops in about 39 steps of 0.021 and then
        // climbs back to 0.8.
        while (aus.volume < tempVol)
        {
            aus.volume += speed;
            yield return new WaitForFixedUpdate();
        }
        // The flag is cleared so the next fade request can start a new coroutine.
        isFadeVol = false;
        // A request made during the fade-in came after the swap, so its track is faded in now.
        if (aus.clip != clip)
        {
            AudioManager.Instance.StartCoroutine(EaseToChangeMusic(aus));
        }
    }
}

/// <summary>
/// A serializable pair of a clip name and its AudioClip.
/// </summary>
[Serializable]
public class AudioClipData
{
    public string clipName = string.Empty;
    public AudioClip clip;
}
