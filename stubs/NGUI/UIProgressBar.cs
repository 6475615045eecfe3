// Stands in for NGUI's UIProgressBar: a value from 0 to 1 shown by the fill of its foreground sprite.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	[HideInInspector] [SerializeField] protected UIWidget mFG;
	[HideInInspector] [SerializeField] [Range(0f, 1f)] protected float mValue = 1f;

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
			if (mValue != val)
			{
				mValue = val;
				ForceUpdate();
			}
		}
	}

	void ForceUpdate()
	{
		UIBasicSprite sprite = mFG as UIBasicSprite;
		if (sprite != null)
			sprite.fillAmount = mValue;
	}

	protected virtual void Start()
	{
		ForceUpdate();
	}
}
