using System.Linq;
using BrariVio;
using BrariVio.HardwareDataSetTableAdapters;
using Xunit;

public class HardwareDataTests
{
    [Fact]
    public void FillByDeviceReadsOnlyThatDevicesTunersFromConfigSdf()
    {
        HardwareDataSet data = new HardwareDataSet();
        int n = new radio_tunersTableAdapter().FillByDevice(data.radio_tuners, 2);
        Assert.Equal(3, n);
        Assert.All(data.radio_tuners, r => Assert.Equal(2, r.device_id));
        Assert.Contains(data.radio_tuners, r => r.radio == 1 && r.frequency == 5500);
    }
}
