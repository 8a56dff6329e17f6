/*
 * Tests the typed hardware table adapters against Config.sdf: reading one device's tuners, and
 * importing profiles from another database file. These tests take no copy of the database, so the
 * import test deletes its row again in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using BrariVio;
using BrariVio.HardwareDataSetTableAdapters;
using Xunit;

public class HardwareDataTests
{
    static HardwareDataTests() { TestSetup.Init(); }

    /// <summary>
    /// Device 2 must have exactly three tuner rows, one of them radio 1 at 5500.
    /// </summary>
    [Fact]
    public void FillByDeviceReadsOnlyThatDevicesTunersFromConfigSdf()
    {
        HardwareDataSet data = new HardwareDataSet();
        int n = new radio_tunersTableAdapter().FillByDevice(data.radio_tuners, 2);
        Assert.Equal(3, n);
        Assert.All(data.radio_tuners, r => Assert.Equal(2, r.device_id));
        Assert.Contains(data.radio_tuners, r => r.radio == 1 && r.frequency == 5500);
    }

    [Fact]
    public void ImportApplicationsTakesOnlyTheNonDefaultProfilesOfAnotherSdf()
    {
        string sdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sdf");
        // Builds the source database with the sqlite3 command-line tool under an .sdf name,
        // holding one profile with IsDef 0 and one with IsDef 1. The import must take only the
        // first, with generic_a -70 becoming sensitivity and builtin false.
        Process.Start(new ProcessStartInfo("sqlite3", sdf + " \"CREATE TABLE applications (program NVARCHAR(50), generic_a FLOAT, generic_b FLOAT, generic_g FLOAT, type NVARCHAR(20), IsDef BIT);"
            + " INSERT INTO applications VALUES ('Imported', -70, 15, 1.5, 'Vertical', 0), ('DefaultOnly', -75, 20, 1, 'Vertical', 1);\"") { UseShellExecute = false }).WaitForExit();
        MainForm form = new MainForm();
        try
        {
            typeof(MainForm).GetMethod("ImportApplications", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { sdf });
            HardwareDataSet data = new HardwareDataSet();
            new applicationsTableAdapter().Fill(data.applications);
            HardwareDataSet.applicationsRow row = data.applications.Single(r => r.name == "Imported");
            Assert.Equal(-70, row.sensitivity);
            Assert.False(row.builtin);
            Assert.DoesNotContain(data.applications, r => r.name == "DefaultOnly");
        }
        finally
        {
            new applicationsTableAdapter().Delete("Imported");
            form.Dispose();
            File.Delete(sdf);
        }
    }
}
