/*
 * Restarts and halts the playback of a pooled effect. Stop halts and clears particles and stops
 * trails, animations and audio. Reset marks the object for restart and replays playOnAwake
 * particles at once, while animations, audio and trails restart in the next OnEnable. Every
 * element is null-checked, and only elements set to play automatically are restarted.
 */
using UnityEngine;

namespace PWD
{
	public class ReuseController : MonoBehaviour
	{
		[SerializeField]
		private ParticleSystem[] _particleSystems;

		[SerializeField]
		private TrailRandererController[] _trailRenderers;

		[SerializeField]
		private AudioSource[] _audioSources;

		[SerializeField]
		private Animation[] _animations;

		private bool _reset;

		private void Awake()
		{
		}

		private void OnEnable()
		{
			// Only an enable that follows Reset restarts anything; the flag is cleared afterwards,
			// so later enables without a Reset leave playback alone.
			if (_reset)
			{
				if (_animations != null && _animations.Length > 0)
				{
					for (int i = 0; i < _animations.Length; i++)
					{
						if (_animations[i] != null && !_animations[i].isPlaying && _animations[i].playAutomatically)
						{
							_animations[i].Play();
						}
					}
				}
				if (_audioSources != null && _audioSources.Length > 0)
				{
					for (int j = 0; j < _audioSources.Length; j++)
					{
						if (_audioSources[j] != null && _audioSources[j].playOnAwake)
						{
							// The clip is rewound even if the source is still playing, so a
							// playing clip starts over without a second Play call.
							_audioSources[j].time = 0f;
							if (!_audioSources[j].isPlaying && _audioSources[j].enabled)
							{
								_audioSources[j].Play();
							}
						}
					}
				}
				if (_trailRenderers != null && _trailRenderers.Length > 0)
				{
					for (int k = 0; k < _trailRenderers.Length; k++)
					{
						if (_trailRenderers[k] != null && !_trailRenderers[k].IsPlaying && _trailRenderers[k].PlayOnAwake)
						{
							_trailRenderers[k].Play();
						}
					}
				}
				_reset = false;
			}
		}

		public void Reset()
		{
			_reset = true;
			if (_particleSystems != null && _particleSystems.Length > 0)
			{
				for (int i = 0; i < _particleSystems.Length; i++)
				{
					// Particles are started directly in Reset instead of waiting for OnEnable like
					// the other components.
					if (_particleSystems[i] != null && !_particleSystems[i].isPlaying && _particleSystems[i].playOnAwake)
					{
						_particleSystems[i].Play();
					}
				}
			}
		}

		public void Stop()
		{
			if (_particleSystems != null && _particleSystems.Length > 0)
			{
				for (int i = 0; i < _particleSystems.Length; i++)
				{
					if (_particleSystems[i] != null)
					{
						_particleSystems[i].Stop();
						// Clear removes particles already emitted, so a reused effect does not
						// show leftovers from its last run.
						_particleSystems[i].Clear();
					}
				}
			}
			if (_trailRenderers != null && _trailRenderers.Length > 0)
			{
				for (int j = 0; j < _trailRenderers.Length; j++)
				{
					if (_trailRenderers[j] != null)
					{
						_trailRenderers[j].Stop();
					}
				}
			}
			if (_animations != null && _animations.Length > 0)
			{
				for (int k = 0; k < _animations.Length; k++)
				{
					if (_animations[k] != null)
					{
						_animations[k].Stop();
					}
				}
			}
			if (_audioSources != null && _audioSources.Length > 0)
			{
				for (int l = 0; l < _audioSources.Length; l++)
				{
					if (_audioSources[l] != null)
					{
						_audioSources[l].Stop();
					}
				}
			}
		}
	}
}
