/*
 * Plays music and effects through the sound manager from Lua and checks the AudioSource on
 * GameMain for music and the one on _SoundObject for effects. Played lists every clip name played,
 * in order, so a refused Play call leaves no trace there. StartWithClips registers four clips
 * before any test plays one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    AudioSource Music => GameObject.Find("GameMain").GetComponent<AudioSource>();
    AudioSource Effects => GameObject.Find("_SoundObject").GetComponent<AudioSource>();
    static string Played => string.Join(",", AudioSource.Played.Select(c => c.name));

    void StartWithClips()
    {
        StartGame();
        // Each clip goes into its own bundle, e.g. Bgm into bgm.ass as Bgm.wav.
        foreach (var n in new[] { "Bgm", "Win", "Click", "Coin" }) ResourceTests.Put(n.ToLower() + ".ass", n + ".wav", "");
    }

    [Fact]
    public void MusicAndEffectsPlayFromLuaAndTheSwitchesLastAcrossARestart()
    {
        StartWithClips();
        Lua("local s = Extension.ExtensionUtil.GetSoundManager() assert(s.musicEnable and s.effectEnable) s:PlayMusic('Bgm') s:PlayEffect('Click') s:PlayOneShot('Coin')");
        Assert.True(Music.isPlaying && Music.loop && Music.clip.name == "Bgm" && Effects.isPlaying);
        Assert.Equal("Bgm,Click,Coin", Played);
        // With both switches off, the same three calls add nothing to Played.
        Lua("local s = Extension.ExtensionUtil.GetSoundManager() s:StopEffect('Click') s:StopMusic() s.musicEnable = false s.effectEnable = false s:PlayMusic('Win') s:PlayEffect('Click') s:PlayOneShot('Coin')");
        Assert.False(Music.isPlaying || Effects.isPlaying);
        Assert.Equal("Bgm,Click,Coin", Played);

        // Both switches are still off after Restart, so they outlast the running game; turning
        // music back on lets PlayMusic work while PlayEffect stays silent.
        Restart();
        StartGame();
        Lua("local s = Extension.ExtensionUtil.GetSoundManager() assert(not s.musicEnable and not s.effectEnable) s:PlayMusic('Bgm') s:PlayEffect('Click') s.musicEnable = true s:PlayMusic('Bgm')");
        Assert.Equal("Bgm", Played);
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void MusicKeepsItsClipForTheSameNameAndUnloadsItForAnotherAndStopEffectNeedsAKnownName()
    {
        StartWithClips();
        Lua("local s = Extension.ExtensionUtil.GetSoundManager() s:PlayMusic('Bgm')");
        var bgm = Music.clip;
        Lua("local s = Extension.ExtensionUtil.GetSoundManager() s:PlayMusic('Bgm')");
        Assert.Same(bgm, Music.clip);
        // Coin was never started as an effect, so StopEffect('Coin') leaves Click playing.
        Lua("local s = Extension.ExtensionUtil.GetSoundManager() s:PlayMusic('Win') s:PlayEffect('Click') s:StopEffect('Coin')");
        Assert.Equal(AudioDataLoadState.Unloaded, bgm.loadState);
        Assert.Equal("Win", Music.clip.name);
        Assert.True(Effects.isPlaying);
        // With no name StopEffect stops every effect but leaves the music.
        Lua("Extension.ExtensionUtil.GetSoundManager():StopEffect()");
        Assert.False(Effects.isPlaying);
        Assert.True(Music.isPlaying);
        Assert.Equal("Bgm,Bgm,Win,Click", Played);
    }
}
