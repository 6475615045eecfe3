/*
 * Raises an entity's stats by levels: each level adds one fresh Modifier per configured
 * ModifierSettings to the owner's EntityModifiers, stacking on earlier levels. OnStart applies
 * StartLevel levels at once, and Do adds one more, with Can comparing Level against the owner's
 * MaxUpgradeLevel. The preview methods run the same steps on a clone, so the live modifiers stay
 * unchanged, and return either the clone or its difference from the live set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
	public class UpgradeComponentSettings : EntityComponentSettings
	{
		public int StartLevel;
		public ModifierSettings[] Modifiers;

		public override IEntityComponent Create()
		{
			return new UpgradeComponent(this);
		}

		/// <summary>
		/// Previews upgradeLevel levels using only these settings on a clone of target; 2 levels
		/// with 3 settings add 6 modifiers, and 0 levels compares target with an unchanged clone.
		/// </summary>
		public Tuple<ModifierTypes, float, float>[] GetModifiersDifferenceOnUpgradeLevel(EntityModifiers target, int upgradeLevel, bool onlyMain)
		{
			EntityModifiers entityModifiers = target.Clone() as EntityModifiers;
			for (int i = 0; i < upgradeLevel; i++)
			{
				foreach (ModifierSettings settings in Modifiers)
				{
					entityModifiers.Add(new Modifier(settings));
				}
			}
			return target.GetModifiersDifference(entityModifiers, onlyMain);
		}
	}

	public class UpgradeComponent : EntityComponent<UpgradeComponentSettings>
	{
		private ModifierSettings[] _modifiers;

		public int StartLevel { get; set; }

		public int Level { get; private set; }

		/// <summary>
		/// The setter maps null to an empty array, so IsAffected and the apply loop can always
		/// iterate over _modifiers.
		/// </summary>
		public ModifierSettings[] Modifiers
		{
			get { return _modifiers; }
			set
			{
				if (_modifiers != value || value == null)
				{
					if (value == null)
					{
						_modifiers = new ModifierSettings[] { };
					}
					else
					{
						_modifiers = value;
					}
				}
			}
		}

		public UpgradeComponent(UpgradeComponentSettings settings) : base(settings)
		{
			Modifiers = settings.Modifiers;
			StartLevel = settings.StartLevel;
		}

		/// <summary>
		/// Applies StartLevel levels to the live owner modifiers; a start level of 0 or below
		/// leaves Level at its default of 0.
		/// </summary>
		protected override void OnStart()
		{
			if (StartLevel > 0)
			{
				for (var i = 0; i < StartLevel; i++)
				{
					var modifiers = ApplayUpgradeModifiers(Owner.Modifiers);
					if (CombatLogger.Enabled)
					{
						CombatLogger.PutApplayUpgradeModifiers(this, modifiers);
					}
				}
				Level = StartLevel;
			}
		}

		/// <summary>
		/// True if any upgrade modifier's type affects modType according to
		/// ModifiersData.IsAffected.
		/// </summary>
		public bool IsAffected(ModifierTypes modType)
		{
			for (var i = 0; i < _modifiers.Length; i++)
			{
				if (ModifiersData.IsAffected(_modifiers[i].ModType, modType))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Creates a new Modifier per setting, adds each to the given modifiers, and returns the
		/// created list for logging.
		/// </summary>
		private List<Modifier> ApplayUpgradeModifiers(EntityModifiers entityModifiers)
		{
			List<Modifier> result = new List<Modifier>();
			foreach (ModifierSettings settings in Modifiers)
			{
				result.Add(new Modifier(settings));
				entityModifiers.Add(result[result.Count - 1]);
			}
			return result;
		}

		/// <summary>
		/// Do does not check this limit itself.
		/// </summary>
		public bool Can()
		{
			return Owner.Modifiers.MaxUpgradeLevel > Level;
		}

		/// <summary>
		/// Applies one level to the live modifiers, then increments Level and plays the spawn
		/// effect on the view.
		/// </summary>
		public void Do()
		{
			var modifiers = ApplayUpgradeModifiers(Owner.Modifiers);

			if (CombatLogger.Enabled)
			{
				CombatLogger.PutApplayUpgradeModifiers(this, modifiers);
			}
			Level++;
			Owner.View.PlaySpawn();
		}

		/// <summary>
		/// Previews exactly one level against the current live modifiers.
		/// </summary>
		public Tuple<ModifierTypes, float, float>[] GetModifiersDifferenceOnUpgrade(bool onlyMain)
		{
			EntityModifiers entityModifiers = Owner.Modifiers.Clone() as EntityModifiers;
			ApplayUpgradeModifiers(entityModifiers);
			return Owner.Modifiers.GetModifiersDifference(entityModifiers, onlyMain);
		}

		/// <summary>
		/// Returns a clone with levels upgrade steps applied; levels of 0 returns a plain clone.
		/// </summary>
		public EntityModifiers GetCloneModifiersOnUpgrade(int levels = 1)
		{
			EntityModifiers entityModifiers = Owner.Modifiers.Clone() as EntityModifiers;
			for (int n = 0; n < levels; n++)
				ApplayUpgradeModifiers(entityModifiers);
			return entityModifiers;
		}
	}
}
