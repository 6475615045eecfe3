// Stands in for NGUI's EnvelopContent: resizes its widget to cover the widgets under another object.
using UnityEngine;

public class EnvelopContent : MonoBehaviour
{
	public Transform targetRoot;
	public int padLeft = 0;
	public int padRight = 0;
	public int padBottom = 0;
	public int padTop = 0;
	public bool ignoreDisabled = true;

	protected virtual void Start()
	{
		Execute();
	}

	public void Execute()
	{
		// NGUI's version logs an error in these cases; this one returns silently.
		if (targetRoot == null || targetRoot == transform || NGUITools.IsChild(targetRoot, transform))
			return;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, targetRoot, !ignoreDisabled);
		float x0 = b.min.x + padLeft;
		float y0 = b.min.y + padBottom;
		float x1 = b.max.x + padRight;
		float y1 = b.max.y + padTop;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
			w.SetRect(x0, y0, x1 - x0, y1 - y0);
		BroadcastMessage("UpdateAnchors", SendMessageOptions.DontRequireReceiver);
	}
}
