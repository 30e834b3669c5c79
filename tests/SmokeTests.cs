using Xunit;

public class SmokeTests : Play
{
    [Fact]
    public void TouchWalksEastCollectingCoins()
    {
        Start();
        Do("touch 1000 360 1.5");
        Assert.Equal(2, statTracker.st.coins);
        Assert.Empty(UnityEngine.Host.Errors);
    }
}
