// Stands in for NGUI's UIToggle: an on/off switch; a click flips it and toggles of one group exclude each other.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public int group = 0;

	[HideInInspector] [SerializeField] bool startsActive = false;

	bool mIsActive = true;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
				startsActive = value;
			else if (group == 0 || value)
				Set(value);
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
		mStarted = true;
		mIsActive = startsActive;
	}

	protected virtual void OnClick()
	{
		if (enabled)
			value = !value;
	}

	/// <summary>
	/// This stub only changes the flag; NGUI's toggle also updates its check sprite and fires its
	/// onChange delegates.
	/// </summary>
	void Set(bool state)
	{
		if (mIsActive == state)
			return;

		if (group != 0 && state)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != this && other.group == group)
					other.Set(false);
			}
		}
		mIsActive = state;
	}
}
