/*
 * Drives the location-tracking side of the main form without going through its licence gate. Each
 * test builds a form with one 600x400 px floor at 20 px per metre and a controller row with three
 * access point rows, then calls the form's private handlers by reflection as the ribbon and
 * display would. A temporary file, named to the form through an environment variable, acts as the
 * wireless scan: `Device` rewrites it with the signal strengths a device at a given spot would
 * see. Access points must be loaded and placed before calibration, and calibration must run before
 * a device can be located.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BrariVio;
using BrariVio.Framework;
using BrariVio.LocationTracking;
using BrariVio.RTHeatMap;
using C1.Win.C1Ribbon;
using Xunit;

/// <summary>
/// Tests in the "Location" collection run one at a time, since each sets the process-wide scan-file
/// variable and opens a main form.
/// </summary>
[CollectionDefinition("Location", DisableParallelization = true)]
public class LocationCollection { }

// Behind the licence gate: the Reports tab is selected and its handlers called directly.
[Collection("Location")]
public class LocationTests : IDisposable
{
    /// <summary>
    /// Runs once, before the first test instance of this class is built.
    /// </summary>
    static LocationTests() { TestSetup.Init(); }
    /// <summary>
    /// Lets `Get`, `Call` and `Category` reach private fields and handlers as well as public ones.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// The index ties together each access point's name, its position in `ApsM`, its device row and
    /// the last digit of its scan MAC.
    /// </summary>
    static readonly string[] Names = { "Lobby", "Office", "Lab" };
    /// <summary>
    /// Positions are in metres; at 20 px per metre, Lab at (12, 18) m lands at pixel (240, 360).
    /// </summary>
    static readonly PointF[] ApsM = { new PointF(2, 2), new PointF(28, 3), new PointF(12, 18) };
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own scan file, which
    /// `Dispose` deletes.
    /// </summary>
    readonly string scan = Path.GetTempFileName();
    readonly MainForm form;

    public LocationTests()
    {
        // The scan file is set up and filled, for a device at (1, 1) m, before the form is
        // created.
        Environment.SetEnvironmentVariable("BRARIVIO_WLAN_SCAN_FILE", scan);
        Device(1, 1);
        form = new MainForm();
        form.Show();
        ProjectFloor floor = new ProjectFloor();
        floor.name = "L1";
        floor.fp_image = new Bitmap(600, 400);
        // Pixels per metre, matching the factor of 20 that `Click` uses to turn metres into
        // pixels.
        floor.fp_layer.dimension_ppm = 20;
        form.floorsDB.Add(floor);
        form.FloorControl.NewFloor("L1");
        form.SetActiveFloor(0);
        ZalnoFenDS db = form.zalnoFenDB;
        ZalnoFenDS.zalnofensRow row = db.zalnofens.AddzalnofensRow("HQ", "127.0.0.1", "u", "p");
        // Gives Lobby 1 client, Office 2 and Lab 3, so the pane's client node for Office reads
        // "Office: 2 clients".
        for (int i = 0; i < 3; i++)
        {
            ZalnoFenDS.wtp_devicesRow d = (ZalnoFenDS.wtp_devicesRow)db.wtp_devices.NewRow();
            // Ids end in the row index, so Lab's id ends in 2, as the CSV row check expects.
            d.wtp_id = "GAP221A00000000" + i;
            d.fgt_id = row.fgt_id;
            d.name = Names[i];
            d.radio1_channel = 6;
            d.radio1_clients = i + 1;
            db.wtp_devices.Addwtp_devicesRow(d);
        }
        ((RibbonContextualTabGroup)Get("locationContextGroup")).Visible = true;
        ((C1Ribbon)Get("ribbon")).SelectedTab = (RibbonTab)Get("locationTab");
        ((DisplayBox)Get("displayPannel")).Zoom = 1f;
    }

    public void Dispose()
    {
        // `Session.Instance` is a singleton that outlives this form, so its changed flag is reset
        // before the form closes.
        Session.Instance.ProjectChanged = false;
        form.Close();
        form.Dispose();
        File.Delete(scan);
    }

    /// <summary>
    /// Reads a `MainForm` field by name. An unknown name makes `GetField` return null, and the call
    /// then throws.
    /// </summary>
    object Get(string n) { return typeof(MainForm).GetField(n, Any).GetValue(form); }

    void Call(string n, params object[] a)
    {
        // Picks the first method whose name and parameter count match. Handlers are passed a null
        // sender.
        typeof(MainForm).GetMethods(Any).First(m => m.Name == n && m.GetParameters().Length == a.Length).Invoke(form, a);
    }

    /// <summary>
    /// Returns a category under the location tree's first root. In these tests, index 0 lists
    /// controllers, 1 SSIDs, 3 client counts and 5 located devices.
    /// </summary>
    TreeNode Category(int i) { return ((TreeView)typeof(LocationLeftPane).GetField("treeViewLocation", Any).GetValue(form.LocationLeftPane)).Nodes[0].Nodes[i]; }

    /// <summary>
    /// The controller is the first object in the location drawing layer, added by the load handler.
    /// </summary>
    ZalnoFen Controller() { return (ZalnoFen)form.lt_drawing.m_objects[0]; }

    // This device at (x, y) m: RSSI = -38 - 28 log10(d), whole dB like a scan reports.
    void Device(float x, float y)
    {
        List<string> lines = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            // Clamps the distance to at least 0.5 m so the log stays finite. Example for a device
            // at (1, 1) and Lobby at (2, 2): d = 1.414, log10 d = 0.150, and -38 - 4.2 rounds to
            // -42.
            double d = Math.Max(0.5, Math.Sqrt(Math.Pow(x - ApsM[i].X, 2) + Math.Pow(y - ApsM[i].Y, 2)));
            // Writes one line per access point, with semicolon-separated fields: name, MAC,
            // whole-dB RSSI, then a fixed frequency field.
            lines.Add(Names[i] + ";02:00:00:00:00:0" + i + ";" + (int)Math.Round(-38 - 28 * Math.Log10(d)) + ";2437000");
        }
        File.WriteAllLines(scan, lines);
    }

    void Click(float xm, float ym)
    {
        // Converts metres to pixels at 20 px per metre, which works because the zoom is 1. For
        // example, (12, 18) m becomes (240, 360).
        MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (int)(xm * 20), (int)(ym * 20), 0);
        Call("OnDisplayMouseDown", null, e);
        Call("OnDisplayMouseUp", null, e);
    }

    /// <summary>
    /// Loads the controller, then places each access point in turn by selecting its SSID node and
    /// clicking at its true spot.
    /// </summary>
    void LoadAndPlace()
    {
        Call("OnLoadZalnoFenReportClick", null, EventArgs.Empty);
        for (int i = 0; i < 3; i++)
        {
            Category(1).TreeView.SelectedNode = Category(1).Nodes[i];
            Click(ApsM[i].X, ApsM[i].Y);
        }
    }

    Point Locate(float xm, float ym)
    {
        // Calibrates at four known spots. At each one, the scan is rewritten for that spot before
        // the click, so the click records what a device there would see.
        Call("OnCalibrateStart", null, EventArgs.Empty);
        foreach (PointF c in new[] { new PointF(6, 6), new PointF(22, 6), new PointF(8, 15), new PointF(20, 15) })
        {
            Device(c.X, c.Y);
            Click(c.X, c.Y);
        }
        Call("OnCalibrateEnd", null, EventArgs.Empty);
        // After calibration ends, the scan is set to the target spot and the device is located.
        // The last located spot is returned in pixels.
        Device(xm, ym);
        Call("OnLocateDeviceClicked", null, EventArgs.Empty);
        return form.LocationResults.Located.Last().Spot;
    }

    [Fact]
    public void LoadZalnoFenReportAddsTheControllerAndThePaneListsItsSSIDs()
    {
        Call("OnLoadZalnoFenReportClick", null, EventArgs.Empty);
        // A second load must not add a second controller to the layer.
        Call("OnLoadZalnoFenReportClick", null, EventArgs.Empty);
        Assert.Single(form.lt_drawing.m_objects);
        Assert.Equal(new[] { "HQ" }, Category(0).Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal(Names, Category(1).Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal("Office: 2 clients", Category(3).Nodes[1].Text);
    }

    [Fact]
    public void ClickAfterPickingAnSSIDPlacesThatAccessPointOnce()
    {
        LoadAndPlace();
        AP lab = Controller().APList[2];
        Assert.True(lab.IsPlaced);
        // (12, 18) m × 20 px/m gives (240, 360).
        Assert.Equal(new Point(240, 360), new Point(lab.location.X, lab.location.Y));
        LTPlaceAPPresenter place = (LTPlaceAPPresenter)Get("placeApPresenter");
        Assert.Equal(3, place.PlacedAPDictionary.Count);
        // Once all three are placed, place mode is off, so the later click at (5, 5) leaves Lab
        // where it was.
        Assert.False(place.IsPlaceAPSet);
        Click(5, 5);
        Assert.Equal(240, Controller().APList[2].location.X);
    }

    [Fact]
    public void CalibratedDeviceIsLocatedNearItsTrueSpotWithRangeCircles()
    {
        LoadAndPlace();
        Point spot = Locate(17, 8);
        // The true spot (17, 8) m is (340, 160) px. The tolerance of 30 px is 1.5 m.
        Assert.InRange(Math.Sqrt(Math.Pow(spot.X - 340, 2) + Math.Pow(spot.Y - 160, 2)), 0, 30);
        DisplayBox box = (DisplayBox)Get("displayPannel");
        // One range circle and one calibration model per access point.
        Assert.Equal(3, box.circle_drawing.m_objects.OfType<CircleObj>().Count());
        Assert.IsType<LocationResultObject>(Assert.Single(box.res_layer.m_objects));
        Assert.Equal(3, form.LocationCalibration.Models.Count);
        Assert.Single(Category(5).Nodes);
    }

    [Fact]
    public void LocatingWithoutCalibrationDrawsNothing()
    {
        LoadAndPlace();
        // With no calibration models, locating records nothing.
        Call("OnLocateDeviceClicked", null, EventArgs.Empty);
        Assert.Empty(form.LocationResults.Located);
    }

    [Fact]
    public void ReportsShowTheirRowsAndDownloadsSaveThem()
    {
        LoadAndPlace();
        Locate(17, 8);
        Category(0).TreeView.SelectedNode = Category(0).Nodes[0];
        string dir = Path.Combine(Path.GetTempPath(), "lt_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // Replaces the save-file picker with a function that maps a report title to a CSV in the
        // temporary folder.
        typeof(MainForm).GetField("pickReportFile", Any).SetValue(form, (Func<string, string>)(t => Path.Combine(dir, t + ".csv")));
        // `rows[i]` is the row count expected from the report that `shows[i]` opens.
        int[] rows = { 3, 3, 3, 3, 12, 1 };
        string[] shows = { "OnShowZalnoFenReportClick", "OnCalculateLogDegradationClick", "OnShowAssociationClick", "OnShowDetectorReportClick", "OnLogReportClick", "OnSessionDetectorReportClick" };
        for (int i = 0; i < shows.Length; i++)
        {
            Call(shows[i], null, EventArgs.Empty);
            // Takes the newest open form to be the report window the handler just opened.
            Form f = Application.OpenForms.Cast<Form>().Last();
            Assert.Equal(rows[i], ((System.Data.DataTable)f.Controls.OfType<DataGridView>().Single().DataSource).Rows.Count);
            f.Close();
        }
        Call("OnDownloadZalnoFenReportClick", null, EventArgs.Empty);
        Call("OnDownloadSelectedReportClick", null, EventArgs.Empty);
        Call("OnDownloadDetectorReportClick", null, EventArgs.Empty);
        string[] all = File.ReadAllLines(Path.Combine(dir, "ZalnoFen Report.csv"));
        // One header line plus one line for each of the three access points.
        Assert.Equal(4, all.Length);
        Assert.StartsWith("HQ,127.0.0.1,GAP221A000000002,Lab,6,0,3,", all[3]);
        // Lab's placed pixels (240, 360) come back as metres: 240 / 20 = 12.0 and 360 / 20 = 18.0.
        Assert.EndsWith(",12.0,18.0", all[3]);
        Assert.Equal(4, File.ReadAllLines(Path.Combine(dir, "ZalnoFen Report HQ.csv")).Length);
        Assert.Equal(4, File.ReadAllLines(Path.Combine(dir, "Detector Report.csv")).Length);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ControllerSelectionEnablesItsReports()
    {
        Call("OnLoadZalnoFenReportClick", null, EventArgs.Empty);
        Category(0).TreeView.SelectedNode = Category(0).Nodes[0];
        Assert.True(((RibbonButton)Get("showZalnoFenReportButton")).Enabled);
        Category(0).TreeView.SelectedNode = Category(1).Nodes[0];
        Assert.False(((RibbonButton)Get("downloadSelectedReportButton")).Enabled);
    }

    [Fact]
    public void PlacedAccessPointsSurviveSavingTheLocationLayer()
    {
        LoadAndPlace();
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, form.lt_drawing);
        ms.Position = 0;
        ZalnoFen z = (ZalnoFen)((DrawingLayer)bf.Deserialize(ms)).m_objects[0];
        // Office at 28 m is 560 px. The value must survive a binary-formatter round trip of the
        // layer.
        Assert.Equal(560, z.APList[1].location.X);
    }

    [Fact]
    public void FitAndTrilaterationRecoverExactValues()
    {
        List<LTCalibratePresenter.CalibrationSample> s = new List<LTCalibratePresenter.CalibrationSample>();
        foreach (double d in new[] { 1.0, 10.0 })
            s.Add(new LTCalibratePresenter.CalibrationSample { Distance = d, RSSI = (int)(-40 - 25 * Math.Log10(d)) });
        LTCalibratePresenter.PathLoss m = LTCalibratePresenter.Fit(s);
        Assert.Equal(2.5, m.N, 3);
        Assert.Equal(10.0, m.Distance(-65), 3);
        // A single sample cannot give a slope, so the fit falls back to the default exponent.
        Assert.Equal(LTCalibratePresenter.DefaultExponent, LTCalibratePresenter.Fit(s.Take(1).ToList()).N);
        // The radii are the exact distances from (40, 30) to each anchor: 50 = √(40²+30²),
        // √(60²+30²) and √(40²+70²). Trilateration must return that point.
        PointF p = LTResultPresenter.Trilaterate(new List<PointF> { new PointF(0, 0), new PointF(100, 0), new PointF(0, 100) },
            new List<double> { 50, Math.Sqrt(60 * 60 + 30 * 30), Math.Sqrt(40 * 40 + 70 * 70) });
        Assert.Equal(40, p.X, 1);
        Assert.Equal(30, p.Y, 1);
    }
}
