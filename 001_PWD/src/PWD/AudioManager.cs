/*
 * Plays one music track at a time and mutes or unmutes a pool of sound objects together. A single
 * instance is created lazily on a GameObject that survives scene loads, and it takes its starting
 * mute flags from Options. The music AudioSource is added on first use. The stored mute flags are
 * applied both to sources created later and to sounds that join the pool later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
	public class AudioManager : MonoBehaviour
	{
		private const float DefaultMusicVolume = 1f;
		private const string MenuMusic = "Audio/Music/Menu";
		private const string SessionMusic = "Audio/Music/Session";
		private const string WinMusic = "Audio/Music/Win";
		private const string LossMusic = "Audio/Music/Loss";

		private static AudioManager _instance;

		private readonly List<IWithSound> _soundPool = new List<IWithSound>();
		private AudioSource _music;
		private bool _soundMuted;
		private bool _musicMuted;

		/// <summary>
		/// The first access builds the GameObject and copies the mute settings from Options; every
		/// later access returns the same component.
		/// </summary>
		public static AudioManager Instance
		{
			get
			{
				if (_instance == null)
				{
					var go = new GameObject("AudioManager");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<AudioManager>();
					_instance._soundMuted = !Options.IsSoundEnabled;
					_instance._musicMuted = !Options.IsMusicEnabled;
				}
				return _instance;
			}
		}

		/// <summary>
		/// The source is created on first use with the mute flag current at that moment, so a mute
		/// set before any music plays still applies.
		/// </summary>
		private AudioSource Music
		{
			get
			{
				if (_music == null)
				{
					_music = gameObject.AddComponent<AudioSource>();
					_music.loop = true;
					_music.volume = DefaultMusicVolume;
					_music.mute = _musicMuted;
				}
				return _music;
			}
		}

		public void SetParent(Transform parent)
		{
			transform.SetParent(parent, false);
		}

		public void PlayMenu()
		{
			PlayMusic(MenuMusic, true);
		}

		public void PlaySession()
		{
			PlayMusic(SessionMusic, true);
		}

		public void PlayWin()
		{
			PlayMusic(WinMusic, false);
		}

		public void PlayLoss()
		{
			PlayMusic(LossMusic, false);
		}

		public void StopMusic()
		{
			Music.Stop();
		}

		public void SetMusicVolume(float volume)
		{
			Music.volume = volume;
		}

		public void ResetMusicVolume()
		{
			Music.volume = DefaultMusicVolume;
		}

		public void SetMusicMute(bool mute)
		{
			_musicMuted = mute;
			Music.mute = mute;
		}

		public void SetSoundMute(bool mute)
		{
			_soundMuted = mute;
			foreach (var sound in _soundPool)
			{
				sound.SetEnable(!mute);
			}
		}

		/// <summary>
		/// Adding the same sound twice keeps a single entry, but every call applies the current
		/// mute state to that sound.
		/// </summary>
		public void AddToSoundPool(IWithSound sound)
		{
			if (!_soundPool.Contains(sound))
			{
				_soundPool.Add(sound);
			}
			sound.SetEnable(!_soundMuted);
		}

		public void RemoveFromSoundPool(IWithSound sound)
		{
			_soundPool.Remove(sound);
		}

		public void ClearSoundPool()
		{
			_soundPool.Clear();
		}

		/// <summary>
		/// If the clip is missing, Resources.Load returns null, and the old track is still stopped
		/// and replaced, so silence follows. Win and loss tracks play once because loop is false.
		/// </summary>
		private void PlayMusic(string clipPath, bool loop)
		{
			var clip = Resources.Load<AudioClip>(clipPath);
			Music.Stop();
			Music.clip = clip;
			Music.loop = loop;
			if (clip != null)
			{
				Music.Play();
			}
		}
	}
}
