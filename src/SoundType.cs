/*
 * Keeps a registry of the game's music and sound effects, each held as an AudioClipEx that stores
 * only a resource name until its clip is first read. Reading clip loads Sfx/<name> through
 * Resources once and caches the result, so creating the static fields in SoundType loads nothing
 * and each asset is read on first use. For example, SoundType.snd_ig_coin.clip loads
 * Sfx/snd_ig_coin the first time it is read.
 */
using UnityEngine;


public class AudioClipEx
{
	/// <summary>
	/// Set once a load has been tried, whatever the outcome; this flag is what stops the clip
	/// getter from loading again.
	/// </summary>
	private bool      _loaded = false;
	private AudioClip _clip;
	private string    _name;
	/// <summary>
	/// Stores the name only and touches no asset, so building many instances during static
	/// initialization costs little.
	/// </summary>
	public AudioClipEx(string pName)
	{
		_name = pName;
		_loaded = false;
	}

	public AudioClip		clip	{
										get	{
												if (!_loaded)
												{
													// Resources.Load returns null when nothing exists at
													// that path, and the as cast gives null for an asset
													// that is not an AudioClip; in both cases _clip
													// stays null.
													_clip = Resources.Load("Sfx/" + _name, typeof(AudioClip)) as AudioClip;
													// Set even when the load failed, so a missing asset
													// is not looked up again and every later read
													// returns null.
													_loaded = true;
												}
												return _clip;
											}
										}
	public string			name	{get	{return _name;}}
}

/// <summary>
/// Each field is created when the class is first initialized, but no file is read until its clip
/// property is used; the string passed must equal the asset's file name under Sfx, for example
/// snd_mob1_kill.
/// </summary>
public class SoundType
{
	static public AudioClipEx		music_menu				= new AudioClipEx("music_menu");
	static public AudioClipEx		music_game				= new AudioClipEx("music_game");
	static public AudioClipEx		music_shop				= new AudioClipEx("music_shop");

	static public AudioClipEx		snd_ambiant_jungle		= new AudioClipEx("snd_ambiant_jungle");
	static public AudioClipEx		snd_ambiant_desert		= new AudioClipEx("snd_ambiant_desert");
	static public AudioClipEx		snd_ambiant_mountain	= new AudioClipEx("snd_ambiant_mountain");

    static public AudioClipEx		snd_fireman_jump		= new AudioClipEx("snd_fireman_jump");
    static public AudioClipEx		snd_fireman_shoot_loop	= new AudioClipEx("snd_fireman_shoot_loop");
    static public AudioClipEx		snd_fireman_jetpack_use	= new AudioClipEx("snd_fireman_jetpack_use");
    static public AudioClipEx		snd_fireman_jetpack_end	= new AudioClipEx("snd_fireman_jetpack_end");
    static public AudioClipEx		snd_fireman_loss_life	= new AudioClipEx("snd_fireman_loss_life");
    static public AudioClipEx		snd_fireman_dead		= new AudioClipEx("snd_fireman_dead");
    static public AudioClipEx		snd_fireman_shoot_end	= new AudioClipEx("snd_fireman_shoot_end");

    static public AudioClipEx		snd_mob1_extinguish		= new AudioClipEx("snd_mob1_extinguish");
    static public AudioClipEx		snd_mob1_kill			= new AudioClipEx("snd_mob1_kill");
    static public AudioClipEx		snd_mob2_detect			= new AudioClipEx("snd_mob2_detect");
    static public AudioClipEx		snd_mob2_kill			= new AudioClipEx("snd_mob2_kill");
    static public AudioClipEx		snd_mob3_detect			= new AudioClipEx("snd_mob3_detect");
    static public AudioClipEx		snd_mob3_kill			= new AudioClipEx("snd_mob3_kill");
    static public AudioClipEx		snd_mob4_detect			= new AudioClipEx("snd_mob4_detect");
    static public AudioClipEx		snd_mob4_kill			= new AudioClipEx("snd_mob4_kill");
    static public AudioClipEx		snd_mob5_shoot			= new AudioClipEx("snd_mob5_shoot");
    static public AudioClipEx		snd_mob5_kill			= new AudioClipEx("snd_mob5_kill");
    static public AudioClipEx		snd_mob6_detect			= new AudioClipEx("snd_mob6_detect");
    static public AudioClipEx		snd_mob6_kill			= new AudioClipEx("snd_mob6_kill");

    static public AudioClipEx		snd_ig_survivor			= new AudioClipEx("snd_ig_survivor");
    static public AudioClipEx		snd_ig_goodjob			= new AudioClipEx("snd_ig_goodjob");
    static public AudioClipEx		snd_ig_checkpoint		= new AudioClipEx("snd_ig_checkpoint");
    static public AudioClipEx		snd_ig_teleport			= new AudioClipEx("snd_ig_teleport");
    static public AudioClipEx		snd_ig_coin				= new AudioClipEx("snd_ig_coin");
    static public AudioClipEx		snd_ig_hidden			= new AudioClipEx("snd_ig_hidden");
    static public AudioClipEx		snd_ig_talky			= new AudioClipEx("snd_ig_talky");
    /// <summary>
    /// The asset name here is sng_ig_notif, so the file under Sfx must carry that exact name.
    /// </summary>
    static public AudioClipEx		sng_ig_notif			= new AudioClipEx("sng_ig_notif");

    static public AudioClipEx		snd_ui_play				= new AudioClipEx("snd_ui_play");
    static public AudioClipEx		snd_ui_select			= new AudioClipEx("snd_ui_select");
    static public AudioClipEx		snd_ui_postit			= new AudioClipEx("snd_ui_postit");
    static public AudioClipEx		snd_ui_shop_ok			= new AudioClipEx("snd_ui_shop_ok");
    static public AudioClipEx		snd_ui_shop_nok			= new AudioClipEx("snd_ui_shop_nok");
    static public AudioClipEx		snd_ui_shop_talk01		= new AudioClipEx("snd_ui_shop_talk01");
    static public AudioClipEx		snd_ui_shop_talk02		= new AudioClipEx("snd_ui_shop_talk02");
    static public AudioClipEx		snd_ui_shop_talk03		= new AudioClipEx("snd_ui_shop_talk03");
    static public AudioClipEx		snd_ui_shop_talk04		= new AudioClipEx("snd_ui_shop_talk04");

    /// <summary>
    /// These three share a prefix and differ only by number, but each is a separate field with its
    /// own lazy load and cached clip.
    /// </summary>
    static public AudioClipEx		snd_ig_saved1		= new AudioClipEx("snd_ig_saved1");
    static public AudioClipEx		snd_ig_saved2		= new AudioClipEx("snd_ig_saved2");
    static public AudioClipEx		snd_ig_saved3		= new AudioClipEx("snd_ig_saved3");
}
