/*
 * Provides a global sound entry point with one AudioResources channel per SoundType value. The
 * first access to Instance creates a persistent object carrying an AudioListener and builds every
 * channel. Each channel loads its clip list from a JSON path named after its type. Each channel's
 * saved on/off switch is read from PlayerPrefs and applied as a volume of 1 or 0. Play requests
 * are routed to the channel of their type, which loads the clip asynchronously and plays it.
 */
using System.Collections.Generic;
using UnityEngine;
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    private AudioListener audioListener;
    private Dictionary<SoundType, AudioResources> audioResDic = new Dictionary<SoundType, AudioResources>();
    private string path = "Audios/Json";

    public float volumeCgangeSpeed = 21f;

    #region Propert
    public static AudioManager Instance
    {
        get
        {
            // The object is created lazily. DontDestroyOnLoad keeps it, and its channel children,
            // alive across scene loads.
            if (instance == null)
            {
                var body = new GameObject("[AudioManager]");
                instance = body.AddComponent<AudioManager>();
                instance.audioListener = body.AddComponent<AudioListener>();

                instance.Initialize();
                DontDestroyOnLoad(body);
            }

            return instance;
        }
    }
    #endregion

    #region Method
    public void Initialize()
    {
        // Each enum name gives a resource path, for example "Audios/Json/SFX", and the channel
        // object is parented under this transform.
        string[] soundTypes = System.Enum.GetNames(typeof(SoundType));
        foreach (string soundType in soundTypes)
        {
            AudioResources audioRes = new AudioResources();
            SoundType useSoundType = (SoundType)System.Enum.Parse(typeof(SoundType), soundType);

            audioRes.Initialize(path + "/" + soundType, useSoundType, transform);
            audioResDic.Add(audioRes.soundType, audioRes);

            // The stored switch is written back as well as applied. A channel with no saved key
            // therefore starts on at volume 1.
            SetSwitchSound(useSoundType, GetSwitchSound(useSoundType));
        }
    }

    /// <summary>
    /// Only sources that exist now are toggled. Sources a channel creates later are not affected.
    /// </summary>
    public void SwitchAudioListener(bool isOn)
    {
        foreach (AudioResources audioRes in audioResDic.Values)
        {
            foreach (AudioSource source in audioRes.audioSources)
            {
                source.enabled = isOn;
            }
        }
    }

    public void SetSwitchSound(SoundType soundType, bool isOn)
    {
        // Turning a channel on always restores full volume 1, not any earlier custom volume.
        SetVolume(soundType, isOn ? 1f : 0f);
        // The key is the enum name plus "isOn", for example "SFXisOn", stored as 1 or 0.
        PlayerPrefs.SetInt(soundType + "isOn", isOn ? 1 : 0);
    }

    public bool GetSwitchSound(SoundType soundType)
    {
        var volume = PlayerPrefs.GetInt(soundType + "isOn", 1);
        return volume == 1;
    }

    public void SetVolume(SoundType soundType, float volume)
    {
        // Every SoundType value gets a channel in Initialize, so this lookup finds one for any
        // enum value.
        audioResDic[soundType].SetVolume(volume);
    }

    /// <summary>
    /// A volume of -1 means keep the source's current volume. Effects never loop.
    /// </summary>
    public void PlaySFX(string clipName, float volume = -1f, float pitch = 1, bool fadeVol = false)
    {
        Play(clipName, SoundType.SFX, false, volume, pitch, fadeVol);
    }

    public void PlayMusic(string clipName, bool isLoop, float volume = -1f, float pitch = 1, bool fadeVol = false)
    {
        Play(clipName, SoundType.Music, isLoop, volume, pitch, fadeVol);
    }

    public void PlayMusic(string clipName, bool isLoop, bool fadeVol)
    {
        Play(clipName, SoundType.Music, isLoop, -1f, 1, fadeVol);
    }

    private void Play(string name, SoundType soundType, bool isLoop, float volume = -1f, float pitch = 1, bool fadeVol = false)
    {
        AudioResources audioRes = audioResDic[soundType];
        // The manager's speed field mirrors the speed of the channel that played last.
        volumeCgangeSpeed = audioRes.volumeCgangeSpeed;
        audioRes.PlayAudio(name, isLoop, volume, pitch, fadeVol);
    }

    public void StopAll()
    {
        foreach (AudioResources audioRes in audioResDic.Values)
        {
            audioRes.StopAll();
        }
    }
    #endregion
}
