// Stands in for NGUI's UIBasicSprite: the sprite widget's fill and flip settings.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	[Range(0f, 1f)]
	[HideInInspector] [SerializeField] protected float mFillAmount = 1.0f;
	[HideInInspector] [SerializeField] protected Flip mFlip = Flip.Nothing;

	public Flip flip
	{
		get { return mFlip; }
		set
		{
			if (mFlip != value)
			{
				mFlip = value;
				MarkAsChanged();
			}
		}
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mFillAmount != val)
			{
				mFillAmount = val;
				mChanged = true;
			}
		}
	}
}
