/*
 * Checks the sound layer: SoundBank's layered round music and combo swaps, SoundManager's volume
 * ceiling and pause drop, music fades, and PluginUtils' click lock. Fresh here builds only one
 * object with SoundEventManager and SoundManager over a new data directory. Two tests use
 * TestScene.Fresh for a full scene instead. Vol and On read a clip's source volume and playing
 * flag through SoundEventManager.findcfg.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
	static GameObject Fresh()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory().FullName);
		Host.Reset();
		var go = new GameObject("sound");
		go.AddComponent<SoundEventManager>();
		go.AddComponent<SoundManager>();
		return go;
	}

	static SoundBank Bank()
	{
		var bank = Fresh().AddComponent<SoundBank>();
		// Fills every public RefAudioClip field by reflection with a one-second mono clip (44100
		// samples at 44100 Hz), so any layer can play without assets.
		foreach (var f in typeof(SoundBank).GetFields().Where(f => f.FieldType == typeof(RefAudioClip)))
			f.SetValue(bank, new RefAudioClip { clip = AudioClip.Create(f.Name, 44100, 1, 44100, false) });
		return bank;
	}

	static float Vol(RefAudioClip c) { return SoundEventManager.I.findcfg(c).source.volume; }
	static bool On(RefAudioClip c) { return SoundEventManager.I.findcfg(c).isPlaying; }

	[Fact]
	public void RoundLayersStartTogetherAndComeInAt8And16Seconds()
	{
		var b = Bank();
		var layers = new[] { b.music_slowDrum1, b.music_slowBass1, b.music_Highdrum1, b.music_slowDrum2, b.music_highbass1 };
		// All five layers start together with only the first two audible. The third comes up after
		// 8 s and the last two after 16 s, so the 8.1 s run catches the first step and the
		// following 8 s catches the second.
		b.StartAllWhenEnterGame();
		Assert.All(layers, l => Assert.True(On(l)));
		Assert.Equal(new[] { 1f, 1f, 0f, 0f, 0f }, layers.Select(Vol));
		Host.Run(8.1f);
		Assert.Equal(new[] { 1f, 1f, 1f, 0f, 0f }, layers.Select(Vol));
		Host.Run(8f);
		Assert.Equal(new[] { 1f, 1f, 1f, 1f, 1f }, layers.Select(Vol));
		Assert.All(layers, l => Assert.True(On(l)));
	}

	[Fact]
	public void CombosSwapLayersAndRestoreOnlyThoseThatPlayed()
	{
		var b = Bank();
		b.PlaySlowDrum1();
		b.PlayHighBass1();
		// Entering the combos stops the layers that were playing and starts combo1 and Combo2.
		// Leaving restarts slowDrum1 and highbass1, starts slowDrum2 too, keeps slowBass1 and
		// percus off and stops both combos.
		b.EnterCombo();
		b.EnterCombo2();
		Assert.False(On(b.music_slowDrum1));
		Assert.False(On(b.music_highbass1));
		Assert.True(On(b.combo1));
		Assert.True(On(b.Combo2));
		b.LeaveCombo();
		Assert.True(On(b.music_slowDrum1));
		Assert.True(On(b.music_highbass1));
		Assert.True(On(b.music_slowDrum2));
		Assert.False(On(b.music_percus));
		Assert.False(On(b.music_slowBass1));
		Assert.False(On(b.combo1));
		Assert.False(On(b.Combo2));
	}

	[Fact]
	public void RoundEndStopsTheRoundLoopsAndMenuMusicReturns()
	{
		TestScene.Fresh();
		var b = SoundBank.Instance;
		Assert.True(On(b.menu_music));
		Player.Instance.tutoDone.val = true;
		ValuesManager.Instance.GameDuration = 5f;
		MenuBarHud.Instance.PlayClicked();
		Host.Run(1f);
		Assert.False(On(b.menu_music));
		Assert.True(On(b.music_slowBass1));
		Host.Run(5f);
		Assert.Equal(AllScreens.GoodJob, HudManager.Instance.current);
		Assert.False(On(b.music_slowDrum1) || On(b.music_slowBass1));
		Assert.True(On(b.menu_music));
	}

	[Fact]
	public void PluginButtonStaysLockedUntilTheClickSoundEnds()
	{
		TestScene.Fresh();
		var pu = PluginUtils.shared;
		// 22050 samples at 44100 Hz last 0.5 s, so the lock still holds at 0.4 s and is gone by
		// 0.6 s.
		pu.sfx_menu_click = new RefAudioClip { clip = AudioClip.Create("click", 22050, 1, 44100, false) };
		pu.OnPrivacy();
		Assert.True(pu.locked);
		Host.Run(0.4f);
		Assert.True(pu.locked);
		Host.Run(0.2f);
		Assert.False(pu.locked);
	}

	[Fact]
	public void CeilingClampsAllAndRaisesOnlyAudibleMusic()
	{
		var go = Fresh();
		var sm = SoundManager.ins;
		var music = new Music("ceiling_music");
		music.Play(1);
		AudioPlayerEx.playSound(new Music("ceiling_fx"));
		var fx = go.GetComponents<AudioSource>().Single(s => s.isPlaying && s != music.ac);
		var loop = new RefAudioClip { clip = AudioClip.Create("loop", 44100, 1, 44100, false) };
		// The 0.5 ceiling is also applied to a loop started after it is set. Raising the ceiling
		// to 0.8 lifts the music and the loop but leaves the effect at 0.5, and 0.8 is saved under
		// MaxSoundLevel.
		sm.UpdateVolumeMax(0.5f);
		SoundEventManager.I.PlayLoop(loop);
		Assert.Equal(0.5f, music.ac.volume);
		Assert.Equal(0.5f, fx.volume);
		Assert.Equal(0.5f, Vol(loop));
		sm.UpdateVolumeMax(0.8f);
		Assert.Equal(0.8f, music.ac.volume);
		Assert.Equal(0.5f, fx.volume);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("MaxSoundLevel"));
		// The pause drop scales music, loops and a one-shot started during the pause to 0.8 ×
		// pauseDrop, and undoing it brings them back to 0.8.
		sm.DropVolumeForPause();
		Assert.Equal(0.8f * sm.pauseDrop, music.ac.volume, 3);
		Assert.Equal(0.8f * sm.pauseDrop, Vol(loop), 3);
		SoundEventManager.I.Play(new RefAudioClip { clip = loop.clip });
		var shot = go.GetComponents<AudioSource>().Last();
		Assert.Equal(0.8f * sm.pauseDrop, shot.volume, 3);
		sm.UnDropVolumeAfterPause();
		Assert.Equal(0.8f, music.ac.volume, 3);
		Assert.Equal(0.8f, shot.volume, 3);
	}

	[Fact]
	public void MusicStateFadesLayersInAndSilencesAtOnce()
	{
		Fresh();
		var sm = SoundManager.ins;
		sm.SetGameMusicState(1, false);
		// Halfway through musicFade, slowdrum1 is near 0.5 while slowbass1 stays silent in state
		// 1. After another full fade, highdrum1 and slowdrum1 are at 1. State -1 with true
		// silences highdrum1 at once but keeps it playing.
		Host.Run(sm.musicFade / 2);
		Assert.InRange(Musics.music_slowdrum1.ac.volume, 0.4f, 0.6f);
		Assert.Equal(0f, Musics.music_slowbass1.ac.volume);
		Host.Run(sm.musicFade);
		Assert.Equal(1f, Musics.music_highdrum1.ac.volume);
		Assert.Equal(1f, Musics.music_slowdrum1.ac.volume);
		sm.SetGameMusicState(-1, true);
		Host.Run(0.1f);
		Assert.Equal(0f, Musics.music_highdrum1.ac.volume);
		Assert.True(Musics.music_highdrum1.ac.isPlaying);

		// With music off no source comes back, and a fade leaves the layer alone.
		AudioPlayerEx.MusicEnabled = false;
		Music off = new Music("off_music");
		off.Play(1);
		off.StartMute(1);
		off.FixedUpdate();
		Assert.Null(off.ac);
	}
}
