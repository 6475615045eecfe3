// Stands in for NGUI's UIRect: the base of widgets and panels, with its four anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint() { }

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	protected bool mChanged = true;
	protected bool mStarted = false;

	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	protected Transform mTrans
	{
		get { return transform; }
	}

	bool isAnchored
	{
		get { return leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target; }
	}

	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			return t != null ? NGUITools.FindInParents<UIRect>(t.gameObject) : null;
		}
	}

	public UIRoot root
	{
		get { return NGUITools.FindInParents<UIRoot>(gameObject); }
	}

	public abstract float alpha { get; set; }

	protected abstract Vector3[] localCorners { get; }

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			Transform t = transform;
			for (int i = 0; i < 4; ++i)
				corners[i] = t.TransformPoint(corners[i]);
			return corners;
		}
	}

	/// <summary>
	/// includeChildren is ignored in this stub, which marks only this rect; NGUI's UIRect also
	/// invalidates its child rects when it is true.
	/// </summary>
	public virtual void Invalidate(bool includeChildren)
	{
		mChanged = true;
	}

	protected virtual Vector3[] GetSides(Transform relativeTo)
	{
		Vector3[] corners = worldCorners;
		Vector3[] sides = new Vector3[4];
		sides[0] = Vector3.Lerp(corners[0], corners[1], 0.5f);
		sides[1] = Vector3.Lerp(corners[1], corners[2], 0.5f);
		sides[2] = Vector3.Lerp(corners[2], corners[3], 0.5f);
		sides[3] = Vector3.Lerp(corners[3], corners[0], 0.5f);
		if (relativeTo != null)
		{
			for (int i = 0; i < 4; ++i)
				sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		}
		return sides;
	}

	protected Vector3 GetLocalPos(AnchorPoint ac, Transform trans)
	{
		if (ac.target == null)
			return Vector3.zero;
		Vector3 pos = ac.target.position;
		return trans != null ? trans.InverseTransformPoint(pos) : pos;
	}

	protected Vector3[] GetTargetSides(AnchorPoint ac, Transform relativeTo)
	{
		if (ac.target == null)
			return null;
		UIRect rect = ac.target.GetComponent<UIRect>();
		return rect != null ? rect.GetSides(relativeTo) : null;
	}

	public void UpdateAnchors()
	{
		if (isAnchored)
			OnAnchor();
	}

	/// <summary>
	/// This stub only calls UpdateAnchors; NGUI first resets the anchors' cached target data.
	/// </summary>
	public void ResetAndUpdateAnchors()
	{
		UpdateAnchors();
	}

	protected abstract void OnAnchor();

	protected virtual void OnInit()
	{
		mChanged = true;
	}

	protected virtual void OnStart() { }

	protected virtual void OnUpdate() { }

	protected virtual void OnDisable() { }

	protected virtual void Awake()
	{
		mStarted = false;
	}

	protected virtual void OnEnable()
	{
		if (mStarted)
			OnInit();
	}

	protected virtual void Start()
	{
		mStarted = true;
		OnInit();
		OnStart();
		UpdateAnchors();
	}

	/// <summary>
	/// Anchors are applied every frame here, with no option to apply them only on enable or start
	/// as NGUI allows.
	/// </summary>
	protected virtual void Update()
	{
		UpdateAnchors();
		OnUpdate();
	}
}
