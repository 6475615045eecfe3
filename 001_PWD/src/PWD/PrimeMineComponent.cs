using System.Linq;
using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Holds PrimeCount primes. Each live creep in range that passes the filter and carries no
	/// prime yet takes one: a prime entity is spawned and attached to it. Primes that come back
	/// are counted in again.
	/// </summary>
	public class PrimeMineComponent : EntityComponent<PrimeMineComponentSettings>
	{
		public PrimeMineComponent(PrimeMineComponentSettings settings) : base(settings)
		{
		}

		public int PrimeCount { get; private set; }

		protected override void OnStart()
		{
			PrimeCount = Settings.PrimeCount;
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (Owner.State != EntityStates.Alive || PrimeCount <= 0 || Settings.PrimeEntitySettings == null
				|| EntityManager.Instance == null || SpawnManager.Instance == null)
			{
				return;
			}

			var carriers = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, Filter)
				.Where(e => !e.Modifiers.PrimeCarrier).ToList();
			foreach (var carrier in carriers)
			{
				if (PrimeCount <= 0)
				{
					break;
				}
				var prime = SpawnManager.Instance.SpawnEntity(Settings.PrimeEntitySettings, null, Owner, carrier.View.MainTransform.position);
				var primeComponent = prime.GetComponent<PrimeComponent>();
				if (primeComponent != null)
				{
					primeComponent.Attach(carrier);
				}
				PrimeCount--;
			}
		}

		public void ReturnPrime()
		{
			PrimeCount++;
		}
	}
}
