using Xunit;

public class SplashTest : GameTest
{
    [Fact]
    public void SplashFadesEachImageInAndOutThenLoadsEarth()
    {
        Host.Start("Splash");
        Assert.Contains("SplashImage1  (0.00, 0.00)  image alpha 1.00", Run("wait 60", "show SplashImage1"));
        Assert.Contains("SplashImage2  (0.00, 0.00)  image alpha 1.00", Run("wait 180", "show SplashImage2"));
        Assert.Contains("SplashImage1  (0.00, 0.00)  image alpha 0.00", Run("show SplashImage1"));
        Assert.Contains("== Earth", Run("wait 210", "show Canvas"));
    }
}
