// Stands in for the Unity engine's animation and sound components (UnityEngine.Animation, AnimationState, AnimationClip, Animator, AudioSource, ParticleSystem): they keep their values and play nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }

		public bool legacy { get; set; } = true;
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			speed = 1f;
			weight = 1f;
		}

		public AnimationClip clip { get; private set; }

		public string name { get; set; }

		public bool enabled { get; set; }

		public float time { get; set; }

		public float speed { get; set; }

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public float weight { get; set; }

		public WrapMode wrapMode { get; set; }

		public int layer { get; set; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state = m_States.Find(s => s.name == name);
				if (state == null && clip != null && clip.name == name)
				{
					state = new AnimationState(clip, name);
					m_States.Add(state);
				}
				return state;
			}
		}

		/// <summary>
		/// Always false here, whereas Unity reports true while an animation plays.
		/// </summary>
		public bool isPlaying
		{
			get { return false; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState(clip, newName));
		}

		/// <summary>
		/// firstFrame and lastFrame are ignored, so the whole clip is added; Unity would add only
		/// those frames.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame)
		{
			AddClip(clip, newName);
		}

		public bool IsPlaying(string name)
		{
			return false;
		}

		/// <summary>
		/// Stands in for playback: the named state, or the default clip's when name is null, jumps
		/// straight to its end and is disabled, so callers see a finished animation at once rather
		/// than one running over time as in Unity.
		/// </summary>
		private bool Finish(string name)
		{
			AnimationState state = name != null ? this[name] : (clip != null ? this[clip.name] : null);
			if (state == null)
			{
				return false;
			}
			state.time = state.length;
			state.enabled = false;
			return true;
		}

		public bool Play()
		{
			return Finish(null);
		}

		public bool Play(string animation)
		{
			return Finish(animation);
		}

		public bool Play(PlayMode mode)
		{
			return Finish(null);
		}

		public bool Play(string animation, PlayMode mode)
		{
			return Finish(animation);
		}

		/// <summary>
		/// Nothing is queued: the clip finishes at once instead of waiting for the others as in
		/// Unity.
		/// </summary>
		public AnimationState PlayQueued(string animation)
		{
			Finish(animation);
			return this[animation];
		}

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			return PlayQueued(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in m_States)
			{
				state.enabled = false;
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.enabled = false;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState state in m_States)
			{
				state.time = 0f;
			}
		}

		public void Rewind(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.time = 0f;
			}
		}

		/// <summary>
		/// Does nothing; Unity would apply the current states to the object.
		/// </summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.ToArray().GetEnumerator();
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		private int m_State;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public float speed { get; set; } = 1f;

		/// <summary>
		/// Always true, even with no controller, unlike Unity.
		/// </summary>
		public bool isInitialized
		{
			get { return true; }
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char c in name ?? string.Empty)
				{
					hash = (hash ^ c) * 16777619;
				}
				return hash;
			}
		}

		private T Get<T>(int id)
		{
			object value;
			return m_Parameters.TryGetValue(id, out value) && value is T ? (T)value : default(T);
		}

		public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Parameters[id] = value; }
		public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_Parameters[id] = value; }
		/// <summary>
		/// dampTime and deltaTime are ignored and the value is set at once; Unity moves it toward
		/// the value over time.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Parameters[StringToHash(name)] = value; }
		public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_Parameters[id] = value; }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		public void SetTrigger(string name) { m_Parameters[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_Parameters[id] = true; }
		public void ResetTrigger(string name) { m_Parameters.Remove(StringToHash(name)); }
		public void ResetTrigger(int id) { m_Parameters.Remove(id); }

		public void Play(string stateName)
		{
			m_State = StringToHash(stateName);
		}

		public void Play(string stateName, int layer)
		{
			m_State = StringToHash(stateName);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = StringToHash(stateName);
		}

		public void Play(int stateNameHash)
		{
			m_State = stateNameHash;
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			m_State = stateNameHash;
		}

		/// <summary>
		/// Does nothing; Unity would advance the state machine by deltaTime.
		/// </summary>
		public void Update(float deltaTime)
		{
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public int priority { get; set; } = 128;
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

		/// <summary>
		/// Always false, and the play methods below do nothing, so no sound plays, unlike Unity.
		/// </summary>
		public bool isPlaying
		{
			get { return false; }
		}

		public void Play()
		{
		}

		public void Play(ulong delay)
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public void Stop()
		{
		}

		public void Pause()
		{
		}

		public void UnPause()
		{
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}
}
