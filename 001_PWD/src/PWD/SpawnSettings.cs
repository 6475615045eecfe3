/*
 * Holds spawn configuration for a level: the boss aura, paths, start entities and timed waves, and
 * a range type for randomized integers. Most SpawnSettings queries walk every setting of every
 * wave, and several of them look each entity up in SettingsStorage to read its flags or groups.
 * GetAllEntities and WithPrimeMine compute their result on first use and cache it, so later
 * changes to StartEntities or Waves are not reflected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD
{
	public class BossAura
	{
		public string BossKey;
		public int FuseLevel;

		public BossAura ()
		{
			// The fuse level defaults to 1 when the parameterless constructor is used.
			FuseLevel = 1;
		}

		public BossAura (string bossKey, int fuseLevel)
		{
			BossKey = bossKey;
			FuseLevel = fuseLevel;
		}
	}

	public class SpawnSettings
	{
		public BossAura BossAura;
		public PathSettings[] Paths;
		public SpawnEntitySettings[] StartEntities;
		public SpawnWaves[] Waves;
		public int PrimeSum;
		public int PrimeThisSession;

		private string[] _allEntities;
		private bool? _withPrimeMine;

		/// <summary>
		/// Returns one name per wave setting in wave order, duplicates included.
		/// </summary>
		public string[] CreepSetStatistic ()
		{
			var result = new List<string>();
			foreach (var wave in Waves)
			{
				foreach (var setting in wave.settings)
				{
					result.Add(setting.EntityName);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Keeps only the first setting seen for each entity name. Later settings with the same
		/// name are dropped.
		/// </summary>
		public List<WaveSettings> GetWaveSettings ()
		{
			var names = new HashSet<string>();
			var result = new List<WaveSettings>();
			foreach (var wave in Waves)
			{
				foreach (var setting in wave.settings)
				{
					if (names.Add(setting.EntityName))
						result.Add(setting);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns distinct names. HashSet does not guarantee their order.
		/// </summary>
		public string[] EnemyEntitysNames ()
		{
			var names = new HashSet<string>();
			foreach (var wave in Waves)
			{
				foreach (var setting in wave.settings)
				{
					names.Add(setting.EntityName);
				}
			}
			return names.ToArray();
		}

		/// <summary>
		/// ORs together the group flags of every wave entity. The result is None when no wave has
		/// settings.
		/// </summary>
		public EntityGroups GetAllGroups ()
		{
			var groups = EntityGroups.None;
			foreach (var wave in Waves)
			{
				foreach (var setting in wave.settings)
				{
					var entitySettings = SettingsStorage.GetEntitySettings(setting.EntityName);
					groups |= entitySettings.Groups;
				}
			}
			return groups;
		}

		public bool ContainsFly ()
		{
			foreach (var wave in Waves)
			{
				foreach (var setting in wave.settings)
				{
					var entitySettings = SettingsStorage.GetEntitySettings(setting.EntityName);
					if ((entitySettings.Flags & EntityFlags.Fly) == EntityFlags.Fly)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first boss in wave order, or null if no wave entity has the Boss flag.
		/// </summary>
		public EntitySettings GetBossSettings ()
		{
			EntitySettings entitySettings = null;
			foreach (var wave in Waves)
			{
				foreach (var setting in wave.settings)
				{
					entitySettings = SettingsStorage.GetEntitySettings(setting.EntityName);
					if ((entitySettings.Flags & EntityFlags.Boss) == EntityFlags.Boss)
						return entitySettings;
				}
			}
			return null;
		}

		/// <summary>
		/// Looks only at start entities, not waves. A null StartEntities gives an empty array.
		/// </summary>
		public string[] GetEvents ()
		{
			var result = new List<string>();
			if (StartEntities != null)
			{
				foreach (var entity in StartEntities)
				{
					if ((SettingsStorage.GetEntitySettings(entity.EntityName).Flags & EntityFlags.Event) == EntityFlags.Event)
						result.Add(entity.EntityName);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Merges start-entity and wave names into one distinct set, built on the first call and
		/// returned from the cache after that.
		/// </summary>
		public string[] GetAllEntities ()
		{
			if (_allEntities == null)
			{
				var names = new HashSet<string>();
				if (StartEntities != null)
				{
					foreach (var entity in StartEntities)
					{
						names.Add(entity.EntityName);
					}
				}
				foreach (var wave in Waves)
				{
					foreach (var setting in wave.settings)
					{
						names.Add(setting.EntityName);
					}
				}
				_allEntities = names.ToArray();
			}
			return _allEntities;
		}

		/// <summary>
		/// Linear search that returns the first path with a matching name, or null.
		/// </summary>
		public PathSettings GetPathByName (string name)
		{
			for (int i = 0; i < Paths.Length; i++)
			{
				if (Paths[i].Name == name)
					return Paths[i];
			}
			return null;
		}

		public string GetBossKey ()
		{
			return BossAura.BossKey;
		}

		/// <summary>
		/// Computed on the first read by scanning StartEntities for the "prime_mine" entry, then
		/// cached.
		/// </summary>
		public bool WithPrimeMine
		{
			get
			{
				if (!_withPrimeMine.HasValue)
				{
					_withPrimeMine = false;
					foreach (var entity in StartEntities)
					{
						if (entity.EntityName == "prime_mine")
						{
							_withPrimeMine = true;
							break;
						}
					}
				}
				return _withPrimeMine.Value;
			}
		}
	}

	public class IntParameterRange
	{
		public int Min;
		public int Max;
		public int? Value;

		public IntParameterRange () { }

		public IntParameterRange (int value)
		{
			Value = value;
		}

		public IntParameterRange (int min, int max)
		{
			Min = min;
			Max = max;
		}

		/// <summary>
		/// A fixed Value takes precedence. Otherwise the integer Random.Range excludes its upper
		/// bound, hence the +1 so Max is inclusive: Min 2 and Max 4 yield 2, 3 or 4.
		/// </summary>
		public int GetValue ()
		{
			if (Value.HasValue)
				return Value.Value;
			return UnityEngine.Random.Range(Min, Max + 1);
		}
	}

	public class SpawnGeneratorSettings
	{
		public ItemWeight[] CreepSet;
		public ItemWeight[] StartEntitySet;
		public PathSettings[] Paths;
		public WaveSettings[] StartEntities;
		public WaveSettings[] Waves;
		public int MaxAnomaliesCount;
		public int MaxTotemsCount;
	}
}
