// Stands in for NGUI's UIProgressBar: a value from 0 to 1 shown by the fill of its foreground widget.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	[HideInInspector] [SerializeField] protected UIWidget mFG;
	[HideInInspector] [SerializeField] [Range(0f, 1f)] protected float mValue = 1f;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public UIWidget foregroundWidget
	{
		get { return mFG; }
		set
		{
			if (mFG != value)
			{
				mFG = value;
				ForceUpdate();
			}
		}
	}

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val)
				return;
			mValue = val;
			ForceUpdate();
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	public void ForceUpdate()
	{
		UIBasicSprite sprite = mFG as UIBasicSprite;
		if (sprite != null)
			sprite.fillAmount = mValue;
		else if (mFG != null)
			mFG.drawRegion = new Vector4(0f, 0f, mValue, 1f);
	}

	protected virtual void Start()
	{
		ForceUpdate();
	}
}
