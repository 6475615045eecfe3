// Stands in for the Unity engine's object model base (UnityEngine.Object).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Gives engine objects an identity, a name and a lifetime. Each object takes a new instance ID
	/// from a shared counter, which also serves as its hash code. A Component reads and writes its
	/// name through its GameObject when it has one. A destroyed object compares equal to null and
	/// converts to false. Instantiate, Destroy and the Find methods pass their work to EngineHost.
	/// </summary>
	public class Object
	{
		private static int s_NextInstanceId;

		internal int m_InstanceID;
		internal bool m_Destroyed;
		internal bool m_DontDestroyOnLoad;
		private string m_Name;

		public Object()
		{
			m_InstanceID = Interlocked.Increment(ref s_NextInstanceId);
		}

		public string name
		{
			get
			{
				Component component = this as Component;
				if (component != null && (object)component.m_GameObject != null)
				{
					return component.m_GameObject.m_Name;
				}
				return m_Name;
			}
			set
			{
				Component component = this as Component;
				if (component != null && (object)component.m_GameObject != null)
				{
					component.m_GameObject.m_Name = value;
					return;
				}
				m_Name = value;
			}
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override bool Equals(object other)
		{
			Object obj = other as Object;
			if (obj == null && other != null && !(other is Object))
			{
				return false;
			}
			return CompareBaseObjects(this, obj);
		}

		public override string ToString()
		{
			return (name ?? string.Empty) + " (" + GetType().FullName + ")";
		}

		private static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = (object)lhs == null || lhs.m_Destroyed;
			bool rhsNull = (object)rhs == null || rhs.m_Destroyed;
			if (lhsNull && rhsNull)
			{
				return (object)lhs == null || (object)rhs == null || ReferenceEquals(lhs, rhs);
			}
			if (lhsNull || rhsNull)
			{
				return false;
			}
			return ReferenceEquals(lhs, rhs);
		}

		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && !exists.m_Destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		internal Object CloneShallow()
		{
			Object clone = (Object)MemberwiseClone();
			clone.m_InstanceID = Interlocked.Increment(ref s_NextInstanceId);
			clone.m_Destroyed = false;
			clone.m_DontDestroyOnLoad = false;
			return clone;
		}

		public static Object Instantiate(Object original)
		{
			return EngineHost.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return EngineHost.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return EngineHost.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Instantiate(original, null, true, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return EngineHost.Instantiate(original, parent, true, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		public static void Destroy(Object obj)
		{
			EngineHost.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			EngineHost.Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineHost.DestroyNow(obj);
		}

		/// <summary>
		/// The allowDestroyingAssets flag is ignored in this stub, so assets are destroyed as any
		/// other object; Unity refuses to destroy an asset unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			EngineHost.DestroyNow(obj);
		}

		public static void DestroyObject(Object obj)
		{
			EngineHost.Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t)
		{
			EngineHost.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if ((object)target == null)
			{
				return;
			}
			Component component = target as Component;
			GameObject go = component != null ? component.gameObject : target as GameObject;
			if ((object)go != null)
			{
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
			}
			target.m_DontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = EngineHost.FindObjects(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return EngineHost.FindObjects(type, false);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = EngineHost.FindObjects(typeof(T), false);
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
			{
				result[i] = (T)found[i];
			}
			return result;
		}
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum Space
	{
		World,
		Self
	}
}
