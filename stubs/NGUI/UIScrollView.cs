// Stands in for NGUI's UIScrollView: moves its panel's content by drags and scrolls, keeping it within
// the clip region.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public float scrollWheelFactor = 0.25f;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	bool mPressed = false;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	public bool isDragging
	{
		get { return mPressed && UICamera.currentTouch != null && UICamera.currentTouch.dragStarted; }
	}

	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	bool canMoveHorizontally
	{
		get
		{
			return movement == Movement.Horizontal || movement == Movement.Unrestricted;
		}
	}

	public bool canMoveVertically
	{
		get
		{
			return movement == Movement.Vertical || movement == Movement.Unrestricted;
		}
	}

	public bool RestrictWithinBounds(bool instant)
	{
		return RestrictWithinBounds(instant, true, true);
	}

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		UIPanel p = panel;
		if (p == null)
			return false;

		Bounds b = bounds;
		Vector4 cr = p.finalClipRegion;
		Vector2 half = new Vector2(cr.z * 0.5f, cr.w * 0.5f);
		Vector2 minArea = new Vector2(cr.x - half.x, cr.y - half.y);
		Vector2 maxArea = new Vector2(cr.x + half.x, cr.y + half.y);
		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			minArea += p.clipSoftness;
			maxArea -= p.clipSoftness;
		}
		Vector2 constraint = NGUIMath.ConstrainRect(new Vector2(b.min.x, b.min.y), new Vector2(b.max.x, b.max.y), minArea, maxArea);

		if (!horizontal)
			constraint.x = 0f;
		if (!vertical)
			constraint.y = 0f;

		if (constraint.sqrMagnitude > 0.1f)
		{
			if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			{
				Vector3 pos = transform.localPosition + new Vector3(constraint.x, constraint.y, 0f);
				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
				SpringPanel.Begin(gameObject, pos, 8f);
			}
			else
			{
				MoveRelative(new Vector3(constraint.x, constraint.y, 0f));
			}
			return true;
		}
		return false;
	}

	void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null)
			sp.enabled = false;
	}

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null)
			return;
		DisableSpring();

		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y)
			return;

		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;

		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x;
			right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y;
			top += p.clipSoftness.y;
		}

		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);

		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally)
				pos.x += clip.x - ox;
			if (canMoveVertically)
				pos.y += clip.y - oy;
			transform.localPosition = pos;
		}

		if (canMoveHorizontally)
			clip.x = ox;
		if (canMoveVertically)
			clip.y = oy;

		Vector4 cr = p.baseClipRegion;
		p.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
	}

	public void ResetPosition()
	{
		if (!NGUITools.GetActive(this))
			return;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	public void UpdatePosition()
	{
		// The position follows the scroll bars; the stand-in has none, so it stays where it is.
	}

	void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
	}

	public void Press(bool pressed)
	{
		if (!enabled || !NGUITools.GetActive(gameObject))
			return;
		mPressed = pressed;
		if (pressed)
		{
			DisableSpring();
		}
		else if (restrictWithinPanel)
		{
			RestrictWithinBounds(dragEffect == DragEffect.None);
		}
	}

	/// <summary>
	/// This stub moves by the touch's screen delta times the root's pixelSizeAdjustment, with no
	/// momentum; NGUI projects the touch onto a plane and keeps momentum going after release.
	/// </summary>
	public void Drag()
	{
		if (!enabled || !mPressed || UICamera.currentTouch == null)
			return;
		UIRoot rt = NGUITools.FindInParents<UIRoot>(gameObject);
		float adjustment = rt != null ? rt.pixelSizeAdjustment : 1f;
		Vector2 delta = UICamera.currentTouch.delta * adjustment;
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally)
			offset.x = delta.x;
		if (canMoveVertically)
			offset.y = delta.y;
		MoveRelative(offset);
	}

	/// <summary>
	/// This stub moves at once: delta 1 with factor 0.25 gives -50, so the content shifts 50 down.
	/// NGUI adds the wheel to momentum that is spent over later frames.
	/// </summary>
	public void Scroll(float delta)
	{
		if (!enabled || !NGUITools.GetActive(gameObject) || scrollWheelFactor == 0f)
			return;
		DisableSpring();
		float amount = -delta * scrollWheelFactor * 200f;
		Vector3 offset = Vector3.zero;
		if (canMoveVertically)
			offset.y = amount;
		else if (canMoveHorizontally)
			offset.x = -amount;
		MoveRelative(offset);
	}
}
