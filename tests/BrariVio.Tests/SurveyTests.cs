/*
 * Drives the survey workflow of a shown MainForm through reflection. Each test builds a fresh form
 * with one 400x300 floor at 10 px per metre, and feeds readings by rewriting the scan file named
 * in an environment variable before each click. Get and Call reach private fields and handlers by
 * name. Click, DrawPath and Grid build on them to place points, end a path and read the pane's
 * table. Later tests exercise ScanCache, WlanHelper and SignalLevelVisualizer directly, and all
 * run one at a time because they share Session.Instance and that environment variable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrariVio;
using BrariVio.Framework;
using Xunit;

/// <summary>
/// Parallelization is off because constructors set a process-wide environment variable and touch
/// Session.Instance. Two tests running at once would point each other's form at the wrong scan
/// file.
/// </summary>
[CollectionDefinition("Survey", DisableParallelization = true)]
public class SurveyCollection { }

// The "Table" tab group stays hidden without a licence: these tests call what the tab would call.
[Collection("Survey")]
public class SurveyTests : IDisposable
{
    /// <summary>
    /// Runs once before the first instance, so the thread pool limits are raised before any
    /// MainForm is created.
    /// </summary>
    static SurveyTests() { TestSetup.Init(); }
    /// <summary>
    /// Reaches private, public, static and instance members alike; every reflective lookup below
    /// uses it.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// GetTempFileName creates an empty file, unique to this test instance and deleted in Dispose.
    /// </summary>
    readonly string scanFile = Path.GetTempFileName();
    readonly MainForm form;

    public SurveyTests()
    {
        // Points the scan source at this test's file, which Aps fills before the form exists.
        Environment.SetEnvironmentVariable("BRARIVIO_WLAN_SCAN_FILE", scanFile);
        Aps(-40, -60, -80);
        form = new MainForm();
        form.Show();
        ProjectFloor floor = new ProjectFloor();
        floor.fp_image = new Bitmap(400, 300);
        floor.fp_layer.dimension_ppm = 10;
        form.floorsDB.Add(floor);
        form.FloorControl.NewFloor("F1");
        // Survey data is loaded before the tab change, so the handler finds the database ready
        // when it runs as if the user picked the site survey tab.
        Call("LoadSurveyDatabase");
        Call("OnRibbonTabChanged", Get("siteSurveyTab"), EventArgs.Empty);
        form.displayPannel.PropagationImageMode = DisplayBox.Mode.SuerveyPath;
    }

    public void Dispose()
    {
        // Ends any path left open by the test before the form closes.
        Call("FinishSurveyPath");
        Session.Instance.ProjectChanged = false;
        form.Close();
        form.Dispose();
        File.Delete(scanFile);
    }

    // What the three access points read at the next point.
    void Aps(int a, int b, int c)
    {
        // One semicolon-separated line per network. Only the third field varies between calls, so
        // the same three networks appear at every point.
        File.WriteAllLines(scanFile, new[] {
            "Office;00:11:22:33:44:01;" + a + ";2412000",
            "Guest;00:11:22:33:44:02;" + b + ";5180000",
            "Lab;00:11:22:33:44:03;" + c + ";2437000" });
    }

    object Get(string name) { return typeof(MainForm).GetField(name, Any).GetValue(form); }

    object Call(string name, params object[] args)
    {
        // Picks the first method with this name and argument count. Invoke wraps any exception the
        // handler throws in TargetInvocationException.
        MethodInfo m = typeof(MainForm).GetMethods(Any).First(x => x.Name == name && x.GetParameters().Length == args.Length);
        return m.Invoke(form, args);
    }

    void Mouse(string handler, MouseButtons b, int x, int y)
    {
        // The display panel is the sender, with a click count of 1 and a wheel delta of 0.
        Call(handler, form.displayPannel, new MouseEventArgs(b, 1, x, y, 0));
    }

    void Click(int x, int y)
    {
        Mouse("SurveyMouseDownHandler", MouseButtons.Left, x, y);
        Mouse("SurveyMouseUpHandler", MouseButtons.Left, x, y);
    }

    // Four points, "Office" strongest at the first and weakest at the last; right click ends the path.
    SurveyPathDrawObj DrawPath(int y = 150)
    {
        // Only "Office" changes; Guest stays at -60 and Lab at -70. Points land at x = 50, 150,
        // 250 and 350, so the point at x = 350 reads -85.
        int[] office = { -35, -50, -65, -85 };
        for (int i = 0; i < 4; i++)
        {
            Aps(office[i], -60, -70);
            Click(50 + 100 * i, y);
        }
        // A right click ends the path, and the new path is the last object drawn.
        Mouse("SurveyMouseUpHandler", MouseButtons.Right, 0, 0);
        return (SurveyPathDrawObj)form.surveypath_drawing.m_objects[form.surveypath_drawing.m_objects.Count - 1];
    }

    DataTable Grid()
    {
        SurveyLeftPane pane = (SurveyLeftPane)Get("surveyPane");
        // Despite the field name, the control is a DataGridView whose DataSource is a DataTable.
        Control grid = (Control)typeof(SurveyLeftPane).GetField("c1FlexGrid1", Any).GetValue(pane);
        return (DataTable)((DataGridView)grid).DataSource;
    }

    [Fact]
    public void DrawPathScansEachPointAndSavesIt()
    {
        SurveyPathDrawObj path = DrawPath();
        Assert.Equal(4, path.points.Count);
        Assert.Equal(new Point(50, 150), path.points[0]);
        ScanCache read = new ScanCache();
        read.LoadData(new[] { path.name });
        // 4 points times 3 networks gives 12 rows. ReadData yields one location per point.
        Assert.Equal(12, read.ds.AccessPoint.Count);
        Assert.Equal(4, read.ReadData().Count);
        Assert.Equal(-85, read.ds.AccessPoint.Single(r => r.LocX == 350 && r.SSID == "Office").RSSI);
    }

    [Fact]
    public void GridHasOneRowPerPointAndNetworkAndFiltersBySsid()
    {
        DrawPath();
        DataTable grid = Grid();
        // Rows run point by point, networks in file order, so row 11 is the last network of point
        // 4.
        Assert.Equal(12, grid.Rows.Count);
        Assert.Equal(new[] { "Office", "Guest", "Lab" }, grid.Rows.Cast<DataRow>().Take(3).Select(r => (string)r["SSID"]));
        Assert.Equal("SurveyPath 1 #4", grid.Rows[11]["Point"]);
        // "All" comes first, then the SSIDs sorted. Index 3 is "Office", leaving its four readings
        // in path order.
        Assert.Equal(new[] { "All", "Guest", "Lab", "Office" }, ((C1.Win.C1Ribbon.RibbonComboBox)Get("tableSsidComboBox")).Items.Select(i => i.Text));
        ((C1.Win.C1Ribbon.RibbonComboBox)Get("tableSsidComboBox")).SelectedIndex = 3;
        Assert.Equal(new[] { -35, -50, -65, -85 }, Grid().Rows.Cast<DataRow>().Select(r => (int)r["RSSI"]));
    }

    [Fact]
    public void HeatMapIsStrongestNearTheStrongestPoint()
    {
        DrawPath();
        Assert.NotNull(form.displayPannel.PropagationSVImage);
        // the plan paints with only the survey map, in either image mode
        form.displayPannel.PropagationAPImage = null;
        foreach (DisplayBox.Mode mode in new[] { DisplayBox.Mode.AccessPoint, DisplayBox.Mode.SuerveyPath })
            using (Bitmap b = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(b))
            {
                form.displayPannel.PropagationImageMode = mode;
                typeof(Control).GetMethod("OnPaint", Any).Invoke(form.displayPannel, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 400, 300)) });
            }
        SurveyVisualizerBase map = (SurveyVisualizerBase)Get("surveyVisualizer");
        // x = 60 is beside the -35 point, and x = 340 and 160 are beside the -85 and -50 points.
        Assert.True(map.GetBlockSNR(60, 150) > map.GetBlockSNR(340, 150));
        Assert.True(map.GetBlockSNR(60, 150) > map.GetBlockSNR(160, 150));
        // Locating "Lab" maps only its readings: weakest at the first point.
        form.LocateAccessPoints(new List<string> { "00:11:22:33:44:03" });
        // Lab reads -70 at every point, so the map at the first point is -70.
        Assert.Equal(-70, (int)map.GetBlockSNR(50, 150));
    }

    // Answers the next dialog the pane opens: the rename box, then the delete question.
    static void Answer(string text, DialogResult result)
    {
        // A modal dialog runs its own message loop, so this UI-thread timer still ticks while the
        // pane's call blocks. Setting DialogResult closes the dialog.
        Timer t = new Timer { Interval = 50 };
        t.Tick += delegate
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            if (dialog == null) return;
            // Stops after the first modal form found, so each Answer serves exactly one dialog.
            t.Stop();
            foreach (TextBox box in dialog.Controls.OfType<TextBox>()) box.Text = text;
            dialog.DialogResult = result;
        };
        t.Start();
    }

    void PaneCommand(string name, int pathIndex)
    {
        SurveyLeftPane pane = (SurveyLeftPane)Get("surveyPane");
        TreeView tree = (TreeView)typeof(SurveyLeftPane).GetField("treeView1", Any).GetValue(pane);
        // The root's children are the paths in drawing order.
        tree.SelectedNode = tree.Nodes[0].Nodes[pathIndex];
        // The click handlers are invoked with null sender and null event args.
        typeof(SurveyLeftPane).GetMethod(name, Any).Invoke(pane, new object[] { null, null });
    }

    [Fact]
    public void RenameKeepsThePathsDataAndDeleteRemovesThePath()
    {
        DrawPath();
        DrawPath(250);
        Answer("Hall", DialogResult.OK);
        PaneCommand("c1CommandRename_Click", 0);
        SurveyPathDrawObj hall = (SurveyPathDrawObj)form.surveypath_drawing.m_objects[0];
        Assert.Equal("Hall", hall.name);
        form.AnalyseSurveyPath(0);
        // 12 rows, not 24, shows the rename carried only this path's data.
        Assert.Equal(12, Grid().Rows.Count);
        Assert.Equal("Hall #1", Grid().Rows[0]["Point"]);
        Answer(null, DialogResult.Yes);
        PaneCommand("c1CommandDelete_Click", 0);
        Assert.Equal(new[] { "SurveyPath 2" }, form.surveypath_drawing.m_objects.Cast<SurveyPathDrawObj>().Select(p => p.name));
        // the deleted path's name is free again, its data file gone with it
        Answer("Hall", DialogResult.OK);
        PaneCommand("c1CommandRename_Click", 0);
        form.AnalyseSurveyPath(0);
        // The second rename to "Hall" still gives 12 rows, so nothing of the deleted "Hall" file
        // remains under that name.
        Assert.Equal(12, Grid().Rows.Count);
        Assert.Equal("Hall #1", Grid().Rows[0]["Point"]);
    }

    [Fact]
    public void SurveyDataIsSavedWithTheProjectAndReadBack()
    {
        string name = DrawPath().name;
        // A GUID name keeps the archive from clashing with earlier runs.
        string file = Path.Combine(Path.GetTempPath(), "survey_" + Guid.NewGuid().ToString("N") + ".fpd");
        Call("SaveProjectArchive", file);
        Call("ClearProject");
        // ClearProject must empty the working directory, so the reload below can only read data
        // from the archive.
        Assert.Empty(Directory.GetFiles(Session.Instance.directoryToZip));
        Call("LoadProjectFile", file);
        File.Delete(file);
        SurveyPathDrawObj path = (SurveyPathDrawObj)form.surveypath_drawing.m_objects[0];
        Assert.Equal(name, path.name);
        Assert.Equal(4, path.points.Count);
        ScanCache read = new ScanCache();
        read.LoadData(new[] { name });
        Assert.Equal(12, read.ds.AccessPoint.Count);
        form.AnalyseSurveyPath(0);
        Assert.Equal(12, Grid().Rows.Count);
    }

    [Fact]
    public void DraggedPointTakesItsMeasurementsAlong()
    {
        string name = DrawPath().name;
        // Pressing on point 2 at (150,150), moving to (150,200) and releasing moves that point.
        // Its -50 reading must follow it.
        Mouse("SurveyMouseDownHandler", MouseButtons.Left, 150, 150);
        form.displayPannel.update_cursor(150, 200);
        Mouse("SurveyMouseUpHandler", MouseButtons.Left, 150, 200);
        ScanCache read = new ScanCache();
        read.LoadData(new[] { name });
        Assert.Equal(-50, read.ds.AccessPoint.Single(r => r.LocX == 150 && r.LocY == 200 && r.SSID == "Office").RSSI);
        Assert.DoesNotContain(read.ds.AccessPoint, r => r.LocY == 150 && r.LocX == 150);
    }

    [Fact]
    public void ScanningStartsAgainForTheNextPath()
    {
        DrawPath();
        string name = DrawPath(250).name;
        ScanCache read = new ScanCache();
        read.LoadData(new[] { name });
        // The second path holds only its own 12 rows, with none carried over from the first path.
        Assert.Equal(12, read.ds.AccessPoint.Count);
    }

    [Fact]
    public void SelectingTheInterfaceAgainGivesOneCallbackPerScan()
    {
        WlanHelper wlan = new WlanHelper();
        wlan.Init();
        // Selecting the same interface twice must not register a second scan callback.
        wlan.SelectInterface(0);
        wlan.SelectInterface(0);
        int calls = 0;
        wlan.ScanNetwork(aps => System.Threading.Interlocked.Increment(ref calls));
        // Waits up to 5 s for the first callback, then 100 ms more so any duplicate call would be
        // counted.
        for (int i = 0; i < 100 && calls == 0; i++) System.Threading.Thread.Sleep(50);
        System.Threading.Thread.Sleep(100);
        Assert.Equal(1, calls);
    }

    static ScanRefreshCompleteEventArgs Scan(params string[] macs)
    {
        // Every reading has SSID "S" at -50, so only MAC addresses tell rows apart.
        return new ScanRefreshCompleteEventArgs(macs.Select(m => new WlanAP(m) { ssid = "S", rssi = -50 }).ToList());
    }

    [Fact]
    public void EveryScanAtAPointIsStoredWithOneLandmark()
    {
        ScanCache cache = new ScanCache();
        cache.AddData(null, Scan("a", "b"));
        // ClearData on a separate cache must leave this cache's pending scans intact.
        new ScanCache().ClearData();
        cache.AddData(null, Scan("c"));
        cache.MigrateCacheManual(new Point(10, 20));
        Assert.Equal(new[] { "a", "b", "c" }, cache.ds.AccessPoint.Select(r => r.MacAddress));
        // Ids run from 0 across both scans, and only one row carries the landmark for the point.
        Assert.Equal(new[] { 0, 1, 2 }, cache.ds.AccessPoint.Select(r => r.Id));
        Assert.Single(cache.ds.AccessPoint, r => r.IsLandMark);
        Assert.Equal(new[] { new Point(10, 20) }, cache.ReadData());
    }

    [Fact]
    public void HeatMapReachesOnlyAsFarAsItsRange()
    {
        SignalLevelVisualizer map = new SignalLevelVisualizer(200, 100, 10);
        map.GetHeatMap(HeatMapType.SignalLevel, new List<HMSample> { new HMSample(50, 50, -40) }, 2, -95);
        // 5 px from the sample the block still reads -40, while 50 px away it reads -127.
        Assert.Equal(-40, map.GetBlockSNR(55, 50));
        Assert.Equal(-127, map.GetBlockSNR(100, 50));
    }

    [Fact]
    public void RenamingAPathWithoutDataFileKeepsGoing()
    {
        // Renaming a path that never got a data file must not throw and must create no
        // "renamed.dat".
        new ScanCache().RenameData("never scanned", "renamed");
        Assert.False(File.Exists(Path.Combine(Session.Instance.directoryToZip, "renamed.dat")));
    }
}
