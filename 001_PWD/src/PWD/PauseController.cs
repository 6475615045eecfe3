/*
 * PauseParams is a serialized block naming what to freeze. PauseController mirrors the owner
 * entity's Paused flag onto those particles, audio sources and legacy Animation. Update acts only
 * when the flag changes, pausing or resuming once per transition, and returns whether the entity
 * is paused. LifeTimeFxController and ShooterFxController use that return value to freeze their
 * timers.
 */
using System;
using System.Linq;
using UnityEngine;

namespace PWD
{
	[Serializable]
	public class PauseParams
	{
		public bool CheckPause;
		public ParticleSystem[] Particles;
		public Animation Animation;
		public AudioSource[] AudioSources;
	}

	public class PauseController
	{
		private ParticleSystem[] _particles;

		private Animation _animation;

		private AudioSource[] _audioSources;

		private bool _paused;

		private AnimationState _pausedAnimState;

		private float _pausedAnimTime;

		public PauseController(Animation animation, ParticleSystem[] particles, AudioSource[] audioSources)
		{
			// Null particle entries are dropped here, so Pause and Resume can skip per-element
			// null checks for particles; audio sources are kept as given.
			_particles = (from p in particles
			where p != null
			select p).ToArray();
			_audioSources = audioSources;
			_animation = animation;
		}

		public bool Update(Entity entity)
		{
			if (_paused != entity.Paused)
			{
				_paused = entity.Paused;
				if (_paused)
				{
					Pause();
				}
				else
				{
					Resume();
				}
			}
			return _paused;
		}

		private void Pause()
		{
			if (_particles != null && _particles.Length > 0)
			{
				for (int i = 0; i < _particles.Length; i++)
				{
					if (_particles[i].isPlaying)
					{
						_particles[i].Pause();
					}
				}
			}
			if (_audioSources != null && _audioSources.Length > 0)
			{
				for (int j = 0; j < _audioSources.Length; j++)
				{
					if (_audioSources[j].isPlaying)
					{
						_audioSources[j].Pause();
					}
				}
			}
			if (_animation != null && _animation.isPlaying)
			{
				// Legacy Animation is stopped rather than paused, so the first playing state and
				// its time are saved for Resume to restart it from that point.
				foreach (AnimationState item in _animation)
				{
					if (_animation.IsPlaying(item.name))
					{
						_pausedAnimState = item;
						_pausedAnimTime = _pausedAnimState.time;
						break;
					}
				}
				_animation.Stop();
			}
		}

		private void Resume()
		{
			if (_particles != null && _particles.Length > 0)
			{
				for (int i = 0; i < _particles.Length; i++)
				{
					if (_particles[i].isPaused)
					{
						_particles[i].Play();
					}
				}
			}
			if (_audioSources != null && _audioSources.Length > 0)
			{
				for (int j = 0; j < _audioSources.Length; j++)
				{
					// Only sources that are not playing are unpaused, so a source started again
					// during the pause is left alone.
					if (!_audioSources[j].isPlaying)
					{
						_audioSources[j].UnPause();
					}
				}
			}
			if (_animation != null && _pausedAnimState != null)
			{
				_animation.Play(_pausedAnimState.name);
				_pausedAnimState.time = _pausedAnimTime;
				_pausedAnimState = null;
			}
		}
	}
}
