/*
 * An update runs only when the update condition allows it and the cooldown has passed. It then
 * gathers entities in the owner's range, narrows them to the shooter cone if one is set, orders
 * them with the sorter, and takes up to TargetsCount uncarried primes. Under silence, only the
 * silence cast fires and no prime is pulled.
 */
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
	/// <summary>
	/// Once per cooldown pulls up to TargetsCount primes in range (and in the cone, if set) that
	/// pass the filter to the owner, playing the cast when PlayCast is set.
	/// </summary>
	public class PrimeAttractComponent : EntityComponent<PrimeAttractComponentSettings>
	{
		private float _nextCastTime;

		public PrimeAttractComponent(PrimeAttractComponentSettings settings) : base(settings)
		{
			if (Settings.UpdateCondition == null)
			{
				Settings.UpdateCondition = UpdateCondition.PrimeAttractAura;
			}
		}

		protected override void OnStart()
		{
			// Starting at the current time lets the first cast happen on the first update.
			_nextCastTime = Timer;
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (!Settings.UpdateCondition.CanUpdate(Owner) || _nextCastTime > Timer || EntityManager.Instance == null)
			{
				return;
			}

			IEnumerable<Entity> entities = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, Filter);
			if (Settings.ConeAngle != null)
			{
				float angle = Settings.ConeAngle.GetValue(Owner.Modifiers);
				entities = entities.Where(e => Owner.View.InShooterCone(e, angle));
			}
			if (Sorter != null)
			{
				entities = Sorter.Sort(entities);
			}
			// A value of zero or less means no limit.
			int count = Settings.TargetsCount <= 0 ? int.MaxValue : Settings.TargetsCount;
			var primes = entities.Select(e => e.GetComponent<PrimeComponent>()).Where(p => p != null && p.Carrier == null).Take(count).ToList();
			if (primes.Count == 0)
			{
				return;
			}

			// The cooldown is armed only when a prime was found, so an empty search retries on the
			// next update.
			_nextCastTime = Timer + (Settings.Cooldown != null ? Settings.Cooldown.GetValue(Owner.Modifiers) : 0f);
			bool underSilence = Settings.UpdateCondition.RaiseUnderSilenceCast && Owner.Modifiers.Silence;
			if (Settings.PlayCast)
			{
				Owner.View.PlayCast(underSilence);
			}
			if (underSilence)
			{
				Owner.UnderSilenceCast();
				return;
			}
			foreach (var prime in primes)
			{
				prime.Attract(Owner);
			}
		}
	}
}
