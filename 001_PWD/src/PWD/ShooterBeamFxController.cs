/*
 * Adds looped audio to the shooter beam. When the first source has a clip, the instance registers
 * itself with AudioManager's sound pool on init and removes itself on the first Dispose. Reset
 * re-enables every source.
 */
using UnityEngine;

namespace PWD
{
	public class ShooterBeamFxController : ShooterFxController, IWithSound
	{
		public AudioSource[] Sources;

		public int Priority;

		private AudioSource _source;

		public AudioSource Source
		{
			get
			{
				// The first element of Sources is cached on first access; a null or empty array
				// keeps returning null.
				if (_source == null && Sources != null && Sources.Length > 0)
				{
					_source = Sources[0];
				}
				return _source;
			}
		}

		int IWithSound.Priority => Priority;

		public bool PlayAlways => false;

		public bool Looped => true;

		protected override void OnInit()
		{
			base.OnInit();
			if (Source != null && Source.clip != null && AudioManager.Instance != null)
			{
				AudioManager.Instance.AddToSoundPool(this);
			}
		}

		protected override void OnDispose(bool disposed)
		{
			base.OnDispose(disposed);
			if (!disposed && Source != null && Source.clip != null && AudioManager.Instance != null)
			{
				AudioManager.Instance.RemoveFromSoundPool(this);
			}
		}

		public void SetEnable(bool flag)
		{
			if (Sources != null)
			{
				AudioSource[] sources = Sources;
				foreach (AudioSource audioSource in sources)
				{
					audioSource.enabled = flag;
				}
			}
		}

		public override void Reset()
		{
			base.Reset();
			SetEnable(flag: true);
		}
	}
}
