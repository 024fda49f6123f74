/*
 * Checks the game's audio pool and music fades, the key navigation of UIButtonKeysExt buttons, and
 * the remote input classes, all driven through the host's frame loop. The constructor writes
 * four-byte placeholder .wav files into a res folder under the persistent data path, points
 * Host.ResourcesPath at that folder and releases every Sounds and Musics clip. Dispose releases
 * the clips again, so each test starts from unloaded clips. Audio tests read AudioPlayerEx's
 * private listAudio array by reflection and check each slot's clip, volume and playing state after
 * stepped time. Key tests deliver OnKey through UICamera.Notify to the current selection. Input
 * tests attach a Probe to a new GameObject, step four frames, and compare the D/K/U string it
 * recorded.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The sound pool and its fades; TV key navigation and the remotes' input.
public class AudioInputTests : SceneTest, IDisposable
{
	/// <summary>
	/// One frame at 30 frames per second: the step that Frames takes per frame and that the key
	/// test takes to end a button's first frame.
	/// </summary>
	const float FRAME = 1f / 30;

	public AudioInputTests()
	{
		// Placeholder clips; the catalogues load them afresh.
		string res = Path.Combine(Host.PersistentDataPath, "res");
		Directory.CreateDirectory(Path.Combine(res, "Sfx"));
		foreach (string n in new[] { "snd_ui_select", "snd_ig_coin", "music_menu", "music_game", "music_shop" })
			File.WriteAllBytes(Path.Combine(res, "Sfx", n + ".wav"), new byte[4]);
		Host.ResourcesPath = res;
		// Selection and the held-button flag are static, so they are cleared here; otherwise one
		// test's selection or press would carry into the next.
		ReleaseClips();
		UICamera.selectedObject = null;
		UIButtonKeysExt.isPressed = false;
	}

	public void Dispose() { ReleaseClips(); }

	static void ReleaseClips()
	{
		// Every public field of Sounds and Musics is read with a null target and cast, so each
		// must be a static AudioClipEx. Any other public field would throw here and break
		// construction for every test.
		foreach (FieldInfo f in typeof(Sounds).GetFields().Concat(typeof(Musics).GetFields()))
			((UnityEngine.AudioClipEx)f.GetValue(null)).Release();
	}

	[Fact]
	public void MenuMusicFadesIntoSlotZeroAndAButtonSoundTakesAFreeSlot()
	{
		Load("SceneMenus", 0.5f);
		// With precision 1 both values are rounded to one decimal place, so a volume from about
		// 0.45 to 0.55 passes.
		Assert.Equal(0.5f, Pool()[1].volume, 1);   // fading in beside slot 0
		Run(1f);
		AudioSource[] pool = Pool();
		Assert.True(pool[0].isPlaying);
		Assert.Equal("music_menu", pool[0].clip.name);
		Assert.Equal(1f, pool[0].volume);
		Assert.False(pool[1].isPlaying);
		Click("SmallButtonSettings");
		// Slots 0 and 1 belong to music, so the first free effect slot is 2. pool was read before
		// the click, so this relies on listAudio still being the same array.
		Assert.Equal("snd_ui_select", pool[2].clip.name);
		Assert.True(pool[2].isPlaying && Sounds.snd_ui_select.isPlaying);
		NoErrors();
	}

	[Fact]
	public void SoundsFillTheEightEffectSlotsThenAreDroppedAndNonePlayWhileSwitchedOff()
	{
		Vars();
		// Nine plays against eight effect slots (2 to 9). The expected pattern keeps music slots 0
		// and 1 idle and every effect slot busy, so the ninth play gets no slot of its own.
		for (int i = 0; i < 9; i++) Sounds.snd_ig_coin.Play();
		AudioSource[] pool = Pool();
		Assert.Equal(new[] { false, false, true, true, true, true, true, true, true, true }, pool.Select(a => a.isPlaying));
		// One Stop on the clip is expected to silence all eight copies, wherever they sit.
		Sounds.snd_ig_coin.Stop();
		Assert.DoesNotContain(pool, a => a.isPlaying);
		AudioPlayerEx.toggleSound();
		Sounds.snd_ig_coin.Play();
		Assert.DoesNotContain(pool, a => a.isPlaying);
	}

	[Fact]
	public void MusicFadesAdvanceByFixedStepsAndEndPlayingStoppedOrPaused()
	{
		Vars();
		AudioSource music = Pool()[0];
		AudioPlayerEx.playMusic(Musics.music_shop, 1f);
		Host.Step(0.2f);   // ten fixed steps of 0.02
		// Linear fade: ten steps at 0.02 / 1 s each give 0.2. Precision 3 absorbs float rounding.
		Assert.Equal(0.2f, music.volume, 3);
		Host.Step(1f);
		Assert.Equal(1f, music.volume);
		AudioPlayerEx.stopMusic(0.5f);
		Host.Step(0.2f);
		// A 0.5 s stop from full volume drops 0.02 / 0.5 = 0.04 per step, so ten steps give 1 -
		// 0.4 = 0.6, and the track still plays.
		Assert.Equal(0.6f, music.volume, 3);
		Assert.True(music.isPlaying);
		Host.Step(0.4f);
		// Twenty more steps would remove 0.8, more than the 0.6 left, so the fade has ended and
		// the track has been stopped.
		Assert.False(music.isPlaying);
		AudioPlayerEx.playMusic(Musics.music_shop, 1f);
		Musics.music_shop.Play();   // at once: the fade-in is dropped
		Host.Step(0.2f);
		Assert.Equal(1f, music.volume);
		AudioPlayerEx.pauseMusic(0.1f);
		// A 0.1 s pause drops 0.2 per step and is over within five of the ten steps.
		Host.Step(0.2f);
		Assert.False(music.isPlaying);
		AudioPlayerEx.resumeMusic();
		// resumeMusic with no fade time gives the paused clip back at once, at full volume.
		Assert.True(music.isPlaying && music.clip.name == "music_shop" && music.volume == 1f);
	}

	[Fact]
	public void MusicSwitchOffStopsAndBlocksMusicOnReplaysTheMenuMusic()
	{
		// After 2 s the menu music's cross-fade is over and it sits in slot 0.
		Load("SceneMenus", 2f);
		AudioSource[] pool = Pool();
		AudioPlayerEx.toggleMusic();
		Assert.False(pool[0].isPlaying);
		Musics.music_shop.Play();
		Musics.music_shop.PlayFade(1f);
		// Neither an immediate Play nor a PlayFade starts anything while music is off. The check
		// covers the whole pool, effect slots included.
		Assert.DoesNotContain(pool, a => a.isPlaying);
		AudioPlayerEx.toggleMusic();
		Run(1.5f);
		// Switching back on brings the menu music, not the shop track that was asked for while
		// music was off.
		Assert.True(Pool()[0].isPlaying);
		Assert.Equal("music_menu", Pool()[0].clip.name);
		NoErrors();
	}

	[Fact]
	public void MusicOffOnOffWithinTheCrossFadeLeavesNoMusicPlaying()
	{
		Load("SceneMenus", 2f);
		Click("SmallButtonSettings");
		// Three toggles 0.1 s apart (off, on, off). The restart from the second click is still
		// fading in when the third arrives, and 1.5 s later neither music slot may play.
		Click("ButtonMusic", 0.1f);
		Click("ButtonMusic", 0.1f);
		Click("ButtonMusic", 0.1f);
		Run(1.5f);
		Assert.False(Pool()[0].isPlaying || Pool()[1].isPlaying);
		NoErrors();
	}

	[Fact]
	public void MusicOffWithinTheFirstCrossFadeStopsTheIncomingMenuMusic()
	{
		Load("SceneMenus", 0.1f);
		Click("SmallButtonSettings");   // slot 0 still empty, the menu music fading in in slot 1
		// Switching off mid cross-fade must stop the track fading into slot 1 too, not only slot
		// 0.
		Click("ButtonMusic", 1.5f);
		Assert.False(AudioPlayerEx.MusicEnabled);
		Assert.False(Pool()[0].isPlaying || Pool()[1].isPlaying);
		NoErrors();
	}

	// A track started at once or with a fade ends a fading pause or stop and a cross-fade still running.
	[Fact]
	public void AStartedTrackIsNeitherPausedStoppedNorSwappedByAnEarlierFade()
	{
		Vars();
		Musics.music_shop.Play();
		AudioPlayerEx.pauseMusic(0.5f);
		Host.Step(0.2f);
		// 0.2 s into a 0.5 s fading pause. The remaining 0.3 s of that fade must not pause or
		// lower the new track, which is checked 0.6 s later.
		Musics.music_menu.Play();
		Host.Step(0.6f);
		Assert.True(Pool()[0].isPlaying && Pool()[0].volume == 1f);
		// PlayFade begins a cross-fade; the immediate Play 0.2 s in must win, leaving slot 1 idle
		// and no later swap.
		Musics.music_shop.PlayFade(0.5f);
		Host.Step(0.2f);
		Musics.music_menu.Play();
		Host.Step(0.6f);
		Assert.True(Pool()[0].isPlaying && Pool()[0].clip.name == "music_menu" && Pool()[0].volume == 1f);
		Assert.False(Pool()[1].isPlaying);
		AudioPlayerEx.stopMusic(0.5f);
		Host.Step(0.2f);
		// A faded start 0.2 s into a 0.5 s stop must outlast the stop's remaining 0.3 s and reach
		// full volume.
		AudioPlayerEx.playMusic(Musics.music_shop, 0.5f);
		Host.Step(0.6f);
		Assert.True(Pool()[0].isPlaying && Pool()[0].volume == 1f);
		AudioPlayerEx.pauseMusic(0.5f);
		Host.Step(0.2f);
		// The same with a fading pause, overtaken by a faded start of another track.
		Musics.music_menu.PlayFade(0.5f);
		Host.Step(0.6f);
		Assert.True(Pool()[0].isPlaying && Pool()[0].clip.name == "music_menu" && Pool()[0].volume == 1f);
	}

	[Fact]
	public void MusicResumedDuringAFadingPauseKeepsPlayingAndFadesInAtItsPace()
	{
		Vars();
		Musics.music_shop.Play();
		AudioSource music = Pool()[0];
		AudioPlayerEx.pauseMusic(0.5f);
		Host.Step(0.2f);
		// 0.2 s into a 0.5 s pause the volume has dropped to 0.6. The expected 0.4 after ten more
		// steps matches ten steps of 0.04 counted up from silence, not from 0.6.
		AudioPlayerEx.resumeMusic(0.5f);
		Host.Step(0.2f);
		Assert.Equal(0.4f, music.volume, 3);
		Host.Step(0.6f);
		Assert.True(music.isPlaying && music.volume == 1f);
	}

	// On a TV, NGUI's UICamera sends OnKey to the selected button; on this phone each button removes its key
	// navigation at the end of its first frame, so the keys go in before a frame is stepped.
	[Fact]
	public void ArrowsMoveTheSelectionToTheNeighbourAndBackAndAPhoneDropsKeyNavigation()
	{
		UIButtonKeysExt a = Button("a"), b = Button("b");
		a.selectOnRight = b;
		// With backToLast set, b is expected to point its left link back at the button the
		// selection came from.
		b.backToLast = true;
		UICamera.selectedObject = a.gameObject;
		Key(KeyCode.RightArrow);
		Assert.Same(b.gameObject, UICamera.selectedObject);
		Assert.Same(a, b.selectOnLeft);   // rewired: back leads here
		Key(KeyCode.LeftArrow);
		Assert.Same(a.gameObject, UICamera.selectedObject);
		Host.Step(FRAME);
		Assert.Null(a.GetComponent<UIButtonKeysExt>());
		NoErrors();
	}

	[Fact]
	public void AnInactiveNeighbourGivesWayToItsBackupOrTheSelectionStays()
	{
		UIButtonKeysExt a = Button("a"), gone = Button("gone"), backup = Button("backup");
		// gone is both the left and the down neighbour, but only left has a backup, so the two
		// arrows end differently.
		a.selectOnLeft = a.selectOnDown = gone;
		a.selectOnLeftBackup = backup;
		gone.gameObject.SetActive(false);
		Select(a, KeyCode.LeftArrow);
		Assert.Same(backup.gameObject, UICamera.selectedObject);
		backup.gameObject.SetActive(false);
		// With the backup inactive as well, the left arrow has nowhere to go and the selection
		// stays on a.
		Select(a, KeyCode.LeftArrow);
		Assert.Same(a.gameObject, UICamera.selectedObject);
		Select(a, KeyCode.DownArrow);
		Assert.Same(a.gameObject, UICamera.selectedObject);
	}

	[Fact]
	public void AHeldButtonBlocksArrowsTabWalksTheLinksAndClicksOrDisablingHandTheSelectionOn()
	{
		UIButtonKeysExt a = Button("a"), left = Button("left"), down = Button("down"), other = Button("other");
		a.selectOnLeft = left;
		a.selectOnDown = down;
		// While a is held, arrows are expected to be ignored.
		a.gameObject.SendMessage("OnPress", true);
		Select(a, KeyCode.LeftArrow);
		Assert.Same(a.gameObject, UICamera.selectedObject);
		a.gameObject.SendMessage("OnPress", false);
		Select(a, KeyCode.Tab);   // right first, then down
		Assert.Same(down.gameObject, UICamera.selectedObject);
		// Shift is left held for the rest of this test; it reverses the order in which Tab tries
		// the links.
		Host.SetKey(KeyCode.LeftShift, true);
		Select(a, KeyCode.Tab);   // left first
		Assert.Same(left.gameObject, UICamera.selectedObject);
		a.isMenu = true;
		a.selectOnClick = other;
		// A menu button with selectOnClick hands the selection on when clicked.
		Host.Click(a.gameObject);
		Assert.Same(other.gameObject, UICamera.selectedObject);
		down.release = true;
		down.selectOnDisable = left;
		// With release set, clicking down is expected to hand the selection to down's
		// selectOnDisable.
		Host.Click(down.gameObject);
		Assert.Same(left.gameObject, UICamera.selectedObject);
		other.selectOnDisable = a;
		// Deactivating the selected button passes the selection to its selectOnDisable.
		other.gameObject.SetActive(false);
		Assert.Same(a.gameObject, UICamera.selectedObject);
	}

	[Fact]
	public void KeysAndRemotesReportPressHoldAndRelease()
	{
		// The first frame's reading is empty and each later frame is prefixed by '|': the frames
		// "", "DK", "K", "U" join to "|DK|K|U".
		Assert.Equal("|DK|K|U", Frames(new InputBase(), KeyCode.W, true, d => Host.SetKey(KeyCode.W, d)));
		Assert.Equal("|DK|K|U", Frames(new InputGoogleTV(), KeyCode.LeftArrow, true, d => Host.SetAxis("Horizontal", d ? -1f : 0f)));
		Assert.Equal("|DK|K|U", Frames(new InputLexibox(), KeyCode.DownArrow, true, d => Host.SetAxis("Vertical", d ? -1f : 0f)));
		// X and W sit on other joystick buttons on each TV.
		Assert.Equal("|DK|K|U", Frames(new InputGoogleTV(), KeyCode.X, true, d => Host.SetKey(KeyCode.JoystickButton2, d)));
		Assert.Equal("|DK|K|U", Frames(new InputLexibox(), KeyCode.X, true, d => Host.SetKey(KeyCode.JoystickButton0, d)));
		// Four empty readings: on this device the button that gives X does not give W.
		Assert.Equal("|||", Frames(new InputLexibox(), KeyCode.W, true, d => Host.SetKey(KeyCode.JoystickButton0, d)));
		// The nearby remote's keys come as events between frames; the frame's reading comes before Update.
		Assert.Equal("|DK|K|U", Frames(new InputNearby(), KeyCode.Escape, false, d => MyEventHandler.keyStates[6] = d));
		NoErrors();
	}

	/// <summary>AudioPlayerEx's slots: 0 music, 1 the incoming music, 2-9 effects.</summary>
	static AudioSource[] Pool() { return (AudioSource[])typeof(AudioPlayerEx).GetField("listAudio", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }

	static UIButtonKeysExt Button(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<UIButtonKeysExt>();
	}

	/// <summary>
	/// The key goes to whatever is selected at the moment of the call, so a second Key reaches the
	/// newly selected button. No frame is stepped.
	/// </summary>
	static void Key(KeyCode key) { UICamera.Notify(UICamera.selectedObject, "OnKey", key); }

	/// <summary>
	/// Resets the selection before each key, so every check starts from the same button wherever
	/// the last key moved it.
	/// </summary>
	static void Select(UIButtonKeysExt from, KeyCode key) { UICamera.selectedObject = from.gameObject; Key(key); }

	/// <summary>Reads input each frame as a script would: D (down), K (held), U (up), frames apart by '|'.</summary>
	class Probe : MonoBehaviour
	{
		public InputBase input;
		public KeyCode key;
		public bool updateFirst;
		public string seen;

		void Update()
		{
			// Decides whether the input's Update comes before this frame's reading or after it,
			// which changes the frame in which a press is first seen.
			if (updateFirst) input.Update();
			seen = (seen == null ? "" : seen + "|") + (input.GetKeyDown(key) ? "D" : "") + (input.GetKey(key) ? "K" : "") + (input.GetKeyUp(key) ? "U" : "");
			if (!updateFirst) input.Update();
		}
	}

	/// <summary>Four frames: released, pressed, held, released; what the input reported in each.</summary>
	static string Frames(InputBase input, KeyCode key, bool updateFirst, Action<bool> press)
	{
		Probe p = new GameObject("probe").AddComponent<Probe>();
		p.input = input;
		p.key = key;
		p.updateFirst = updateFirst;
		// press sets the device state before each frame is stepped, so that frame's Update reads
		// it.
		foreach (bool down in new[] { false, true, true, false }) {
			press(down);
			Host.Step(FRAME);
		}
		// Destroyed at once so it does not keep reading during a later call's frames. p.seen is
		// still read from the managed object afterwards.
		UnityEngine.Object.DestroyImmediate(p.gameObject);
		return p.seen;
	}
}
