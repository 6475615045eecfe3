// Stands in for NGUI's UIDragScrollView: forwards presses, drags and scrolls on its object to a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView target
	{
		get { return scrollView != null ? scrollView : NGUITools.FindInParents<UIScrollView>(gameObject); }
	}

	void OnPress(bool pressed)
	{
		UIScrollView sv = target;
		if (enabled && sv != null)
			sv.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		UIScrollView sv = target;
		if (enabled && sv != null)
			sv.Drag();
	}

	void OnScroll(float delta)
	{
		UIScrollView sv = target;
		if (enabled && sv != null)
			sv.Scroll(delta);
	}
}
