/*
 * Unity component that owns the EntityManager singleton: it creates it on Awake, applies TimeScale
 * and Active and updates it each frame, and disposes it on destroy.
 */
using UnityEngine;

namespace PWD
{
public class EntityManagerScript : MonoBehaviour
{
	public float TimeScale = 1f;
	public EntityActiveModes Active;

	void Awake()
	{
		Log.Initialize(5, 3);
		PWD.EntityManager.Init();
	}

	void Update()
	{
		Log.Update(Time.deltaTime);
		if (Time.timeScale != TimeScale)
		{
			Time.timeScale = TimeScale;
		}
		PWD.EntityManager.Instance.ActiveMode = Active;
		PWD.EntityManager.Instance.Update(Time.deltaTime);
	}

	void OnDestroy()
	{
		PWD.EntityManager.Dispose();
		Time.timeScale = 1;
	}
}
}
