// Stands in for NGUI's UIRoot: the top of a UI hierarchy, scaling it to the chosen virtual height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles,
	}

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	Scaling activeScaling
	{
		get
		{
			if (scalingStyle == Scaling.ConstrainedOnMobiles)
				return Application.isMobilePlatform ? Scaling.Constrained : Scaling.Flexible;
			return scalingStyle;
		}
	}

	int activeHeight
	{
		get
		{
			if (activeScaling == Scaling.Flexible)
			{
				int height = Screen.height;
				if (height < minimumHeight)
					return minimumHeight;
				if (height > maximumHeight)
					return maximumHeight;
				return Mathf.Max(height, 2);
			}
			// Constrained always gives manualHeight here; NGUI can also fit to a manual width and
			// the screen's aspect, which this stub lacks.
			return manualHeight;
		}
	}

	public float pixelSizeAdjustment
	{
		get { return GetPixelSizeAdjustment(Screen.height); }
	}

	float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		if (activeScaling == Scaling.Constrained)
			return (float)activeHeight / height;
		if (height < minimumHeight)
			return (float)minimumHeight / height;
		if (height > maximumHeight)
			return (float)maximumHeight / height;
		return 1f;
	}

	public void UpdateScale()
	{
		float calcActiveHeight = activeHeight;
		if (calcActiveHeight > 0f)
		{
			float size = 2f / calcActiveHeight;
			Vector3 ls = transform.localScale;
			if (ls.x != size || ls.y != size || ls.z != size)
				transform.localScale = new Vector3(size, size, size);
		}
	}

	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in list.ToArray())
		{
			if (root != null)
				root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this))
			list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	protected virtual void Start()
	{
		UpdateScale();
	}

	protected virtual void Update()
	{
		UpdateScale();
	}
}
