// Stands in for NGUI's NGUITools: making UI roots and children, finding parents, roots and cameras.
using UnityEngine;

public static class NGUITools
{
	public static Vector2 screenSize
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}

	public static GameObject AddChild(this GameObject parent)
	{
		return Attach(parent, new GameObject());
	}

	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		return Attach(parent, Object.Instantiate(prefab) as GameObject);
	}

	private static GameObject Attach(GameObject parent, GameObject go)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		// NGUI names the child by type with a leading "UI" dropped, so UISprite gives "Sprite";
		// here the full type name is kept.
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		return comp;
	}

	public static UIPanel CreateUI(bool advanced3D)
	{
		UIRoot root = UIRoot.list.Count > 0 ? UIRoot.list[0] : null;
		if (root != null)
		{
			Camera existing = root.GetComponentInChildren<Camera>();
			if (existing != null && existing.orthographic == advanced3D)
				root = null;
		}

		if (root == null)
		{
			GameObject go = AddChild(null);
			root = go.AddComponent<UIRoot>();
			int layer = LayerMask.NameToLayer("UI");
			if (layer == -1)
				layer = LayerMask.NameToLayer("2D UI");
			go.layer = Mathf.Max(layer, 0);
			if (advanced3D)
			{
				go.name = "UI Root (3D)";
				root.scalingStyle = UIRoot.Scaling.Constrained;
			}
			else
			{
				go.name = "UI Root";
				root.scalingStyle = UIRoot.Scaling.Flexible;
			}
			root.UpdateScale();
		}

		UIPanel panel = root.GetComponentInChildren<UIPanel>();
		if (panel == null)
		{
			// NGUI gives the new camera a depth above the scene's other cameras; this one keeps
			// Unity's default depth.
			Camera cam = AddChild<Camera>(root.gameObject);
			cam.gameObject.AddComponent<UICamera>();
			cam.clearFlags = CameraClearFlags.Depth;
			cam.backgroundColor = Color.grey;
			cam.cullingMask = 1 << root.gameObject.layer;
			if (advanced3D)
			{
				cam.nearClipPlane = 0.1f;
				cam.farClipPlane = 4f;
				cam.transform.localPosition = new Vector3(0f, 0f, -700f);
			}
			else
			{
				cam.orthographic = true;
				cam.orthographicSize = 1;
				cam.nearClipPlane = -10;
				cam.farClipPlane = 10;
			}
			panel = root.gameObject.AddComponent<UIPanel>();
		}
		return panel;
	}

	internal static bool IsChild(Transform parent, Transform child)
	{
		for (Transform t = child; t != null; t = t.parent)
		{
			if (t == parent)
				return true;
		}
		return false;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
			return null;
		return FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		while (trans != null)
		{
			T comp = trans.gameObject.GetComponent<T>();
			if (comp != null)
				return comp;
			trans = trans.parent;
		}
		return null;
	}

	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null)
			t = t.parent;
		return t.gameObject;
	}

	public static Camera FindCameraForLayer(int layer)
	{
		int layerMask = 1 << layer;
		foreach (UICamera uiCam in UICamera.list)
		{
			Camera c = uiCam.cachedCamera;
			if (c != null && (c.cullingMask & layerMask) != 0)
				return c;
		}

		Camera cam = Camera.main;
		if (cam != null && (cam.cullingMask & layerMask) != 0)
			return cam;

		Object[] cameras = Object.FindObjectsOfType(typeof(Camera));
		if (cameras != null)
		{
			foreach (Object o in cameras)
			{
				Camera c = o as Camera;
				if (c != null && c.enabled && (c.cullingMask & layerMask) != 0)
					return c;
			}
		}
		return null;
	}

	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}

	public static void MarkParentAsChanged(GameObject go)
	{
		foreach (UIRect rect in go.GetComponentsInChildren<UIRect>())
			rect.Invalidate(true);
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}
