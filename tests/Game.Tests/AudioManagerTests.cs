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
        // The switch is put back on because its state is saved to PlayerPrefs. Otherwise it could
        // carry into later tests that share the persistent folder.
        audio.SetSwitchSound(SoundType.Music, true);
    }

    [Fact]
    public void FadedMusicPlaysTheLastRequestAndKeepsTheChannelVolume()
    {
        AudioManager audio = AudioManager.Instance;
        audio.PlayMusic("mainMusic", true);
        EngineHost.Run(0.1f);
        audio.PlayMusic("mainMenu2", true, true);
        EngineHost.Run(1.5f);
        audio.PlayMusic("madRun1", true, true);
        EngineHost.Run(4f);
        Assert.Equal("madRun1", Channel("Music").clip.name);
        audio.SetSwitchSound(SoundType.Music, false);
        // The music switch is off here, so this fading request must leave the channel volume at 0.
        audio.PlayMusic("mainMenu1", true, 0.5f, 1, true);
        EngineHost.Run(0.1f);
        Assert.Equal(0f, Channel("Music").volume);
        audio.SetSwitchSound(SoundType.Music, true);
    }
}
