/*
 * Calls BlockRate.GetDetail for entry 5 after seeding Unity's random generator with each of the
 * seeds 0 to 199. Across those seeds the brick count must stay in the range 3 to 5 and take every
 * value in it, while the double fields never change. An entry far past the table must give zero
 * bricks and no double.
 */
using System.Collections.Generic;
using Xunit;

public class RuleTests
{
    [Fact]
    public void NewRowTakesItsBrickAndDoubleCountsFromTheTurnsEntryAndNothingPastTheTable()
    {
        HashSet<int> blocks = new HashSet<int>();
        for (int seed = 0; seed < 200; seed++)
        {
            UnityEngine.Random.InitState(seed);
            BlockRateDetail d = BlockRate.GetDetail(5);
            Assert.InRange(d.blockNum, 3, 5);
            Assert.Equal(3, d.doubleNum);
            Assert.Equal(2, d.doubleRateTimes);
            blocks.Add(d.blockNum);
        }
        Assert.Equal(new HashSet<int> { 3, 4, 5 }, blocks);
        BlockRateDetail past = BlockRate.GetDetail(100000);
        Assert.Equal(0, past.blockNum);
        Assert.False(past.doubleRate);
    }
}
