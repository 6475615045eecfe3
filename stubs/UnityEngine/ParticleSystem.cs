// Stands in for the Unity engine's particle effects (UnityEngine.ParticleSystem): it keeps its values and its play state and emits nothing.
namespace UnityEngine
{
	/// <summary>
	/// Keeps particle settings and play and pause state. Play, Stop and Pause set that state on
	/// this system alone, or on each ParticleSystem found under its GameObject. Clear and Emit do
	/// nothing here, unlike Unity, where they remove or spawn particles.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		private bool m_IsPlaying;
		private bool m_IsPaused;
		private float m_EmissionRate = 10f;
		private bool m_EmissionEnabled = true;

		public Color startColor { get; set; } = Color.white;

		public bool playOnAwake { get; set; } = true;

		public bool loop { get; set; } = true;

		public float duration { get; set; } = 5f;

		public float time { get; set; }

		public bool isPlaying
		{
			get { return m_IsPlaying; }
		}

		public bool isPaused
		{
			get { return m_IsPaused; }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		private void ForTree(bool withChildren, System.Action<ParticleSystem> action)
		{
			if (withChildren && (object)gameObject != null)
			{
				foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
				{
					action(system);
				}
				return;
			}
			action(this);
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			ForTree(withChildren, p =>
			{
				p.m_IsPlaying = true;
				p.m_IsPaused = false;
			});
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			ForTree(withChildren, p =>
			{
				p.m_IsPlaying = false;
				p.m_IsPaused = false;
				p.time = 0f;
			});
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			ForTree(withChildren, p =>
			{
				if (p.m_IsPlaying)
				{
					p.m_IsPlaying = false;
					p.m_IsPaused = true;
				}
			});
		}

		public void Clear()
		{
		}

		public void Clear(bool withChildren)
		{
		}

		public void Emit(int count)
		{
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled
			{
				get { return m_System.m_EmissionEnabled; }
				set { m_System.m_EmissionEnabled = value; }
			}

			public float rateOverTimeMultiplier
			{
				get { return m_System.m_EmissionRate; }
				set { m_System.m_EmissionRate = value; }
			}
		}
	}
}
