/*
 * Hides the trail by setting its time to zero, keeping the configured time. Play puts that time
 * back one Update later, so the trail regrows from where the object is now.
 */
using UnityEngine;

namespace PWD {
	public class TrailRandererController : MonoBehaviour {
		[SerializeField]
		private TrailRenderer _target;
		public bool PlayOnAwake;

		private float _time;
		private bool _start;

		/// <summary>
		/// Играет ли сейчас FX
		/// </summary>
		public bool IsPlaying { get; private set; }

		private void Awake() {
			_time = _target.time;
			_target.time = 0.0f;
			if (PlayOnAwake) {
				Play();
			}
		}

		/// <summary>
		/// Проигрывать
		/// </summary>
		public void Play() {
			IsPlaying = true;
			_target.time = 0.0f;
			_start = true;
		}

		/// <summary>
		/// The stored time returns only on the frame after Play.
		/// </summary>
		private void Update() {
			if (_start) {
				_target.time = _time;
				_start = false;
			}
		}

        /// <summary>
		/// Остановить проигрывание
		/// </summary>
		public void Stop() {
			IsPlaying = false;
			_target.time = 0.0f;
			_start = false;
		}
	}
}
