/*
 * Plays the particle systems while the owner is in one of the configured states and stops them
 * otherwise. It re-evaluates only on frames where the owner's state changes and acts only when the
 * result flips.
 */
using UnityEngine;

namespace PWD
{
	public class ParticlesOnStates : FxController
	{
		public ParticleSystem[] particles;

		public EntityStates[] states;

		private EntityStates _currentState;

		private bool? _fxEnabled;

		private void Update()
		{
			if (!(View == null) && View.Owner != null && View.Owner.State != EntityStates.PendingDestroy && _currentState != View.Owner.State)
			{
				_currentState = View.Owner.State;
				bool fxEnabled = RightState(_currentState);
				if (_fxEnabled != fxEnabled || !_fxEnabled.HasValue)
				{
					_fxEnabled = fxEnabled;
					if (particles != null)
					{
						for (int i = 0; i < particles.Length; i++)
						{
							if (fxEnabled)
							{
								particles[i].Play();
							}
							else
							{
								particles[i].Stop();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Null or empty states never match. With one entry this is a single comparison; otherwise
		/// it scans the array in order.
		/// </summary>
		private bool RightState(EntityStates state)
		{
			if (states != null && states.Length > 0)
			{
				if (states.Length == 1)
				{
					if (state == states[0])
					{
						return true;
					}
				}
				else
				{
					for (int i = 0; i < states.Length; i++)
					{
						if (state == states[i])
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
