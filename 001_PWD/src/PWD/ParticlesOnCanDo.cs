/*
 * Plays the particle systems while the owner can act or is silenced and stops them otherwise. It
 * checks every frame but calls Play or Stop only when that result changes.
 */
using UnityEngine;

namespace PWD
{
	public class ParticlesOnCanDo : FxController
	{
		public ParticleSystem[] particles;

		private bool? _enabled;

		private void Update()
		{
			if (!(View == null) && View.Owner != null && View.Owner.State != EntityStates.PendingDestroy)
			{
				bool canDo = View.Owner.Modifiers.CanDo || View.Owner.Modifiers.Silence;
				if (_enabled != canDo || !_enabled.HasValue)
				{
					_enabled = View.Owner.Modifiers.CanDo || View.Owner.Modifiers.Silence;
					for (int i = 0; i < particles.Length; i++)
					{
						if (_enabled.Value)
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
}
