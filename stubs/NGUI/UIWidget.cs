// Stands in for NGUI's UIWidget: a rectangle with a pivot, a size, a depth and a colour. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[HideInInspector] [SerializeField] protected Color mColor = Color.white;
	[HideInInspector] [SerializeField] protected Pivot mPivot = Pivot.Center;
	[HideInInspector] [SerializeField] protected int mWidth = 100;
	[HideInInspector] [SerializeField] protected int mHeight = 100;
	[HideInInspector] [SerializeField] protected int mDepth = 0;

	[System.NonSerialized] public UIDrawCall drawCall;

	Texture mWidgetTexture;
	Material mWidgetMaterial;
	Shader mWidgetShader;

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				Invalidate(true);
			}
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			if (mColor.a != value)
			{
				mColor.a = value;
				Invalidate(true);
			}
		}
	}

	public int width
	{
		get { return mWidth; }
		// This stub only clamps to 2 and keeps the position; NGUI also honours the aspect-ratio
		// setting and keeps an anchored widget's edges in place.
		set
		{
			if (mWidth != value)
			{
				mWidth = Mathf.Max(value, 2);
				MarkAsChanged();
			}
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			if (mHeight != value)
			{
				mHeight = Mathf.Max(value, 2);
				MarkAsChanged();
			}
		}
	}

	public int depth
	{
		get { return mDepth; }
		// This stub only stores the value; NGUI's setter also removes the widget from its panel
		// and adds it back so the draw order follows the new depth.
		set
		{
			mDepth = value;
		}
	}

	protected Vector2 pivotOffset
	{
		get { return NGUIMath.GetPivotOffset(mPivot); }
	}

	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	protected override Vector3[] localCorners
	{
		get
		{
			Vector4 d = drawingDimensions;
			return new Vector3[]
			{
				new Vector3(d.x, d.y),
				new Vector3(d.x, d.w),
				new Vector3(d.z, d.w),
				new Vector3(d.z, d.y),
			};
		}
	}

	public virtual Texture mainTexture
	{
		get { return mWidgetTexture; }
		set { mWidgetTexture = value; }
	}

	public virtual Material material
	{
		get { return mWidgetMaterial; }
		set { mWidgetMaterial = value; }
	}

	public virtual Shader shader
	{
		get { return mWidgetShader; }
		set { mWidgetShader = value; }
	}

	internal void SetRect(float x, float y, float width, float height)
	{
		Vector2 po = pivotOffset;
		float fx = Mathf.Lerp(x, x + width, po.x);
		float fy = Mathf.Lerp(y, y + height, po.y);
		Transform t = transform;
		Vector3 pos = t.localPosition;
		pos.x = Mathf.Floor(fx + 0.5f);
		pos.y = Mathf.Floor(fy + 0.5f);
		t.localPosition = pos;
		SetDimensions(Mathf.FloorToInt(width + 0.5f), Mathf.FloorToInt(height + 0.5f));
	}

	void SetDimensions(int w, int h)
	{
		mWidth = Mathf.Max(w, 2);
		mHeight = Mathf.Max(h, 2);
		MarkAsChanged();
	}

	public virtual void MarkAsChanged()
	{
		mChanged = true;
	}

	public virtual void RemoveFromPanel()
	{
		drawCall = null;
		mChanged = true;
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}

	protected override void OnAnchor()
	{
		Transform parentTrans = transform.parent;
		Vector3 pos = transform.localPosition;
		Vector2 pvt = pivotOffset;

		float lt = pos.x - pvt.x * mWidth;
		float rt = lt + mWidth;
		float bt = pos.y - pvt.y * mHeight;
		float tt = bt + mHeight;

		Vector3[] sides = GetTargetSides(leftAnchor, parentTrans);
		if (sides != null)
			lt = Mathf.Lerp(sides[0].x, sides[2].x, leftAnchor.relative) + leftAnchor.absolute;
		else if (leftAnchor.target != null)
			lt = GetLocalPos(leftAnchor, parentTrans).x + leftAnchor.absolute;

		sides = GetTargetSides(rightAnchor, parentTrans);
		if (sides != null)
			rt = Mathf.Lerp(sides[0].x, sides[2].x, rightAnchor.relative) + rightAnchor.absolute;
		else if (rightAnchor.target != null)
			rt = GetLocalPos(rightAnchor, parentTrans).x + rightAnchor.absolute;

		sides = GetTargetSides(bottomAnchor, parentTrans);
		if (sides != null)
			bt = Mathf.Lerp(sides[3].y, sides[1].y, bottomAnchor.relative) + bottomAnchor.absolute;
		else if (bottomAnchor.target != null)
			bt = GetLocalPos(bottomAnchor, parentTrans).y + bottomAnchor.absolute;

		sides = GetTargetSides(topAnchor, parentTrans);
		if (sides != null)
			tt = Mathf.Lerp(sides[3].y, sides[1].y, topAnchor.relative) + topAnchor.absolute;
		else if (topAnchor.target != null)
			tt = GetLocalPos(topAnchor, parentTrans).y + topAnchor.absolute;

		Vector3 newPos = new Vector3(Mathf.Lerp(lt, rt, pvt.x), Mathf.Lerp(bt, tt, pvt.y), pos.z);
		int w = Mathf.Max(Mathf.FloorToInt(rt - lt + 0.5f), 2);
		int h = Mathf.Max(Mathf.FloorToInt(tt - bt + 0.5f), 2);

		if (pos != newPos)
			transform.localPosition = newPos;
		if (mWidth != w || mHeight != h)
		{
			mWidth = w;
			mHeight = h;
			MarkAsChanged();
		}
	}
}
