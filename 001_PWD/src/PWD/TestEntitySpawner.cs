using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Spawner of a test scene that runs the battle without a SpawnManager: it places spawned
	/// creeps at the spawner and offers scene points and a cinematic backdrop.
	/// </summary>
	public class TestEntitySpawner : MonoBehaviour
	{
		public static TestEntitySpawner Instance { get; private set; }

		public Transform[] points = new Transform[0];

		public Texture CinematicBack;

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		public void SpawnCreepWave(SpawnParams spawnParams, Entity spawner)
		{
			var settings = spawnParams.GetEntitySettings();
			if (settings == null || EntityManager.Instance == null)
			{
				return;
			}
			var position = spawner.View.MainTransform.position;
			for (int i = 0; i < spawnParams.Count; i++)
			{
				var entity = EntityBuilder.Build(settings, spawnParams.AdditionalModifiers, spawner);
				entity.CurrentNode = spawner.CurrentNode;
				entity.Start(position);
				EntityManager.Instance.AddEntity(entity);
				spawner.OnSpawnTarget(entity);
			}
		}
	}
}
