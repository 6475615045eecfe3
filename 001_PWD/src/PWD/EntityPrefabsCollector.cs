using System.Collections.Generic;

namespace PWD
{
	/// <summary>
	/// Lists the prefabs an entity needs: its own, its bullets' and those of the entities its
	/// components spawn, each entity settings visited once per set.
	/// </summary>
	public static class EntityPrefabsCollector
	{
		public static string[] GetPrefabsFromEntitySettings(EntitySettings settings, HashSet<EntitySettings> loadedEntitySettings)
		{
			var names = new HashSet<string>();
			Collect(settings, loadedEntitySettings, names);
			var result = new string[names.Count];
			names.CopyTo(result);
			return result;
		}

		private static void Collect(EntitySettings settings, HashSet<EntitySettings> loadedEntitySettings, HashSet<string> names)
		{
			if (settings == null || !loadedEntitySettings.Add(settings))
			{
				return;
			}
			if (!string.IsNullOrEmpty(settings.PrefabName))
			{
				names.Add(settings.PrefabName);
			}
			if (settings.Components == null)
			{
				return;
			}
			foreach (var component in settings.Components)
			{
				var shooter = component as ShooterSettings;
				if (shooter != null && shooter.BulletEntitySettings != null && !string.IsNullOrEmpty(shooter.BulletEntitySettings.PrefabName))
				{
					names.Add(shooter.BulletEntitySettings.PrefabName);
				}
				var entitySettings = component.GetEntitySettings();
				if (entitySettings != null)
				{
					foreach (var item in entitySettings)
					{
						Collect(item, loadedEntitySettings, names);
					}
				}
			}
		}
	}
}
