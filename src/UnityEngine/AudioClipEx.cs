/*
 * Wraps a named sound asset that is loaded from the Sfx resources folder the first time clip is
 * read and dropped again by Release. Subclasses route Play and Stop to the shared player.
 */
using System;
using UnityEngine;

namespace UnityEngine
{
	public abstract class AudioClipEx
	{
		private bool _loaded;
		private string _name;
		private AudioClip _clip;
		
		private AudioClipEx()
		{
		}
		
		public AudioClipEx( string pName )
		{
			_name = pName;
			_loaded = false;
		}

		public string name
		{
			get { return _name; }
		}

		public bool isLoaded
		{
			get { return _loaded; }
		}

		public bool isPlaying
		{
			get { return AudioPlayerEx.isThisSoundPlaying(this); }
		}

		public AudioClip clip
		{
			get
			{
				// Loaded is set even when the load returns null, so a missing asset is not retried
				// until Release.
				if( !_loaded )
				{
					_clip = (AudioClip)Resources.Load("Sfx/" + _name, typeof(AudioClip));
					_loaded = true;
				}
				return _clip;
			}
		}
		
		public void Release(  )
		{
			if( _loaded )
			{
				_loaded = false;
				_clip = null;
				System.GC.Collect();
			}
		}
		
		public abstract void Play(  );

		public abstract void Stop(  );
	}
}
