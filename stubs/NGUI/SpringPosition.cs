// Stands in for NGUI's SpringPosition: eases an object's position toward a target and then stops.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace = false;
	public bool ignoreTimeScale = false;
	public OnFinished onFinished;

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		Transform t = transform;
		Vector3 before = worldSpace ? t.position : t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
		// The stop test here uses a fixed squared distance of 0.01; NGUI's SpringPosition sets its
		// threshold from the starting distance instead.
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done)
			after = target;

		if (worldSpace)
			t.position = after;
		else
			t.localPosition = after;

		if (done)
		{
			enabled = false;
			if (onFinished != null)
				onFinished();
		}
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
			sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
