using BrariVio;
using Scaling;
using Xunit;

public class ScalingTests
{
    [Fact]
    public void RulerLengthFollowsScaleAndUnits()
    {
        int length, pixels;
        new ScaleConverter(10, MeasureLine.DisplayUnits.Metric).GetLengths(out length, out pixels);
        Assert.Equal(5, length);
        Assert.Equal(50, pixels);
        new ScaleConverter(10, MeasureLine.DisplayUnits.English).GetLengths(out length, out pixels);
        Assert.Equal(16, length);
    }
}
