using UnityEngine;
using Xunit;

public class AudioManagerTests : EngineTest
{
    static AudioSource Channel(string name)
    {
        return GameObject.Find("[AudioManager]").transform.Find(name).GetComponent<AudioSource>();
    }

    [Fact]
    public void MusicAndSfxSwitchesSetTheChannelVolumeAndAreSaved()
    {
        AudioManager audio = AudioManager.Instance;
        audio.SetSwitchSound(SoundType.SFX, false);
        audio.PlayMusic("mainMusic", true);
        audio.PlaySFX("button");
        EngineHost.Run(0.1f);
        Assert.True(Channel("Music").isPlaying);
        Assert.Equal(1f, Channel("Music").volume);
        Assert.Equal(0f, Channel("SFX").volume);
        Assert.False(audio.GetSwitchSound(SoundType.SFX));
        Assert.Equal(0, PlayerPrefs.GetInt("SFXisOn"));
        audio.SetSwitchSound(SoundType.SFX, true);
        audio.SetSwitchSound(SoundType.Music, false);
        Assert.Equal(1f, Channel("SFX").volume);
        Assert.Equal(0f, Channel("Music").volume);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicisOn"));
        audio.SetSwitchSound(SoundType.Music, true);
    }
}
