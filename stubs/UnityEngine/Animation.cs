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

	public enum AnimationBlendMode
	{
		Blend,
		Additive
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate,
		BasedOnRenderers
	}

	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length { get; set; }

		public float frameRate { get; set; } = 60f;

		public WrapMode wrapMode { get; set; }

		public bool legacy { get; set; } = true;

		public AnimationEvent[] events
		{
			get { return m_Events.ToArray(); }
			set
			{
				m_Events.Clear();
				m_Events.AddRange(value);
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
		}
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

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float speed { get; set; }

		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public float weight { get; set; }

		public WrapMode wrapMode { get; set; }

		public int layer { get; set; }

		public AnimationBlendMode blendMode { get; set; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;
		public AnimationCullingType cullingType;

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

		public bool isPlaying
		{
			get { return false; }
		}

		public int GetClipCount()
		{
			return m_States.Count;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state != null ? state.clip : null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_States.Add(new AnimationState(clip, newName));
		}

		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame)
		{
			AddClip(clip, newName);
		}

		public void RemoveClip(string clipName)
		{
			m_States.RemoveAll(s => s.name == clipName);
		}

		public void RemoveClip(AnimationClip clip)
		{
			m_States.RemoveAll(s => s.clip == clip);
		}

		public bool IsPlaying(string name)
		{
			return false;
		}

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

		public void CrossFade(string animation)
		{
			Finish(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Finish(animation);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Finish(animation);
		}

		public AnimationState PlayQueued(string animation)
		{
			Finish(animation);
			return this[animation];
		}

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			return PlayQueued(animation);
		}

		public void Blend(string animation)
		{
		}

		public void Blend(string animation, float targetWeight)
		{
		}

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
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
		public AnimationClip[] animationClips
		{
			get { return new AnimationClip[0]; }
		}
	}

	public struct AnimatorStateInfo
	{
		internal int m_Name;
		internal float m_NormalizedTime;
		internal float m_Length;

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == m_Name;
		}

		public int shortNameHash
		{
			get { return m_Name; }
		}

		public int fullPathHash
		{
			get { return m_Name; }
		}

		public float normalizedTime
		{
			get { return m_NormalizedTime; }
		}

		public float length
		{
			get { return m_Length; }
		}

		public bool loop
		{
			get { return false; }
		}
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate,
		CullUpdateTransforms,
		CullCompletely
	}

	public enum AnimatorUpdateMode
	{
		Normal,
		AnimatePhysics,
		UnscaledTime
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		private int m_State;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public float speed { get; set; } = 1f;

		public bool applyRootMotion { get; set; }

		public AnimatorCullingMode cullingMode { get; set; }

		public AnimatorUpdateMode updateMode { get; set; }

		public int layerCount
		{
			get { return 1; }
		}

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
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_Parameters[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Parameters[StringToHash(name)] = value; }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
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

		public void CrossFade(string stateName, float transitionDuration)
		{
			m_State = StringToHash(stateName);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			m_State = StringToHash(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = 1f };
		}

		public void Rebind()
		{
		}

		public void Update(float deltaTime)
		{
		}
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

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

		public void PlayDelayed(float delay)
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

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;

		public static bool pause { get; set; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}
}
