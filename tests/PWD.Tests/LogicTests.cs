/*
 * Checks CounterCalculator.GetCounterPower, which compares a deck's entity group flags with a
 * target's groups.
 */
using Xunit;

namespace PWD.Tests
{
    public class LogicTests
    {
        [Fact]
        public void DeckCountersATargetOnlyThroughItsOwnLayer()
        {
            var target = EntityGroups.Ground | EntityGroups.Single;

            var groundShooter = new[] { EntityGroups.Ground | EntityGroups.Single | EntityGroups.TargetDamage };
            // A ground, single-target damage dealer counters a ground single target with Norm
            // power. An air shooter gives No, and so does a ground Service entity without
            // TargetDamage.
            Assert.Equal(CounterPowers.Norm, CounterCalculator.GetCounterPower(groundShooter, target));

            var airShooter = new[] { EntityGroups.Air | EntityGroups.Single | EntityGroups.TargetDamage };
            Assert.Equal(CounterPowers.No, CounterCalculator.GetCounterPower(airShooter, target));

            var service = new[] { EntityGroups.Ground | EntityGroups.Single | EntityGroups.Service };
            Assert.Equal(CounterPowers.No, CounterCalculator.GetCounterPower(service, target));
        }
    }
}
