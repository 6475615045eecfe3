/*
 * Starts a particle burst of a given size while remembering a target transform, and stops the
 * system and clears the target when told.
 */
using UnityEngine;

namespace PWD.UserInterface
{
	public class ParticleAttractor : MonoBehaviour
	{
		[SerializeField] private ParticleSystem _ps;

		private Transform _target;

		public ParticleSystem Ps
		{
			get { return _ps; }
		}

		public void Emit(int amount, Transform target)
		{
			_target = target;
			_ps.Play();
			_ps.Emit(amount);
		}

		public void StopEmit()
		{
			_ps.Stop();
			_target = null;
		}
	}
}
