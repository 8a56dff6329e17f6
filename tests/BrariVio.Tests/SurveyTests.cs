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

[CollectionDefinition("Survey", DisableParallelization = true)]
public class SurveyCollection { }

// The "Table" tab group stays hidden without a licence: these tests call what the tab would call.
[Collection("Survey")]
public class SurveyTests : IDisposable
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    readonly string scanFile = Path.GetTempFileName();
    readonly MainForm form;

    public SurveyTests()
    {
        Environment.SetEnvironmentVariable("BRARIVIO_WLAN_SCAN_FILE", scanFile);
        Aps(-40, -60, -80);
        form = new MainForm();
        form.Show();
        ProjectFloor floor = new ProjectFloor();
        floor.fp_image = new Bitmap(400, 300);
        floor.fp_layer.dimension_ppm = 10;
        form.floorsDB.Add(floor);
        form.FloorControl.NewFloor("F1");
        Call("LoadSurveyDatabase");
        Call("OnRibbonTabChanged", Get("propagationTab"), EventArgs.Empty);
    }

    public void Dispose()
    {
        Call("FinishSurveyPath");
        Session.Instance.ProjectChanged = false;
        form.Close();
        form.Dispose();
        File.Delete(scanFile);
    }

    // What the three access points read at the next point.
    void Aps(int a, int b, int c)
    {
        File.WriteAllLines(scanFile, new[] {
            "Office;00:11:22:33:44:01;" + a + ";2412000",
            "Guest;00:11:22:33:44:02;" + b + ";5180000",
            "Lab;00:11:22:33:44:03;" + c + ";2437000" });
    }

    object Get(string name) { return typeof(MainForm).GetField(name, Any).GetValue(form); }

    object Call(string name, params object[] args)
    {
        MethodInfo m = typeof(MainForm).GetMethods(Any).First(x => x.Name == name && x.GetParameters().Length == args.Length);
        return m.Invoke(form, args);
    }

    void Mouse(string handler, MouseButtons b, int x, int y)
    {
        Call(handler, form.displayPannel, new MouseEventArgs(b, 1, x, y, 0));
    }

    void Click(int x, int y)
    {
        Mouse("DrawMouseDownHandler", MouseButtons.Left, x, y);
        Mouse("DrawMouseUpHandler", MouseButtons.Left, x, y);
    }

    // Four points, "Office" strongest at the first and weakest at the last; right click ends the path.
    SurveyPathDrawObj DrawPath()
    {
        int[] office = { -35, -50, -65, -85 };
        for (int i = 0; i < 4; i++)
        {
            Aps(office[i], -60, -70);
            Click(50 + 100 * i, 150);
        }
        Mouse("DrawMouseUpHandler", MouseButtons.Right, 0, 0);
        return (SurveyPathDrawObj)form.surveypath_drawing.m_objects[form.surveypath_drawing.m_objects.Count - 1];
    }

    DataTable Grid()
    {
        SurveyLeftPane pane = (SurveyLeftPane)Get("surveyPane");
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
        Assert.Equal(12, read.ds.AccessPoint.Count);
        Assert.Equal(4, read.ReadData().Count);
        Assert.Equal(-85, read.ds.AccessPoint.Single(r => r.LocX == 350 && r.SSID == "Office").RSSI);
    }

    [Fact]
    public void GridHasOneRowPerPointAndNetworkAndFiltersBySsid()
    {
        DrawPath();
        DataTable grid = Grid();
        Assert.Equal(12, grid.Rows.Count);
        Assert.Equal(new[] { "Office", "Guest", "Lab" }, grid.Rows.Cast<DataRow>().Take(3).Select(r => (string)r["SSID"]));
        Assert.Equal("SurveyPath 1 #4", grid.Rows[11]["Point"]);
        Assert.Equal(new[] { "All", "Guest", "Lab", "Office" }, ((C1.Win.C1Ribbon.RibbonComboBox)Get("languageComboBox")).Items.Select(i => i.Text));
        ((C1.Win.C1Ribbon.RibbonComboBox)Get("languageComboBox")).SelectedIndex = 3;
        Assert.Equal(new[] { -35, -50, -65, -85 }, Grid().Rows.Cast<DataRow>().Select(r => (int)r["RSSI"]));
    }

    [Fact]
    public void HeatMapIsStrongestNearTheStrongestPoint()
    {
        DrawPath();
        Assert.NotNull(form.displayPannel.PropagationSVImage);
        SurveyVisualizerBase map = (SurveyVisualizerBase)Get("surveyVisualizer");
        Assert.True(map.GetBlockSNR(60, 150) > map.GetBlockSNR(340, 150));
        Assert.True(map.GetBlockSNR(60, 150) > map.GetBlockSNR(160, 150));
        // Locating "Lab" maps only its readings: weakest at the first point.
        form.locateToolStripMenuItem_Click(new List<string> { "00:11:22:33:44:03" });
        Assert.Equal(-70, (int)map.GetBlockSNR(50, 150));
    }
}
