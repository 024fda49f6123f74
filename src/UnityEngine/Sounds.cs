/*
 * Declares the game's sound effects as static Sound instances, each named after an asset under
 * Resources/Sfx. It also defines the Sound and Music wrappers that route Play and Stop to
 * AudioPlayerEx. Sound uses the one-shot pool in slots 2 to 9, while Music uses the music slots
 * and can cross-fade through PlayFade. The instances are created when Sounds is first used, but no
 * asset loads until its clip property is read.
 */
using UnityEngine;

namespace UnityEngine
{
	public class Sounds
	{
		//////////////////////////////
		// ambient
		//////////////////////////////
		public static readonly Sound snd_ambiant_jungle = new Sound("snd_ambiant_jungle");
		public static readonly Sound snd_ambiant_desert = new Sound("snd_ambiant_desert");
		public static readonly Sound snd_ambiant_mountain = new Sound("snd_ambiant_mountain");

		//////////////////////////////
		// hero
		//////////////////////////////
		public static readonly Sound snd_fireman_jump = new Sound("snd_fireman_jump");
		/// <summary>
		/// playSound sets loop to false, so this clip plays once per Play call like any other
		/// effect.
		/// </summary>
		public static readonly Sound snd_fireman_shoot_loop = new Sound("snd_fireman_shoot_loop");
		public static readonly Sound snd_fireman_jetpack_use = new Sound("snd_fireman_jetpack_use");
		public static readonly Sound snd_fireman_jetpack_end = new Sound("snd_fireman_jetpack_end");
		public static readonly Sound snd_fireman_loss_life = new Sound("snd_fireman_loss_life");
		public static readonly Sound snd_fireman_dead = new Sound("snd_fireman_dead");
		public static readonly Sound snd_fireman_shoot_end = new Sound("snd_fireman_shoot_end");

		//////////////////////////////
		// mobs
		//////////////////////////////
		public static readonly Sound snd_mob1_extinguish = new Sound("snd_mob1_extinguish");
		public static readonly Sound snd_mob1_kill = new Sound("snd_mob1_kill");

		public static readonly Sound snd_mob2_detect = new Sound("snd_mob2_detect");
		public static readonly Sound snd_mob2_kill = new Sound("snd_mob2_kill");

		public static readonly Sound snd_mob3_detect = new Sound("snd_mob3_detect");
		public static readonly Sound snd_mob3_kill = new Sound("snd_mob3_kill");

		public static readonly Sound snd_mob4_detect = new Sound("snd_mob4_detect");
		public static readonly Sound snd_mob4_kill = new Sound("snd_mob4_kill");

		public static readonly Sound snd_mob5_shoot = new Sound("snd_mob5_shoot");
		public static readonly Sound snd_mob5_kill = new Sound("snd_mob5_kill");

		public static readonly Sound snd_mob6_detect = new Sound("snd_mob6_detect");
		public static readonly Sound snd_mob6_kill = new Sound("snd_mob6_kill");

		//////////////////////////////
		// in game & UI
		//////////////////////////////
		public static readonly Sound snd_ig_survivor = new Sound("snd_ig_survivor");
		public static readonly Sound snd_ig_goodjob = new Sound("snd_ig_goodjob");
		public static readonly Sound snd_ig_checkpoint = new Sound("snd_ig_checkpoint");
		public static readonly Sound snd_ig_teleport = new Sound("snd_ig_teleport");
		public static readonly Sound snd_ig_coin = new Sound("snd_ig_coin");
		public static readonly Sound snd_ig_hidden = new Sound("snd_ig_hidden");
		public static readonly Sound snd_ig_talky = new Sound("snd_ig_talky");
		public static readonly Sound snd_ig_notif = new Sound("snd_ig_notif");
		public static readonly Sound snd_ig_switch = new Sound("snd_ig_switch");

		public static readonly Sound snd_ui_play = new Sound("snd_ui_play");
		public static readonly Sound snd_ui_select = new Sound("snd_ui_select");
		public static readonly Sound snd_ui_postit = new Sound("snd_ui_postit");

		//////////////////////////////
		// Shop
		//////////////////////////////
		public static readonly Sound snd_ui_shop_ok = new Sound("snd_ui_shop_ok");
		public static readonly Sound snd_ui_shop_nok = new Sound("snd_ui_shop_nok");

		public static readonly Sound snd_ui_shop_talk01 = new Sound("snd_ui_shop_talk01");
		public static readonly Sound snd_ui_shop_talk02 = new Sound("snd_ui_shop_talk02");
		public static readonly Sound snd_ui_shop_talk03 = new Sound("snd_ui_shop_talk03");
		public static readonly Sound snd_ui_shop_talk04 = new Sound("snd_ui_shop_talk04");

		public static readonly Sound snd_ig_saved1 = new Sound("snd_ig_saved1");
		public static readonly Sound snd_ig_saved2 = new Sound("snd_ig_saved2");
		public static readonly Sound snd_ig_saved3 = new Sound("snd_ig_saved3");
	}

	/// <summary>
	/// Play does nothing when sound is disabled or all eight effect sources are busy, while Stop
	/// runs whatever the sound setting.
	/// </summary>
	public class Sound : AudioClipEx
	{
		public Sound( string pName ) : base( pName )
		{
		}

		public override void Play(  )
		{
			AudioPlayerEx.playSound(this);
		}

		public override void Stop(  )
		{
			AudioPlayerEx.stopSound(this);
		}
	}

	/// <summary>
	/// Play does not set loop, so slot 0 keeps its current setting: false after Initialize, true
	/// once a cross-fade swap has moved a looping source there.
	/// </summary>
	public class Music : AudioClipEx
	{
		public Music( string pName ) : base( pName )
		{
		}

		public override void Play(  )
		{
			AudioPlayerEx.playMusic(this);
		}

		/// <summary>
		/// Stops matching sources at once, with no fade.
		/// </summary>
		public override void Stop(  )
		{
			AudioPlayerEx.stopMusic(this);
		}

		/// <summary>
		/// Cross-fades from the track in slot 0 to this looping track over pFade seconds, and does
		/// nothing while music is disabled.
		/// </summary>
		public void PlayFade( float pFade )
		{
			AudioPlayerEx.playFade2Music(this, pFade);
		}
	}
}
