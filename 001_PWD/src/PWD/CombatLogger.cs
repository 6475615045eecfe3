/*
 * Keeps an in-memory battle log. Init empties the queue and enables logging, and Clear disables
 * logging and drops the queued lines. Put formats each event as one timestamped line and queues it
 * only while Enabled is true, and the typed Put helpers build the message text for specific
 * events. Peek drains the queue into one string. Every queue access happens under a lock on the
 * queue itself, so callers on different threads never interleave queue operations.
 */
using System.Collections.Generic;
using System.Text;

namespace PWD
{
	/// <summary>
	/// Collects one text line per battle event while Enabled; Peek hands the collected lines out.
	/// </summary>
	public static class CombatLogger
	{
		/// <summary>
		/// The queue serves both as storage and as the lock object.
		/// </summary>
		private static readonly Queue<string> _lines = new Queue<string>();

		public static bool Enabled { get; set; }

		public static void Init()
		{
			lock (_lines)
			{
				_lines.Clear();
			}
			// The queue is emptied before logging is enabled, so lines left over from an earlier
			// session are not mixed in.
			Enabled = true;
		}

		public static void Clear()
		{
			// Logging is turned off before the queue is emptied.
			Enabled = false;
			lock (_lines)
			{
				_lines.Clear();
			}
		}

		/// <summary>
		/// Returns the lines put since the last call, one per line, or null when there are none.
		/// </summary>
		public static string Peek()
		{
			lock (_lines)
			{
				if (_lines.Count == 0)
				{
					return null;
				}
				var text = new StringBuilder();
				// Lines are removed as they are read, so each line is returned once; queued "a"
				// and "b" give "a" and "b" each followed by a newline.
				while (_lines.Count > 0)
				{
					text.AppendLine(_lines.Dequeue());
				}
				return text.ToString();
			}
		}

		public static string GetEntityLogName(Entity entity)
		{
			if (entity == null)
			{
				return "none";
			}
			// A null entity gives "none"; an unnamed entity with key "small_creep" and id 12 gives
			// "small_creep_12".
			return string.IsNullOrEmpty(entity.Name) ? entity.Key + "_" + entity.Id : entity.Name;
		}

		public static void Put(string eventName, string source, string target, string message)
		{
			if (!Enabled)
			{
				return;
			}
			var time = SpawnManager.Instance != null ? SpawnManager.Instance.Timer : 0f;
			// At timer 3.456, Put("Hit", "a", "b", "x") gives "[3.46] Hit: a -> b x"; the time is
			// 0 without a SpawnManager, and an empty target or message is left out.
			var line = string.Format("[{0:0.00}] {1}: {2}", time, eventName, source);
			if (!string.IsNullOrEmpty(target))
			{
				line += " -> " + target;
			}
			if (!string.IsNullOrEmpty(message))
			{
				line += " " + message;
			}
			lock (_lines)
			{
				_lines.Enqueue(line);
			}
		}

		public static void Put(string eventName, Entity source, Entity target, string message)
		{
			// A null target passes null rather than "none", so the arrow part is left out.
			Put(eventName, GetEntityLogName(source), target != null ? GetEntityLogName(target) : null, message);
		}

		public static void PutDamage(string eventName, Entity source, Entity target, DamageCalculator.DamageResult damage, int count = 0)
		{
			var message = "damage " + damage;
			// Count is added only when it is positive, and hp only when the target has Health.
			if (count > 0)
			{
				message += ", count: " + count;
			}
			if (target != null && target.Health != null)
			{
				message += ", hp: " + target.Health.Value;
			}
			Put(eventName, source, target, message);
		}

		public static void PutOnTargetHitDamage(OnTargetHitDamager component, Entity target, DamageCalculator.DamageResult damage, int hitsCount)
		{
			// A required source is shown in brackets, for example "OnTargetHitDamage(x)".
			var eventName = string.IsNullOrEmpty(component.Settings.RequiredSource) ? "OnTargetHitDamage" : "OnTargetHitDamage(" + component.Settings.RequiredSource + ")";
			PutDamage(eventName, component.Owner, target, damage, hitsCount);
		}

		public static void PutHeal(string eventName, Entity source, Entity target, float value)
		{
			Put(eventName, source, target, "heal " + value);
		}

		public static void PutResurrect(string eventName, Entity source, Entity target, bool result)
		{
			Put(eventName, source, target, "resurrect, result: " + result);
		}

		public static void PutAgro(string eventName, Entity source, float radius)
		{
			// The event name is prefixed, so "Enter" is logged as "AgroEnter".
			Put("Agro" + eventName, source, null, "radius: " + radius);
		}

		public static void PutSpawn(string eventName, Entity source, Entity spawned)
		{
			Put(eventName, source, spawned, "spawn");
		}

		public static void PutTeleport(string eventName, Entity entity, float distance, string destination)
		{
			// A null destination is logged as ", failed".
			Put(eventName, entity, null, "teleport distance: " + distance + (destination != null ? ", to: " + destination : ", failed"));
		}

		public static void PutEntityState(Entity entity, float duration)
		{
			Put("State", entity, null, entity.State + ", duration: " + duration);
		}

		public static void PutStartEntity(Entity entity)
		{
			// The entity's Source is logged as the target, and the tile name is added only when
			// the entity is on a node.
			Put("Start", entity, entity.Source, "flags: " + entity.Modifiers.Flags + (entity.CurrentNode != null ? ", tile: " + entity.CurrentNode.Name : string.Empty));
		}

		public static void PutDestroyEntity(Entity entity)
		{
			Put("Destroy", entity, null, null);
		}

		public static void PutAbilityApply(Ability ability, Entity caster, Entity owner)
		{
			Put("AbilityApply", caster, owner, "ability_" + ability.Id + " " + ability.AbilityType);
		}

		public static void PutAbilityRemove(Ability ability, Entity caster, Entity owner, float duration)
		{
			Put("AbilityRemove", caster, owner, "ability_" + ability.Id + " " + ability.AbilityType + ", after: " + duration);
		}

		public static void PutApplayUpgradeModifiers(UpgradeComponent component, List<Modifier> modifiers)
		{
			// The message reads "upgrade level N:" followed by " Type=Value" for each modifier, in
			// list order.
			var message = new StringBuilder("upgrade level " + component.Level + ":");
			foreach (var modifier in modifiers)
			{
				message.Append(" " + modifier.ModifierType + "=" + modifier.Value);
			}
			Put("Upgrade", component.Owner, null, message.ToString());
		}
	}
}
