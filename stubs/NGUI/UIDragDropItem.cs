// Stands in for NGUI's UIDragDropItem: an object that can be dragged by press events and dropped on another.
using System.Collections;
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction
	{
		None,
		Horizontal,
		Vertical,
		PressAndHold,
	}

	public Restriction restriction = Restriction.None;
	public float pressAndHoldDelay = 1f;

	protected Transform mParent;
	protected UIRoot mRoot;
	protected UIGrid mGrid;
	protected UITable mTable;
	protected float mDragStartTime = 0f;
	protected bool mPressed = false;
	protected bool mDragging = false;
	protected UICamera.MouseOrTouch mTouch;

	protected Transform mTrans
	{
		get { return transform; }
	}

	protected virtual void OnEnable()
	{
		mPressed = false;
		mDragging = false;
		mTouch = null;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			mTouch = UICamera.currentTouch;
			mDragStartTime = RealTime.time + pressAndHoldDelay;
			mPressed = true;
		}
		else
		{
			mPressed = false;
			mTouch = null;
		}
	}

	protected virtual void Update()
	{
		if (restriction == Restriction.PressAndHold && mPressed && !mDragging && mDragStartTime < RealTime.time)
			StartDragging();
	}

	protected virtual void OnDragStart()
	{
		if (!enabled || mTouch != UICamera.currentTouch)
			return;

		if (restriction != Restriction.None)
		{
			Vector2 delta = mTouch != null ? mTouch.totalDelta : Vector2.zero;
			if (restriction == Restriction.Horizontal && Mathf.Abs(delta.x) < Mathf.Abs(delta.y))
				return;
			if (restriction == Restriction.Vertical && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
				return;
			if (restriction == Restriction.PressAndHold)
				return;
		}
		StartDragging();
	}

	protected virtual void StartDragging()
	{
		if (mDragging)
			return;
		mDragging = true;
		OnDragDropStart();
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (!mDragging || !enabled || mTouch != UICamera.currentTouch)
			return;
		float adjustment = mRoot != null ? mRoot.pixelSizeAdjustment : 1f;
		OnDragDropMove(delta * adjustment);
	}

	protected virtual void OnDragEnd()
	{
		if (!enabled || mTouch != UICamera.currentTouch)
			return;
		StopDragging(UICamera.hoveredObject);
	}

	void StopDragging(GameObject go)
	{
		if (mDragging)
		{
			mDragging = false;
			OnDragDropRelease(go);
		}
	}

	void SetColliderEnabled(bool on)
	{
		Collider2D c2d = GetComponent<Collider2D>();
		if (c2d != null)
		{
			c2d.enabled = on;
			return;
		}
		Collider c = GetComponent<Collider>();
		if (c != null)
			c.enabled = on;
	}

	protected virtual void OnDragDropStart()
	{
		UIDragScrollView dragScrollView = GetComponent<UIDragScrollView>();
		if (dragScrollView != null)
			dragScrollView.enabled = false;
		SetColliderEnabled(false);

		// The item stays under this parent while dragged; NGUI's version moves it under the
		// UIDragDropRoot, if one exists, for the drag.
		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);

		Vector3 pos = mTrans.localPosition;
		pos.z = 0f;
		mTrans.localPosition = pos;

		TweenPosition tp = GetComponent<TweenPosition>();
		if (tp != null)
			tp.enabled = false;
		SpringPosition sp = GetComponent<SpringPosition>();
		if (sp != null)
			sp.enabled = false;

		NGUITools.MarkParentAsChanged(gameObject);
		if (mTable != null)
			mTable.repositionNow = true;
		if (mGrid != null)
			mGrid.repositionNow = true;
	}

	protected virtual void OnDragDropMove(Vector2 delta)
	{
		mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	/// <summary>
	/// surface is not used here: the item always goes back to its old parent, where NGUI's version
	/// reparents it into a UIDragDropContainer found above surface.
	/// </summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		SetColliderEnabled(true);
		mTrans.parent = mParent;

		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);

		if (GetComponent<UIDragScrollView>() != null)
			StartCoroutine(EnableDragScrollView());

		NGUITools.MarkParentAsChanged(gameObject);
		if (mTable != null)
			mTable.repositionNow = true;
		if (mGrid != null)
			mGrid.repositionNow = true;
	}

	protected IEnumerator EnableDragScrollView()
	{
		yield return new WaitForEndOfFrame();
		UIDragScrollView dragScrollView = GetComponent<UIDragScrollView>();
		if (dragScrollView != null)
			dragScrollView.enabled = true;
	}
}
