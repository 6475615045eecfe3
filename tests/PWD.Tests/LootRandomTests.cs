/*
 * Checks GetRandomIndex, which picks a weighted index from a list using a given random value.
 */
using System.Collections.Generic;
using Utils;
using Xunit;

namespace PWD.Tests
{
    public class LootRandomTests
    {
        [Fact]
        public void WeightedIndexFollowsRunningTotals()
        {
            // Weights 1 and 3 give running totals 1 and 4. Taken as a fraction of 4, 0.2 → 0.8
            // falls in the first range, and 0.5 → 2 and 1.0 → 4 fall in the second.
            var weights = new List<double> { 1, 3 };
            Assert.Equal(0, weights.GetRandomIndex(w => w, 0.2));
            Assert.Equal(1, weights.GetRandomIndex(w => w, 0.5));
            Assert.Equal(1, weights.GetRandomIndex(w => w, 1.0));
        }
    }
}
