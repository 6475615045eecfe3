// Stands in for NGUI's NGUIMath: pivot offsets, widget bounds, rectangle constraints and overlay positions.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIMath
{
	internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom)
			v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
			v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right)
			v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
			v.y = 1f;
		return v;
	}

	static void CollectWidgets(Transform t, bool considerInactive, bool considerChildren, List<UIWidget> result)
	{
		if (!considerInactive && !t.gameObject.activeSelf)
			return;
		UIWidget w = t.gameObject.GetComponent<UIWidget>();
		if (w != null && (considerInactive || w.enabled))
			result.Add(w);
		if (!considerChildren)
			return;
		for (int i = 0; i < t.childCount; ++i)
			CollectWidgets(t.GetChild(i), considerInactive, true, result);
	}

	static Bounds CalculateBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
	{
		if (content == null)
			return new Bounds(Vector3.zero, Vector3.zero);

		List<UIWidget> widgets = new List<UIWidget>();
		CollectWidgets(content, considerInactive, considerChildren, widgets);

		bool any = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		foreach (UIWidget w in widgets)
		{
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 v = relativeTo != null ? relativeTo.InverseTransformPoint(corner) : corner;
				if (!any)
				{
					min = v;
					max = v;
					any = true;
				}
				else
				{
					min = Vector3.Min(min, v);
					max = Vector3.Max(max, v);
				}
			}
		}
		if (!any)
		{
			Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(content.position) : content.position;
			return new Bounds(p, Vector3.zero);
		}
		Bounds b = new Bounds(min, Vector3.zero);
		b.Encapsulate(max);
		return b;
	}

	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return CalculateBounds(null, trans, false, true);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateBounds(trans, trans, false, true);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return CalculateBounds(trans, trans, considerInactive, true);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateBounds(relativeTo, content, false, true);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren = true)
	{
		return CalculateBounds(relativeTo, content, considerInactive, considerChildren);
	}

	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;

		float contentX = maxRect.x - minRect.x;
		float contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x;
		float areaY = maxArea.y - minArea.y;

		if (contentX > areaX)
		{
			float diff = contentX - areaX;
			minArea.x -= diff;
			maxArea.x += diff;
		}
		if (contentY > areaY)
		{
			float diff = contentY - areaY;
			minArea.y -= diff;
			maxArea.y += diff;
		}

		if (minRect.x < minArea.x)
			offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x)
			offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y)
			offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y)
			offset.y -= maxRect.y - maxArea.y;
		return offset;
	}

	public static void OverlayPosition(Transform trans, Vector3 worldPos, Camera worldCam, Camera myCam)
	{
		worldPos = worldCam.WorldToViewportPoint(worldPos);
		worldPos = myCam.ViewportToWorldPoint(worldPos);
		Transform parent = trans.parent;
		trans.localPosition = parent != null ? parent.InverseTransformPoint(worldPos) : worldPos;
	}

	public static void OverlayPosition(Transform trans, Transform target)
	{
		Camera myCam = NGUITools.FindCameraForLayer(trans.gameObject.layer);
		Camera worldCam = NGUITools.FindCameraForLayer(target.gameObject.layer);
		if (myCam != null && worldCam != null)
			OverlayPosition(trans, target.position, worldCam, myCam);
	}

	public static Vector2 ScreenToParentPixels(Vector2 pos, Transform relativeTo)
	{
		int layer = relativeTo.gameObject.layer;
		if (relativeTo.parent != null)
			relativeTo = relativeTo.parent;
		// NGUI logs a warning when no camera draws this layer; here pos comes back unchanged
		// without one.
		Camera cam = NGUITools.FindCameraForLayer(layer);
		if (cam == null)
			return pos;
		Vector3 wp = cam.ScreenToWorldPoint(pos);
		return relativeTo != null ? relativeTo.InverseTransformPoint(wp) : wp;
	}

	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		if (deltaTime > 1f)
			deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float t = 1f - Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
		return from + (to - from) * t;
	}
}
