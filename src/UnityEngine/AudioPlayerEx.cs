/*
 * Plays effects and music through ten AudioSource components that Initialize adds to one
 * GameObject, and Initialize must run before any method that touches those sources. Slot 0 holds
 * the current music track and slot 1 the incoming track of a cross-fade, while slots 2 to 9 are a
 * pool for one-shot effects. Fading calls arm a flag and a duration. FixedUpdate, which must be
 * called every fixed step, advances timeCur and applies the volumes. The on/off settings persist
 * in PlayerPrefs under "sound" and "music".
 */
using System;
using UnityEngine;

namespace UnityEngine
{
	public class AudioPlayerEx
	{
		private static bool soundEnabled;
		private static bool musicEnabled;
		private static GameObject  gameObject;
		private static AudioSource[] listAudio;
		private static bool fade2Music;	// index 0 => index 1
		private static bool fadeStop;
		private static bool fadePlay;
		private static bool fadePause;
		/// <summary>
		/// Elapsed seconds and total length of the running fade, shared by all four fade flags;
		/// every call that starts a fade resets timeCur to 0.
		/// </summary>
		private static float timeCur;
		private static float timeFade;
		
		
		
		private AudioPlayerEx(  )
		{
		}
		
		
		/**
		 *		General methods
		 */
		public static bool SoundEnabled {
			get { return soundEnabled; }
			set {
				soundEnabled = value;
				PlayerPrefs.SetInt("sound", soundEnabled?1:0);
				PlayerPrefs.Save();
			}
		}

		public static bool MusicEnabled {
			get { return musicEnabled; }
			set {
				musicEnabled = value;
				PlayerPrefs.SetInt("music", musicEnabled?1:0);
				PlayerPrefs.Save();
			}
		}
		
		public static void Initialize( GameObject pGameObject )
		{
			gameObject = pGameObject;
			// A missing preference defaults to 1, so sound and music start enabled on first run.
			soundEnabled = PlayerPrefs.GetInt("sound", 1)==1;
			musicEnabled = PlayerPrefs.GetInt("music", 1)==1;
			listAudio = new AudioSource[10];
			for( int i=0; i<listAudio.Length; i++ )
			{
				AudioSource audio = gameObject.AddComponent<AudioSource>();
				audio.mute = false;
				audio.bypassEffects = false;
				audio.bypassListenerEffects = false;
				audio.bypassReverbZones = false;
				audio.loop = false;
				audio.playOnAwake = true;
				audio.priority = 128;
				audio.volume = 1.0f;
				audio.pitch = 1.0f;
				listAudio[i] = audio;
			}
		}
		
		public static bool isThisSoundPlaying( AudioClipEx clip )
		{
			// When sound is off this returns false without scanning. Otherwise it checks all ten
			// sources, music slots included, and matches by clip name, not by reference.
			if( !soundEnabled )
				return false;
			
			foreach( AudioSource audio in listAudio )
				if( audio!=null && audio.isPlaying && audio.clip.name.Equals(clip.name) )
					return true;
				
			return false;
		}
		
		public static void playSound( AudioClipEx clip )
		{
			if( !soundEnabled )
				return;
			
			// Starting at 2 leaves both music slots alone. The first idle source takes the clip,
			// and if all eight are busy the sound is not played.
			for( int i=2; i<listAudio.Length; i++ )
			{
				AudioSource audio = listAudio[i];
				if( audio!=null && !audio.isPlaying )
				{
					// Reading clip.clip loads the asset on first use.
					audio.clip = clip.clip;
					audio.loop = false;
					audio.volume = 1.0f;
					audio.Play();
					break;
				}
			}
		}

		public static void stopSound( AudioClipEx clip )
		{
			// Runs regardless of soundEnabled and also stops a music slot whose clip has the same
			// name.
			foreach( AudioSource audio in listAudio )
				if( audio!=null && audio.isPlaying && audio.clip.name.Equals(clip.name) )
					audio.Stop();
		}
		
		/**
		 *		Music methods
		 */
		public static void playMusic( AudioClipEx clip, float fade=0 )
		{
			if( !musicEnabled )
				return;
			
			// Ends a pending fading stop or pause and a cross-fade, so FixedUpdate neither stops,
			// pauses nor swaps out the track started here.
			listAudio[1].Stop();
			fade2Music = false;
			fadeStop = false;
			fadePause = false;
			if( fade==0 )
			{
				listAudio[0].volume = 1.0f;
				listAudio[0].clip = clip.clip;
				listAudio[0].Play();
				// Clears a pending fade-in so FixedUpdate does not overwrite the full volume set here.
				fadePlay = false;
			}
			else
			{
				// Slot 0 restarts silent and FixedUpdate raises it; with fade 2, full volume is
				// reached about two seconds later.
				timeCur = 0;
				timeFade = fade;
				fadePlay = true;
				listAudio[0].volume = 0.0f;
				listAudio[0].clip = clip.clip;
				listAudio[0].Play();
			}
		}
		
		public static void playFade2Music( AudioClipEx clip, float fade=0 )
		{
			if( !musicEnabled )
				return;
			
			timeCur = 0;
			timeFade = fade;
			fade2Music = true;
			// The cross-fade replaces any pending fade, which would otherwise stop or pause the
			// new track once it is in slot 0.
			fadeStop = false;
			fadePause = false;
			fadePlay = false;
			// The new track starts silent and looping in slot 1. With the default fade of 0, the
			// first FixedUpdate completes the swap, since timeCur then exceeds timeFade.
			listAudio[1].volume = 0f;
			listAudio[1].clip = clip.clip;
			listAudio[1].loop = true;
			listAudio[1].Play();
		}
		
		public static void stopMusic( AudioClipEx clip )
		{
			// Stops every playing source with this clip name, including effect slots, and does not
			// check musicEnabled.
			foreach( AudioSource audio in listAudio )
				if( audio!=null && audio.isPlaying && audio.clip.name.Equals(clip.name) )
					audio.Stop();
		}

		public static void stopMusic( float fade )
		{
			// A positive fade only arms fadeStop; slot 0 keeps playing until FixedUpdate brings
			// its volume to 0.
			if( fade>0 )
			{
				timeCur = 0;
				fadeStop = true;
				fadePlay = false;
				timeFade = fade;
			}
			else if( listAudio[0].clip!=null || fade2Music )
			{
				// An immediate stop also ends a running cross-fade by stopping slot 1.
				listAudio[0].Stop();
				listAudio[1].Stop();
				fade2Music = false;
			}
		}
		
		public static void pauseMusic( float fade=0 )
		{
			if( !musicEnabled )
				return;
			
			// Does nothing until a track has been assigned to slot 0.
			if( listAudio[0].clip!=null )
			{
				if( fade==0 )
				{
					listAudio[0].Pause();
					fadePause = false;
				}
				else
				{
					timeCur = 0;
					timeFade = fade;
					// Volume falls from 1 to 0 over fade seconds, and only then does FixedUpdate
					// pause slot 0.
					fadePause = true;
				}
			}
		}
		
		public static void resumeMusic( float fade=0 )
		{
			if( !musicEnabled )
				return;
			
			if( listAudio[0].clip!=null )
			{
				// Ends a pending fading pause so FixedUpdate does not pause the resumed track.
				fadePause = false;
				if( fade==0 )
				{
					listAudio[0].volume = 1.0f;
					listAudio[0].Play();
				}
				else
				{
					timeCur = 0;
					timeFade = fade;
					// Play on a paused source continues from the paused position, here while
					// fading in from silence.
					fadePlay = true;
					listAudio[0].volume = 0.0f;
					listAudio[0].Play();
				}
			}
		}
		
		
		
		
		public static void FixedUpdate(  )
		{
			float volume;
			
			if( fade2Music )
			{
				timeCur += Time.fixedDeltaTime;
				
				// Example: with timeFade 2 and fixedDeltaTime 0.02, after about 50 steps timeCur
				// is near 1.0, so slot 0 and slot 1 both sit near 0.5. Once timeCur passes 2 the
				// clamp sets volume to exactly 1, which the test below relies on.
				if( timeCur>timeFade )
					volume = 1;
				else
					volume = timeCur/timeFade;
				
				listAudio[0].volume = 1-volume;
				listAudio[1].volume = volume;
				if( volume == 1 )
				{
					listAudio[0].Stop();
					// Swapping the references makes the new track slot 0, so later pause, stop and
					// fade calls act on it. The stopped old source becomes the next cross-fade
					// target.
					AudioSource tempAudio = listAudio[0];
					listAudio[0] = listAudio[1];
					listAudio[1] = tempAudio;
					fade2Music = false;
				}
			}
			
			if( fadeStop )
			{
				timeCur += Time.fixedDeltaTime;
				
				if( timeCur>timeFade )
					volume = 0;
				else
					volume = 1-timeCur/timeFade;
				
				listAudio[0].volume = volume;
				if( volume == 0 )
				{
					listAudio[0].Stop();
					fadeStop = false;
				}
			}
			
			if( fadePause )
			{
				timeCur += Time.fixedDeltaTime;
				
				if( timeCur>timeFade )
					volume = 0;
				else
					volume = 1-timeCur/timeFade;
				
				listAudio[0].volume = volume;
				if( volume == 0 )
				{
					listAudio[0].Pause();
					fadePause = false;
				}
			}
			
			if( fadePlay )
			{
				timeCur += Time.fixedDeltaTime;
				
				if( timeCur>timeFade )
					volume = 1;
				else
					volume = timeCur/timeFade;
				
				listAudio[0].volume = volume;
				if( volume == 1 )
				{
					// Fade-in ends at full volume; slot 0 keeps playing.
					fadePlay = false;
				}
			}
		}
		
		public static void toggleSound(  )
		{
			// Goes through the SoundEnabled property so the new value is saved to PlayerPrefs.
			if( soundEnabled )
				SoundEnabled = false;
			else
				SoundEnabled = true;
		}
		
		public static void toggleMusic(  )
		{
			// Disabling saves the setting and stops music at once. Enabling checks
			// MenusManager.Instance first, then GameManager.Instance, and cross-fades over one
			// second to the matching track, where worldToLoad 3 selects music_ingame2.
			if( musicEnabled )
			{
				MusicEnabled = false;
				stopMusic(0);
			}
			else
			{
				MusicEnabled = true;
				if( MenusManager.Instance!= null )
				{
					Musics.music_menu.PlayFade(1);
				}
				else if( GameManager.Instance!=null )
				{
					if( VarsManager.Instance.worldToLoad==3 )
						Musics.music_ingame2.PlayFade(1);
					else
						Musics.music_ingame1.PlayFade(1);
				}
			}
		}
	}
}
