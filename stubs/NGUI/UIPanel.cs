// Stands in for NGUI's UIPanel: the widget container with its depth, alpha and clip region. Nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	[HideInInspector] [SerializeField] float mAlpha = 1f;
	[HideInInspector] [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[HideInInspector] [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[HideInInspector] [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[HideInInspector] [SerializeField] int mDepth = 0;
	[HideInInspector] [SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mAlpha != val)
			{
				mAlpha = val;
				SetDirty();
			}
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			// Stores the depth only; NGUI's UIPanel also re-sorts its list of panels so draw order
			// follows the new depth.
			mDepth = value;
		}
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set
		{
			if (mClipping != value)
			{
				mClipping = value;
				SetDirty();
			}
		}
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset != value)
			{
				mClipOffset = value;
				SetDirty();
			}
		}
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set
		{
			if (mClipRange != value)
			{
				mClipRange = value;
				SetDirty();
			}
		}
	}

	internal Vector2 clipSoftness
	{
		get { return mClipSoftness; }
	}

	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			if (mClipping != UIDrawCall.Clipping.None)
				return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
			return new Vector4(0f, 0f, size.x, size.y);
		}
	}

	protected override Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z;
			float y0 = cr.y - 0.5f * cr.w;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			return new Vector3[]
			{
				new Vector3(x0, y0),
				new Vector3(x0, y1),
				new Vector3(x1, y1),
				new Vector3(x1, y0),
			};
		}
	}

	Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None)
			return new Vector2(mClipRange.z, mClipRange.w);
		UIRoot rt = root;
		float adjustment = rt != null ? rt.pixelSizeAdjustment : 1f;
		return NGUITools.screenSize * adjustment;
	}

	public bool IsVisible(Vector3 worldPos)
	{
		if (mAlpha < 0.001f)
			return false;
		if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip)
			return true;
		Vector3[] corners = worldCorners;
		Vector3 bl = corners[0];
		Vector3 tr = corners[2];
		return worldPos.x >= Mathf.Min(bl.x, tr.x) && worldPos.x <= Mathf.Max(bl.x, tr.x) &&
			worldPos.y >= Mathf.Min(bl.y, tr.y) && worldPos.y <= Mathf.Max(bl.y, tr.y);
	}

	public void SetDirty()
	{
		mChanged = true;
		Invalidate(true);
	}

	/// <summary>
	/// Empty here, so anchors never move the clip region, as they do in NGUI's UIPanel when
	/// clipping is on.
	/// </summary>
	protected override void OnAnchor()
	{
	}
}
