using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void bootReachesMainMenuWithFreshStats()
    {
        boot();
        Assert.Equal(0, stats.MaxLevel);
        Assert.Contains("Steam file not found, creating!", log.ToString());
        Assert.NotNull(GameObject.Find("levelBtn0"));
    }
}
