/*
 * Models mine output as rate times elapsed time since MiningStartTime, capped at capacity, instead
 * of storing the mined amount. Rates and capacities come from ConstantData for the storage's
 * resource type and level, and both are adjusted by BoostManager.Active. Taking prime works by
 * moving MiningStartTime: taking everything resets it to now, and a partial take backdates it so
 * the remainder is still accounted for. MinePointState reads its map level through its mining
 * group and maps its mine state to a session mode.
 */
using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class MinePointState : MapPointState
    {
        [Member(10)] public MiningGroup MiningGroup;
        [Member(11)] public MineState MineState;
        [Member(12)] public PvpOpponentKind OpponentKind;
        [Member(13)] public DateTime CanChangeOpponentTimeUtc;

        public override MapLevel MapLevel
        {
            // The map level lives on the mining group's state. With no group, get returns null and
            // set does nothing.
            get { return MiningGroup == null ? null : MiningGroup.State.MapLevel; }
            set
            {
                if (MiningGroup != null)
                {
                    MiningGroup.State.MapLevel = value;
                }
            }
        }

        public override SessionMode SessionMode
        {
            // Only MineState.Mining maps to PvpSetup; every other state maps to PvpAttack.
            get { return MineState == MineState.Mining ? SessionMode.PvpSetup : SessionMode.PvpAttack; }
        }

        public PlayerResourceType GetResourceType()
        {
            return CachedInfo.MineResource;
        }
    }

    public static class MinePointStateExt
    {
		public static double GetResourcePerHour(this MinePointState state)
		{
            var miningSpeed = state.MiningGroup == null ? 0 : state.MiningGroup.State.ResourceStorage.GetAmountPerHour();
			return miningSpeed;
		}

		public static double GetResourcePerDay(this MinePointState state)
		{
			// This is the hourly rate times 24, or 0 when there is no mining group.
			var miningSpeed = state.MiningGroup == null ? 0 : state.MiningGroup.State.ResourceStorage.GetAmountPerHour() * 24;
			return miningSpeed;
		}
    }

    public static class MineResourceStorageExt
    {
		public static double GetAmountPerHour(this MineResourceStorage storage)
		{
            var speed = ConstantData.GetMineMiningSpeed(storage.ResourceType, (int) storage.Level);
            // The base speed from the constant table is passed through the active boosts, and the
            // boosted Total is returned.
            return ConstantData.BoostMineIncome(speed, BoostManager.Active).Total;
		}

		public static int SecondsSinceStart(this MineResourceStorage storage, DateTime time)
		{
            var seconds = (int) (time - storage.MiningStartTime).TotalSeconds;
            // A time earlier than MiningStartTime counts as 0 seconds rather than a negative
            // amount.
            return seconds > 0 ? seconds : 0;
		}

		public static int GetAmountInStorage(this MineResourceStorage storage, DateTime time)
		{
            var secondsSinceStart = storage.SecondsSinceStart(time);
            var amountPerHour = storage.GetAmountPerHour();
            // For example, 1800 seconds at 120 per hour gives 1800 * 120 / 3600 = 60.
            var amountMined = ((double) (secondsSinceStart * amountPerHour)) / 3600.0;

            var capacity = ConstantData.GetMineCapacity(storage.ResourceType, (int) storage.Level);
            var capacityWithBoost = ConstantData.BoostMineCapacity(capacity, BoostManager.Active);
            // Mining stops counting once the boosted capacity is reached.
            if (amountMined > capacityWithBoost.Total)
            {
                amountMined = capacityWithBoost.Total;
            }

            // Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes 4.
            return (int) Math.Round(amountMined);
		}

		public static int TakeAllPrime(this MineResourceStorage storage, DateTime time, bool owner)
		{
			var amountInStorage = storage.GetAmountInStorage(time);
            // Resetting the start to the take time leaves the storage empty at that moment. The
            // taken amount is added to either the owner counter or the others counter.
            storage.MiningStartTime = time;
			if (owner)
			{
				storage.PrimeTakenByOwner += amountInStorage;
			}
			else
			{
				storage.PrimeTakenByOthers += amountInStorage;
			}

			return amountInStorage;
		}

		public static int SecondsToMinePrime(int toMine, double resourcePerHour)
		{
			// The result is truncated to whole seconds. For example, 10 units at 120 per hour
			// gives 300 seconds.
			return (int)((toMine * 3600.0) / resourcePerHour);
		}

        public static int SecondsToMinePrime(this MineResourceStorage storage, int toMine)
        {
            var amountPerHour = storage.GetAmountPerHour();
            return SecondsToMinePrime(toMine, amountPerHour);
        }

		public static void TakePrime(this MineResourceStorage storage, DateTime time, int amount, bool owner)
		{
			var amountInStorage = storage.GetAmountInStorage(time);
			// A take larger than what is currently stored throws, and nothing changes.
			if (amount > amountInStorage)
			{
				throw new Exception(string.Format("Cannot take that much prime from mine - {0}, has {1}", amount, amountInStorage));
			}

			int newAmountInStorage = amountInStorage - amount;
            // The start is moved back by the time needed to mine what remains. For example, 60
            // stored at 120 per hour with 20 taken leaves 40, so the start becomes the take time
            // minus 1200 seconds.
            storage.MiningStartTime = time.AddSeconds(-storage.SecondsToMinePrime(newAmountInStorage));
			if (owner)
			{
				storage.PrimeTakenByOwner += amount;
			}
			else
			{
				storage.PrimeTakenByOthers += amount;
			}
		}

        public static int SecondsUntilMiningStopped(this MineResourceStorage storage, DateTime time)
        {
            var amountInStorage = storage.GetAmountInStorage(time);
            var capacity = ConstantData.GetMineCapacity(storage.ResourceType, (int) storage.Level);
            var maxCapacity = (int) ConstantData.BoostMineCapacity(capacity, BoostManager.Active).Total;
            // When the storage is already at or over capacity, the shortfall is clamped to 0, so
            // the method returns 0 seconds.
            var missingFromFull = maxCapacity - amountInStorage;
            if (missingFromFull < 0)
            {
                missingFromFull = 0;
            }
            return storage.SecondsToMinePrime(missingFromFull);
        }
    }
}
