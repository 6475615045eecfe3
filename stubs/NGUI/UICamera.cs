// Stands in for NGUI's UICamera: the UI event system. It holds the input state, finds the collider under
// a screen point among the colliders its camera sees, and hands press, click, drag, hover and select
// events to the scripts on that object with SendMessage.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum EventType
	{
		World_3D,
		UI_3D,
		World_2D,
		UI_2D,
	}

	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject last;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public float clickTime = 0f;
		public ClickNotification clickNotification = ClickNotification.Always;
		public bool pressStarted = false;
		public bool dragStarted = false;
		public float force = 0f;
	}

	public delegate void BoolDelegate(GameObject go, bool state);

	public static List<UICamera> list = new List<UICamera>();

	public static bool ForceTouchEnabled = true;
	public static GameObject fallThrough;
	public static BoolDelegate onSelect;
	public static MouseOrTouch currentTouch = null;
	public static List<MouseOrTouch> activeTouches = new List<MouseOrTouch>();
	public static List<int> mTouchIDs = new List<int>();
	public static Vector2 lastEventPosition = Vector2.zero;
	public static Vector3 lastWorldPosition = Vector3.zero;

	static GameObject mHover;
	static GameObject mSelected;
	static GameObject mRayHitObject;
	static MouseOrTouch mMouse = new MouseOrTouch();

	public EventType eventType = EventType.UI_3D;
	public LayerMask eventReceiverMask = -1;
	public bool useMouse = true;
	public bool useTouch = true;
	public bool allowMultiTouch = true;
	/// <summary>
	/// None of useKeyboard or the submit and cancel keys is read in this stub; NGUI's UICamera uses
	/// them to send key events to the selected object.
	/// </summary>
	public bool useKeyboard = true;
	public float mouseDragThreshold = 4f;
	public float touchDragThreshold = 40f;
	public KeyCode submitKey0 = KeyCode.Return;
	public KeyCode submitKey1 = KeyCode.None;
	public KeyCode cancelKey0 = KeyCode.Escape;
	public KeyCode cancelKey1 = KeyCode.None;

	internal Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	public static bool ForceTouchSupported()
	{
		return ForceTouchEnabled && Input.touchSupported;
	}

	public static GameObject hoveredObject
	{
		get { return mHover; }
		set
		{
			if (mHover == value)
				return;
			if (mHover != null)
				Notify(mHover, "OnHover", false);
			mHover = value;
			if (mHover != null)
				Notify(mHover, "OnHover", true);
		}
	}

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value)
				return;
			if (mSelected != null)
			{
				if (onSelect != null)
					onSelect(mSelected, false);
				Notify(mSelected, "OnSelect", false);
			}
			mSelected = value;
			if (mSelected != null)
			{
				if (onSelect != null)
					onSelect(mSelected, true);
				Notify(mSelected, "OnSelect", true);
			}
		}
	}

	/// <summary>
	/// Sends to go alone; NGUI's Notify also forwards each message to its generic event handler
	/// object.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Checks every 2D and 3D collider in the scene against one point from ScreenToWorldPoint, not
	/// a ray as in NGUI's UICamera, and ignores eventType; the first enabled camera in the list
	/// with a hit wins, and within it the highest widget depth, a later collider taking ties.
	/// </summary>
	public static bool Raycast(Vector3 inPos)
	{
		List<Component> colliders = new List<Component>();
		foreach (Object o in Object.FindObjectsOfType(typeof(Collider2D)))
			colliders.Add((Component)o);
		foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			colliders.Add((Component)o);

		foreach (UICamera uiCam in list)
		{
			if (!uiCam.enabled || !uiCam.gameObject.activeInHierarchy)
				continue;
			Camera cam = uiCam.cachedCamera;
			if (cam == null || !cam.enabled)
				continue;

			Vector3 world = cam.ScreenToWorldPoint(inPos);
			int mask = cam.cullingMask & uiCam.eventReceiverMask;
			GameObject best = null;
			int bestDepth = int.MinValue;
			foreach (Component c in colliders)
			{
				GameObject go = c.gameObject;
				if ((mask & (1 << go.layer)) == 0 || !Contains(c, world))
					continue;
				UIWidget w = go.GetComponent<UIWidget>();
				int depth = w != null ? w.depth : 0;
				if (best == null || depth >= bestDepth)
				{
					best = go;
					bestDepth = depth;
				}
			}
			if (best != null)
			{
				lastWorldPosition = world;
				mRayHitObject = best;
				return true;
			}
		}
		mRayHitObject = null;
		return false;
	}

	static bool Contains(Component collider, Vector3 world)
	{
		Vector3 local = collider.transform.InverseTransformPoint(world);
		BoxCollider2D box2D = collider as BoxCollider2D;
		if (box2D != null)
		{
			return box2D.enabled &&
				Mathf.Abs(local.x - box2D.offset.x) <= box2D.size.x * 0.5f &&
				Mathf.Abs(local.y - box2D.offset.y) <= box2D.size.y * 0.5f;
		}
		CircleCollider2D circle = collider as CircleCollider2D;
		if (circle != null)
		{
			Vector2 d = new Vector2(local.x - circle.offset.x, local.y - circle.offset.y);
			return circle.enabled && d.magnitude <= circle.radius;
		}
		BoxCollider box = collider as BoxCollider;
		if (box != null)
		{
			return box.enabled &&
				Mathf.Abs(local.x - box.center.x) <= box.size.x * 0.5f &&
				Mathf.Abs(local.y - box.center.y) <= box.size.y * 0.5f;
		}
		// Only box and circle colliders can be hit, tested on local x and y alone; NGUI's physics
		// raycast would also hit other shapes.
		return false;
	}

	public static void Raycast(MouseOrTouch touch)
	{
		if (!Raycast(touch.pos))
			mRayHitObject = fallThrough;
		touch.last = touch.current;
		touch.current = mRayHitObject;
		lastEventPosition = touch.pos;
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this))
			list.Add(this);
		list.Sort(CompareFunc);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	static int CompareFunc(UICamera a, UICamera b)
	{
		Camera ca = a.cachedCamera;
		Camera cb = b.cachedCamera;
		float da = ca != null ? ca.depth : 0f;
		float db = cb != null ? cb.depth : 0f;
		return db.CompareTo(da);
	}

	protected virtual void Update()
	{
		if (list.Count == 0 || list[0] != this)
			return;
		if (useTouch && Input.touchCount > 0)
			ProcessTouches();
		else if (useMouse)
			ProcessMouse();
	}

	/// <summary>
	/// Handles the left button only; NGUI's UICamera also tracks the right and middle buttons and
	/// sends OnScroll for the wheel.
	/// </summary>
	void ProcessMouse()
	{
		bool pressed = Input.GetMouseButtonDown(0);
		bool unpressed = Input.GetMouseButtonUp(0);
		Vector2 pos = Input.mousePosition;
		mMouse.delta = pos - mMouse.pos;
		mMouse.pos = pos;
		if (!pressed && !unpressed && mMouse.pressed == null && mMouse.delta == Vector2.zero)
			return;

		currentTouch = mMouse;
		Raycast(mMouse);
		if (mMouse.pressed == null)
			hoveredObject = mMouse.current;
		ProcessTouch(pressed, unpressed, mouseDragThreshold, 10f);
		currentTouch = null;
	}

	void ProcessTouches()
	{
		for (int i = 0; i < Input.touchCount; ++i)
		{
			Touch touch = Input.GetTouch(i);
			if (!allowMultiTouch && touch.fingerId != 0 && mTouchIDs.Count > 0 && !mTouchIDs.Contains(touch.fingerId))
				continue;

			MouseOrTouch mt = GetTouch(touch.fingerId);
			bool pressed = touch.phase == TouchPhase.Began;
			bool unpressed = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			mt.delta = pressed ? Vector2.zero : touch.position - mt.pos;
			mt.pos = touch.position;

			currentTouch = mt;
			Raycast(mt);
			ProcessTouch(pressed, unpressed, touchDragThreshold, 40f);
			if (unpressed)
			{
				activeTouches.Remove(mt);
				mTouchIDs.Remove(touch.fingerId);
			}
			currentTouch = null;
		}
	}

	static MouseOrTouch GetTouch(int id)
	{
		int index = mTouchIDs.IndexOf(id);
		if (index >= 0 && index < activeTouches.Count)
			return activeTouches[index];
		MouseOrTouch touch = new MouseOrTouch();
		mTouchIDs.Add(id);
		activeTouches.Add(touch);
		return touch;
	}

	void ProcessTouch(bool pressed, bool unpressed, float dragThreshold, float clickThreshold)
	{
		MouseOrTouch touch = currentTouch;
		if (pressed)
		{
			touch.pressStarted = true;
			touch.dragStarted = false;
			touch.pressed = touch.current;
			touch.dragged = touch.current;
			touch.totalDelta = Vector2.zero;
			touch.clickNotification = ClickNotification.BasedOnDelta;
			Notify(touch.pressed, "OnPress", true);
			selectedObject = touch.pressed;
		}
		else if (touch.pressed != null && touch.delta != Vector2.zero)
		{
			touch.totalDelta += touch.delta;
			if (!touch.dragStarted && touch.totalDelta.magnitude > dragThreshold)
			{
				touch.dragStarted = true;
				Notify(touch.dragged, "OnDragStart", null);
			}
			if (touch.dragStarted)
				Notify(touch.dragged, "OnDrag", touch.delta);
			if (touch.totalDelta.magnitude > clickThreshold)
				touch.clickNotification = ClickNotification.None;
		}

		if (unpressed && touch.pressStarted)
		{
			touch.pressStarted = false;
			if (touch.dragStarted)
			{
				Notify(touch.dragged, "OnDragEnd", null);
				Notify(touch.current, "OnDrop", touch.dragged);
			}
			Notify(touch.pressed, "OnPress", false);
			if (touch.pressed == touch.current && touch.clickNotification != ClickNotification.None)
			{
				float time = RealTime.time;
				Notify(touch.pressed, "OnClick", null);
				if (touch.clickTime + 0.35f > time)
					Notify(touch.pressed, "OnDoubleClick", null);
				touch.clickTime = time;
			}
			touch.dragStarted = false;
			touch.pressed = null;
			touch.dragged = null;
		}
	}
}
