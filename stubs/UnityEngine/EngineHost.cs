// Stands in for the Unity engine's player loop: the host program ticks frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<Object> s_Assets = new List<Object>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		private static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		private static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();
		private static string s_PersistentDataPath;

		public static string ResourcesPath { get; set; }

		public static string StreamingAssetsPath { get; set; }

		public static string PersistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-host", "persistent");
				}
				return s_PersistentDataPath;
			}
			set
			{
				PlayerPrefs.Flush();
				s_PersistentDataPath = value;
				PlayerPrefs.Reload();
			}
		}

		public static bool QuitRequested { get; private set; }

		public static List<string> OpenedUrls { get; } = new List<string>();

		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_UnscaledTime;
		internal static float s_UnscaledDeltaTime;
		internal static float s_TimeScale = 1f;
		internal static int s_FrameCount;

		public static void Tick(float deltaTime)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = deltaTime;
			s_UnscaledTime += deltaTime;
			// Unity caps Time.deltaTime at Time.maximumDeltaTime; here the given step is only
			// multiplied by the time scale, with no cap, so a large step passes through whole.
			s_DeltaTime = deltaTime * s_TimeScale;
			s_Time += s_DeltaTime;

			RunStarts();
			// FixedUpdate runs exactly once per Tick here, with the same delta as Update; Unity
			// runs it on its own fixed timestep, zero or more times per frame.
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (Runs(behaviour) && behaviour.m_Started)
				{
					CallMagic(behaviour, "FixedUpdate");
				}
			}
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (Runs(behaviour) && behaviour.m_Started)
				{
					CallMagic(behaviour, "Update");
				}
			}
			RunInvokes();
			foreach (Coroutine coroutine in s_Coroutines.ToArray())
			{
				if (!coroutine.m_Done && IsReady(coroutine))
				{
					Step(coroutine);
				}
			}
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (Runs(behaviour) && behaviour.m_Started)
				{
					CallMagic(behaviour, "LateUpdate");
				}
			}
			foreach (Coroutine coroutine in s_Coroutines.ToArray())
			{
				if (!coroutine.m_Done && coroutine.m_Wait == CoroutineWait.EndOfFrame)
				{
					Step(coroutine);
				}
			}
			RunDestroys();
			PlayerPrefs.Flush();
		}

		public static void RunFrames(int frames, float deltaTime)
		{
			for (int i = 0; i < frames; i++)
			{
				Tick(deltaTime);
			}
		}

		public static bool RunUntil(Func<bool> done, int maxFrames, float deltaTime)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done())
				{
					return true;
				}
				Tick(deltaTime);
			}
			return done();
		}

		public static void Reset()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if ((object)go.m_Transform.m_Parent == null)
				{
					DestroyNow(go);
				}
			}
			foreach (Object asset in s_Assets.ToArray())
			{
				asset.m_Destroyed = true;
			}
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_Assets.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroys.Clear();
			Resources.ClearCache();
			s_Time = 0f;
			s_DeltaTime = 0f;
			s_UnscaledTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_TimeScale = 1f;
			s_FrameCount = 0;
			QuitRequested = false;
			OpenedUrls.Clear();
		}

		public static void Quit()
		{
			if (QuitRequested)
			{
				return;
			}
			QuitRequested = true;
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (Runs(behaviour))
				{
					CallMagic(behaviour, "OnApplicationQuit");
				}
			}
			PlayerPrefs.Save();
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (Runs(behaviour))
				{
					CallMagic(behaviour, "OnApplicationPause", paused);
				}
			}
		}

		public static void Focus(bool focused)
		{
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (Runs(behaviour))
				{
					CallMagic(behaviour, "OnApplicationFocus", focused);
				}
			}
		}

		internal static void Register(GameObject go)
		{
			s_GameObjects.Add(go);
		}

		internal static void RegisterAsset(Object asset)
		{
			s_Assets.Add(asset);
		}

		internal static IEnumerable<Type> TypesOf(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}

		private static bool Runs(MonoBehaviour behaviour)
		{
			return !behaviour.m_Destroyed && behaviour.m_EnableCalled;
		}

		private static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
				{
					if (!behaviour.m_Started && Runs(behaviour))
					{
						behaviour.m_Started = true;
						any = true;
						object result = CallMagic(behaviour, "Start");
						IEnumerator routine = result as IEnumerator;
						if (routine != null && Runs(behaviour))
						{
							StartCoroutine(behaviour, routine, null);
						}
					}
				}
			}
		}

		// ---- components and activation ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return type.IsInstanceOfType(go.m_Transform) ? go.m_Transform : ReplaceTransform(go, type);
			}
			Component component = CreateComponent(go, type);
			RefreshComponent(component);
			return component;
		}

		private static Transform ReplaceTransform(GameObject go, Type type)
		{
			Transform old = go.m_Transform;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.m_GameObject = go;
			t.m_LocalPosition = old.m_LocalPosition;
			t.m_LocalRotation = old.m_LocalRotation;
			t.m_LocalScale = old.m_LocalScale;
			t.m_Parent = old.m_Parent;
			if ((object)old.m_Parent != null)
			{
				List<Transform> siblings = old.m_Parent.m_Children;
				siblings[siblings.IndexOf(old)] = t;
			}
			foreach (Transform child in old.m_Children)
			{
				child.m_Parent = t;
				t.m_Children.Add(child);
			}
			old.m_Destroyed = true;
			go.m_Components[0] = t;
			go.m_Transform = t;
			return t;
		}

		private static Component CreateComponent(GameObject go, Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_GameObject = go;
			FillSerializedFields(component, 0);
			go.m_Components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				s_Behaviours.Add(behaviour);
			}
			return component;
		}

		// As the engine deserializes a component, it leaves no serialized field of a [Serializable] class, array or list null.
		internal static void FillSerializedFields(object target, int depth)
		{
			// Nesting stops after depth 6 here, leaving deeper fields null; Unity's serializer
			// goes down to a depth of ten.
			if (depth > 6)
			{
				return;
			}
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(InstanceMembers))
				{
					if (field.IsInitOnly || field.GetValue(target) != null || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) || field.IsDefined(typeof(NonSerializedAttribute), true))
					{
						continue;
					}
					Type ft = field.FieldType;
					object value = null;
					if (ft.IsArray && ft.GetArrayRank() == 1)
					{
						value = Array.CreateInstance(ft.GetElementType(), 0);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						value = Activator.CreateInstance(ft);
					}
					else if (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						value = Activator.CreateInstance(ft);
						FillSerializedFields(value, depth + 1);
					}
					if (value != null)
					{
						field.SetValue(target, value);
					}
				}
			}
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				RefreshComponent(component);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				RefreshHierarchy(child.m_GameObject);
			}
		}

		internal static void RefreshComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null || behaviour.m_Destroyed || (object)behaviour.m_GameObject == null)
			{
				return;
			}
			GameObject go = behaviour.m_GameObject;
			if (go.activeInHierarchy && !behaviour.m_Awoken)
			{
				behaviour.m_Awoken = true;
				CallMagic(behaviour, "Awake");
			}
			bool shouldRun = !behaviour.m_Destroyed && behaviour.m_Enabled && go.activeInHierarchy;
			if (shouldRun && !behaviour.m_EnableCalled)
			{
				behaviour.m_EnableCalled = true;
				CallMagic(behaviour, "OnEnable");
			}
			else if (!shouldRun && behaviour.m_EnableCalled)
			{
				behaviour.m_EnableCalled = false;
				CallMagic(behaviour, "OnDisable");
			}
			if (!go.activeInHierarchy)
			{
				StopAllCoroutines(behaviour);
			}
		}

		// ---- destroy ----

		private struct PendingDestroy
		{
			public Object Target;
			public float Time;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null || obj.m_Destroyed)
			{
				return;
			}
			s_PendingDestroys.Add(new PendingDestroy { Target = obj, Time = delay > 0f ? s_Time + delay : -1f });
		}

		private static void RunDestroys()
		{
			List<PendingDestroy> due = new List<PendingDestroy>();
			for (int i = 0; i < s_PendingDestroys.Count; i++)
			{
				if (s_PendingDestroys[i].Time <= s_Time)
				{
					due.Add(s_PendingDestroys[i]);
					s_PendingDestroys.RemoveAt(i);
					i--;
				}
			}
			foreach (PendingDestroy pending in due)
			{
				DestroyNow(pending.Target);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				// Destroying a Transform here destroys its whole GameObject; Unity refuses to
				// destroy a Transform and logs an error instead.
				if (component is Transform)
				{
					DestroyGameObject(component.m_GameObject);
					return;
				}
				DestroyComponent(component);
				return;
			}
			obj.m_Destroyed = true;
			s_Assets.Remove(obj);
			CallMagic(obj, "OnDisable");
			CallMagic(obj, "OnDestroy");
		}

		private static void DestroyGameObject(GameObject go)
		{
			List<GameObject> subtree = new List<GameObject>();
			CollectSubtree(go, subtree);
			foreach (GameObject item in subtree)
			{
				foreach (Component component in item.m_Components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && behaviour.m_EnableCalled && !behaviour.m_Destroyed)
					{
						behaviour.m_EnableCalled = false;
						CallMagic(behaviour, "OnDisable");
					}
				}
			}
			foreach (GameObject item in subtree)
			{
				foreach (Component component in item.m_Components.ToArray())
				{
					if (!component.m_Destroyed)
					{
						DestroyComponent(component);
					}
				}
			}
			Transform parent = go.m_Transform.m_Parent;
			if ((object)parent != null)
			{
				parent.m_Children.Remove(go.m_Transform);
			}
			foreach (GameObject item in subtree)
			{
				item.m_Destroyed = true;
				item.m_Transform.m_Destroyed = true;
				s_GameObjects.Remove(item);
			}
		}

		private static void CollectSubtree(GameObject go, List<GameObject> result)
		{
			result.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
			{
				CollectSubtree(child.m_GameObject, result);
			}
		}

		private static void DestroyComponent(Component component)
		{
			if (component is Transform)
			{
				return;
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				if (behaviour.m_EnableCalled)
				{
					behaviour.m_EnableCalled = false;
					CallMagic(behaviour, "OnDisable");
				}
				StopAllCoroutines(behaviour);
				CancelInvoke(behaviour, null);
				if (behaviour.m_Awoken)
				{
					CallMagic(behaviour, "OnDestroy");
				}
				s_Behaviours.Remove(behaviour);
			}
			component.m_Destroyed = true;
			if ((object)component.m_GameObject != null)
			{
				component.m_GameObject.m_Components.Remove(component);
			}
		}

		// ---- find ----

		internal static Object[] FindObjects(Type type, bool firstOnly)
		{
			List<Object> result = new List<Object>();
			if (typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object))
			{
				foreach (GameObject go in s_GameObjects.ToArray())
				{
					if (!go.activeInHierarchy)
					{
						continue;
					}
					if (type.IsInstanceOfType(go))
					{
						result.Add(go);
					}
					foreach (Component component in go.m_Components)
					{
						if (!component.m_Destroyed && type.IsInstanceOfType(component))
						{
							result.Add(component);
							if (firstOnly)
							{
								return result.ToArray();
							}
						}
					}
				}
			}
			else if (type == typeof(GameObject))
			{
				result.AddRange(s_GameObjects.Where(go => go.activeInHierarchy).Cast<Object>());
			}
			else
			{
				result.AddRange(s_Assets.Where(asset => !asset.m_Destroyed && type.IsInstanceOfType(asset)));
			}
			if (firstOnly && result.Count > 1)
			{
				result.RemoveRange(1, result.Count - 1);
			}
			return TypedArray(result, type);
		}

		internal static Object[] TypedArray(List<Object> items, Type type)
		{
			Object[] array = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, items.Count) : new Object[items.Count];
			for (int i = 0; i < items.Count; i++)
			{
				array[i] = items[i];
			}
			return array;
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name == null)
			{
				return null;
			}
			bool rooted = name.StartsWith("/", StringComparison.Ordinal);
			string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				return null;
			}
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
				{
					continue;
				}
				Transform t = go.m_Transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0; i--)
				{
					t = t.m_Parent;
					if ((object)t == null || t.name != parts[i])
					{
						match = false;
						break;
					}
				}
				if (match && (!rooted || (object)t.m_Parent == null))
				{
					return go;
				}
			}
			return null;
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.m_Destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Component originalComponent = original as Component;
			GameObject source = originalComponent != null ? originalComponent.m_GameObject : original as GameObject;
			if ((object)source == null)
			{
				return CloneAsset(original);
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
			GameObject clone = CloneHierarchy(source, map);
			foreach (KeyValuePair<object, object> pair in map.ToArray())
			{
				Component from = pair.Key as Component;
				if (from != null)
				{
					CopyComponent(from, (Component)pair.Value, map);
				}
			}
			clone.name = source.name + "(Clone)";
			Transform t = clone.m_Transform;
			if ((object)parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			if (hasPose)
			{
				t.position = position;
				t.rotation = rotation;
			}
			else if ((object)parent != null && worldStays)
			{
				t.position = source.m_Transform.position;
				t.rotation = source.m_Transform.rotation;
			}
			RefreshHierarchy(clone);
			return originalComponent != null ? (Object)map[originalComponent] : clone;
		}

		private static Object CloneAsset(Object original)
		{
			Object copy;
			Material material = original as Material;
			if (material != null)
			{
				copy = new Material(material);
			}
			else if (original is ScriptableObject)
			{
				copy = (Object)Activator.CreateInstance(original.GetType(), true);
				Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
				map[original] = copy;
				foreach (FieldInfo field in SerializedFields(original.GetType()))
				{
					field.SetValue(copy, CopyValue(field.GetValue(original), map, 0));
				}
				RegisterAsset(copy);
			}
			else
			{
				copy = original.CloneShallow();
			}
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name);
			if (source.m_Transform.GetType() != typeof(Transform))
			{
				ReplaceTransform(clone, source.m_Transform.GetType());
			}
			map[source] = clone;
			map[source.m_Transform] = clone.m_Transform;
			clone.m_ActiveSelf = source.m_ActiveSelf;
			clone.layer = source.layer;
			clone.tag = source.tag;
			clone.hideFlags = source.hideFlags;
			clone.m_Transform.m_LocalPosition = source.m_Transform.m_LocalPosition;
			clone.m_Transform.m_LocalRotation = source.m_Transform.m_LocalRotation;
			clone.m_Transform.m_LocalScale = source.m_Transform.m_LocalScale;
			foreach (Component component in source.m_Components)
			{
				if (component is Transform || component.m_Destroyed)
				{
					continue;
				}
				Component copy = CreateComponent(clone, component.GetType());
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null)
				{
					((Behaviour)copy).m_Enabled = behaviour.m_Enabled;
				}
				copy.hideFlags = component.hideFlags;
				map[component] = copy;
			}
			foreach (Transform child in source.m_Transform.m_Children)
			{
				GameObject childClone = CloneHierarchy(child.m_GameObject, map);
				childClone.m_Transform.m_Parent = clone.m_Transform;
				clone.m_Transform.m_Children.Add(childClone.m_Transform);
			}
			return clone;
		}

		private static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
		{
			foreach (FieldInfo field in SerializedFields(from.GetType()))
			{
				field.SetValue(to, CopyValue(field.GetValue(from), map, 0));
			}
		}

		private static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (s_SerializedFields.TryGetValue(type, out fields))
			{
				return fields;
			}
			List<FieldInfo> result = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
				foreach (FieldInfo field in t.GetFields(InstanceMembers))
				{
					if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					if (engineType || ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializable(field.FieldType)))
					{
						result.Add(field);
					}
				}
			}
			fields = result.ToArray();
			s_SerializedFields[type] = fields;
			return fields;
		}

		private static bool IsSerializable(Type type)
		{
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(type.GetGenericArguments()[0]);
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal))
			{
				return type.IsValueType || IsSerializableType(type);
			}
			return IsSerializableType(type) && !type.IsInterface && !type.IsAbstract && !type.IsGenericType;
		}

		private static bool IsSerializableType(Type type)
		{
#pragma warning disable SYSLIB0050
			return type.IsSerializable;
#pragma warning restore SYSLIB0050
		}

		private static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string)
			{
				return value;
			}
			Object unityObject = value as Object;
			if ((object)unityObject != null)
			{
				object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : value;
			}
			if (depth > 10)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in source)
				{
					copy.Add(CopyValue(item, map, depth + 1));
				}
				return copy;
			}
			if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal))
			{
				return value;
			}
			if (!IsSerializableType(type))
			{
				return value;
			}
			object result = type.IsValueType ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
			if (!type.IsValueType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				result = Activator.CreateInstance(type, true);
			}
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(InstanceMembers))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					object fieldValue = field.GetValue(value);
					bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly && IsSerializable(field.FieldType);
					field.SetValue(result, serialized ? CopyValue(fieldValue, map, depth + 1) : fieldValue);
				}
			}
			return result;
		}

		private sealed class ReferenceComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();

			public new bool Equals(object x, object y)
			{
				return ReferenceEquals(x, y);
			}

			public int GetHashCode(object obj)
			{
				return RuntimeHelpers.GetHashCode(obj);
			}
		}

		// ---- magic methods and messages ----

		private static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				s_Methods[type] = byName;
			}
			MethodInfo[] methods;
			if (!byName.TryGetValue(name, out methods))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				{
					foreach (MethodInfo method in t.GetMethods(InstanceMembers))
					{
						if (method.Name == name && !method.IsGenericMethodDefinition && !found.Any(m => m.GetBaseDefinition() == method.GetBaseDefinition()))
						{
							found.Add(method);
						}
					}
				}
				methods = found.ToArray();
				byName[name] = methods;
			}
			return methods;
		}

		private static MethodInfo FindMethod(Type type, string name, object argument, bool hasArgument)
		{
			MethodInfo[] methods = Methods(type, name);
			if (hasArgument)
			{
				foreach (MethodInfo method in methods)
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 1 && (argument == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(argument)))
					{
						return method;
					}
				}
			}
			foreach (MethodInfo method in methods)
			{
				if (method.GetParameters().Length == 0)
				{
					return method;
				}
			}
			return null;
		}

		internal static object CallMagic(Object target, string name)
		{
			MethodInfo method = FindMethod(target.GetType(), name, null, false);
			return method != null ? Call(target, method, null) : null;
		}

		internal static object CallMagic(Object target, string name, object argument)
		{
			MethodInfo method = FindMethod(target.GetType(), name, argument, true);
			if (method == null)
			{
				return null;
			}
			return Call(target, method, method.GetParameters().Length == 1 ? new[] { argument } : null);
		}

		private static object Call(object target, MethodInfo method, object[] arguments)
		{
			try
			{
				return method.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static bool SendMessageTo(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (Component component in go.m_Components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour == null || behaviour.m_Destroyed)
				{
					continue;
				}
				MethodInfo method = FindMethod(behaviour.GetType(), methodName, value, true);
				if (method != null)
				{
					received = true;
					Call(behaviour, method, method.GetParameters().Length == 1 ? new[] { value } : null);
				}
			}
			return received;
		}

		internal static IEnumerator CallForRoutine(MonoBehaviour behaviour, string methodName, object value)
		{
			MethodInfo method = FindMethod(behaviour.GetType(), methodName, value, value != null);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				return null;
			}
			return Call(behaviour, method, method.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if ((object)owner.m_GameObject != null && !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		private static bool IsReady(Coroutine coroutine)
		{
			if (coroutine.m_YieldFrame >= s_FrameCount)
			{
				return false;
			}
			switch (coroutine.m_Wait)
			{
				case CoroutineWait.NextFrame:
					return true;
				case CoroutineWait.Seconds:
					return s_Time >= coroutine.m_ResumeTime;
				case CoroutineWait.Operation:
					return coroutine.m_WaitingOp.isDone;
				default:
					return false;
			}
		}

		private static void Step(Coroutine coroutine)
		{
			while (!coroutine.m_Done)
			{
				bool moved;
				try
				{
					moved = coroutine.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					moved = false;
				}
				if (coroutine.m_Done)
				{
					return;
				}
				if (!moved)
				{
					Finish(coroutine);
					return;
				}
				if (!Schedule(coroutine, coroutine.m_Routine.Current))
				{
					return;
				}
			}
		}

		private static bool Schedule(Coroutine coroutine, object current)
		{
			coroutine.m_YieldFrame = s_FrameCount;
			coroutine.m_WaitingOn = null;
			coroutine.m_WaitingOp = null;
			WaitForSeconds seconds = current as WaitForSeconds;
			if (seconds != null)
			{
				coroutine.m_Wait = CoroutineWait.Seconds;
				coroutine.m_ResumeTime = s_Time + seconds.m_Seconds;
				return false;
			}
			if (current is WaitForEndOfFrame)
			{
				coroutine.m_Wait = CoroutineWait.EndOfFrame;
				return false;
			}
			Coroutine other = current as Coroutine;
			if (other == null)
			{
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					other = new Coroutine { m_Owner = coroutine.m_Owner, m_Routine = nested };
					s_Coroutines.Add(other);
					Step(other);
				}
			}
			if (other != null)
			{
				if (other.m_Done)
				{
					return true;
				}
				coroutine.m_Wait = CoroutineWait.Coroutine;
				coroutine.m_WaitingOn = other;
				other.m_Waiters.Add(coroutine);
				return false;
			}
			AsyncOperation operation = current as AsyncOperation;
			if (operation != null && !operation.isDone)
			{
				coroutine.m_Wait = CoroutineWait.Operation;
				coroutine.m_WaitingOp = operation;
				return false;
			}
			coroutine.m_Wait = CoroutineWait.NextFrame;
			return false;
		}

		private static void Finish(Coroutine coroutine)
		{
			coroutine.m_Done = true;
			s_Coroutines.Remove(coroutine);
			Coroutine[] waiters = coroutine.m_Waiters.ToArray();
			coroutine.m_Waiters.Clear();
			foreach (Coroutine waiter in waiters)
			{
				if (!waiter.m_Done && waiter.m_WaitingOn == coroutine)
				{
					waiter.m_WaitingOn = null;
					Step(waiter);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine, string methodName)
		{
			foreach (Coroutine item in s_Coroutines.ToArray())
			{
				if (item.m_Owner != owner)
				{
					continue;
				}
				if ((coroutine != null && item == coroutine) || (routine != null && item.m_Routine == routine) || (methodName != null && item.m_MethodName == methodName))
				{
					item.m_Done = true;
					s_Coroutines.Remove(item);
				}
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine item in s_Coroutines.ToArray())
			{
				if ((object)item.m_Owner == (object)owner)
				{
					item.m_Done = true;
					s_Coroutines.Remove(item);
				}
			}
		}

		// ---- invoke ----

		private sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string MethodName;
			public float Time;
			public float RepeatRate;
			public bool Cancelled;
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, MethodName = methodName, Time = s_Time + time, RepeatRate = repeatRate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry entry in s_Invokes.ToArray())
			{
				if ((object)entry.Owner == (object)owner && (methodName == null || entry.MethodName == methodName))
				{
					entry.Cancelled = true;
					s_Invokes.Remove(entry);
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			return s_Invokes.Any(entry => (object)entry.Owner == (object)owner && (methodName == null || entry.MethodName == methodName));
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry entry in s_Invokes.ToArray())
			{
				if (entry.Cancelled || entry.Time > s_Time)
				{
					continue;
				}
				if (entry.Owner.m_Destroyed)
				{
					s_Invokes.Remove(entry);
					continue;
				}
				if (entry.RepeatRate > 0f)
				{
					entry.Time += entry.RepeatRate;
					if (entry.Time < s_Time)
					{
						entry.Time = s_Time + entry.RepeatRate;
					}
				}
				else
				{
					s_Invokes.Remove(entry);
				}
				if (entry.Owner.m_GameObject == null || entry.Owner.m_GameObject.activeInHierarchy)
				{
					CallMagic(entry.Owner, entry.MethodName);
				}
			}
		}
	}
}
