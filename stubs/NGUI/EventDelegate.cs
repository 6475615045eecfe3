// Stands in for NGUI's EventDelegate: a callback given as a delegate or as a target and a method name.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	Callback mCachedCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
		if (call != null)
		{
			mTarget = call.Target as MonoBehaviour;
			mMethodName = call.Method.Name;
		}
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public MonoBehaviour target
	{
		get { return mTarget; }
		set { mTarget = value; mCachedCallback = null; }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { mMethodName = value; mCachedCallback = null; }
	}

	public bool Execute()
	{
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
			return false;
		MethodInfo method = mTarget.GetType().GetMethod(mMethodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method == null)
			return false;
		mCachedCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, method);
		mCachedCallback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null)
				del.Execute();
		}
	}

	/// <summary>
	/// NGUI skips a callback the list already holds; this one appends it again, so adding it twice
	/// runs it twice.
	/// </summary>
	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (list != null)
			list.Add(new EventDelegate(callback));
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
			return;
		list.Clear();
		list.Add(new EventDelegate(callback));
	}
}
