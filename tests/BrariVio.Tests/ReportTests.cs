/*
 * Builds floor reports from a fixed floor: three access points of models 2, 2 and 3, a wall, a
 * normal zone and an exclusion zone. It then checks which subreport sections are visible, their
 * data tables, the rendered map and the page counts. Reports are made either through
 * `MainForm.CreateFloorReport` with a nine-flag selection, or through a `FloorReport` given the
 * loaded designs and ten selections. One test checks that report building restores the static band
 * and the access point highlight it works with.
 */
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using BrariVio;
using BrariVio.Reports;
using C1.C1Report;
using Inferno.Utilities;
using Xunit;

public class ReportTests
{
    static ReportTests() { TestSetup.Init(); }
    /// <summary>
    /// The first five must be visible when all sections are chosen. The site survey section stays
    /// hidden throughout these tests.
    /// </summary>
    static readonly string[] Sections = { "srDeploymentPlacement", "srDevicePlacementDetail", "srDeviceInventory",
        "srPropagationAnalysis", "srAutoPlacementZones", "srSiteSurveyReport" };

    static GradientTypeEditorUI Gradient()
    {
        // Takes the gradient editor from a new configuration form to colour the report maps.
        return new PropagationConfiguraitonForm().gradientEditor;
    }

    // 400x300 floor, a wall, APs of models 2, 2, 3, a normal zone left and an exclusion zone bottom right.
    static ProjectFloor Floor()
    {
        ProjectFloor f = new ProjectFloor();
        f.name = "Level 1";
        f.fp_image = new Bitmap(400, 300);
        using (Graphics g = Graphics.FromImage(f.fp_image))
            g.Clear(Color.White);
        f.fp_layer.dimension_ppm = 10;
        // A wall at x = 200 from y = 0 to 200. The exclusion zone at the bottom right starts at y
        // = 200, below it.
        f.fp_layer.m_objects.Add(new Obstruction(200, 0, 200, 200, 0, 4));
        int[] models = { 2, 2, 3 };
        for (int i = 0; i < 3; i++)
        {
            AccessPoint ap = new AccessPoint(models[i]);
            // Access points sit at x = 60, 180 and 300, all at y = 80.
            ap.p = new Point(60 + 120 * i, 80);
            ap.name = "AP" + (i + 1);
            ap.UpdateTextNames();
            f.ap_layer.AddObject(ap);
        }
        f.zone_layer.m_objects.Add(Zone(CoverageZone.CoverageType.Normal, 10, 10, 150, 150));
        f.zone_layer.m_objects.Add(Zone(CoverageZone.CoverageType.Exclusion, 300, 200, 390, 290));
        return f;
    }

    static CoverageZone Zone(CoverageZone.CoverageType type, int x1, int y1, int x2, int y2)
    {
        CoverageZone z = new CoverageZone(type);
        z.points.AddRange(new[] { new Point(x1, y1), new Point(x2, y1), new Point(x2, y2), new Point(x1, y2) });
        return z;
    }

    static bool[] Sel(bool zones, bool f24, bool f5)
    {
        // Nine selection flags. Index 4 turns the zones section on or off, and indexes 7 and 8 are
        // the two band flags.
        return new[] { true, true, true, true, zones, false, true, f24, f5 };
    }

    static DataTable Data(C1Report report, string field)
    {
        // Returns the data table behind the named subreport field.
        return ((C1Report)report.Fields[field].Subreport).DataSource.Recordset;
    }

    static bool Plain(Color c)
    {
        // Near-white, with each channel above 240, is what uncoloured floor looks like on the
        // white floor image.
        return c.R > 240 && c.G > 240 && c.B > 240;
    }

    [Fact]
    public void AllSectionsReportHasModelCountsMapsZonesAndPages()
    {
        C1Report report = MainForm.CreateFloorReport(Floor(), Gradient(), Sel(true, true, true), "");
        foreach (string s in Sections.Take(5))
            Assert.True(report.Fields[s].Visible && report.Fields[s].Subreport != null, s);
        Assert.False(report.Fields["srSiteSurveyReport"].Visible);
        C1Report summary = (C1Report)report.Fields["Summary1"].Subreport;
        DataTable counts = Data(summary, "srSummaryDataSubReport");
        // One summary row for each model, counting two of model 2 and one of model 3.
        Assert.Equal(new[] { "GaldaviaAP 221C=2", "GaldaviaAP 320C=1" }, counts.Rows.Cast<DataRow>().Select(r => r["Name"] + "=" + r["Count"]).ToArray());
        DataTable maps = Data(report, "srPropagationAnalysis");
        Assert.Equal(4, maps.Rows.Count);
        Assert.Equal(4, Data(report, "srAutoPlacementZones").Rows.Count);
        // the report's map leaves exclusion zones uncoloured, as the live map does
        using (Bitmap map = new Bitmap(new MemoryStream((byte[])maps.Rows[0]["image"])))
        {
            // (350, 250) lies in the exclusion zone (300–390, 200–290) and must stay near white.
            // (250, 250) lies outside every zone and must be coloured.
            Assert.True(Plain(map.GetPixel(350, 250)) && !Plain(map.GetPixel(250, 250)));
        }
        report.Render();
        int pages = report.PageCount;
        C1Report noZones = MainForm.CreateFloorReport(Floor(), Gradient(), Sel(false, true, true), "");
        noZones.Render();
        // Leaving out the zones section must give fewer pages.
        Assert.True(pages >= 6 && noZones.PageCount < pages);
    }

    [Fact]
    public void SectionLeftOutIsAbsentAndComesBackInNextRun()
    {
        C1Report[] d = MainForm.LoadReportDesigns();
        ProjectFloor f = Floor();
        FloorReport fr = new FloorReport();
        fr.SetData(f.fp_layer, f.ap_layer, f.zone_layer, f.survepath_layer, f.fp_image, f.name, Gradient());
        fr.SetReportDesigns(d[0], d[1], d[2], d[3], d[4], d[5], d[6]);
        // The fifth selection turns the zones section off here and back on in the next run on the
        // same `FloorReport`.
        fr.SetUserSelections(true, true, true, false, false, false, false, true, false, "");
        C1Report r = fr.Do_Report();
        r.Render();
        int without = r.PageCount;
        Assert.False(r.Fields["srAutoPlacementZones"].Visible);
        fr.SetUserSelections(true, true, true, false, true, false, false, true, false, "");
        r = fr.Do_Report();
        r.Render();
        Assert.True(r.Fields["srAutoPlacementZones"].Visible);
        Assert.True(r.PageCount > without);
    }

    [Fact]
    public void LiveBandAndHighlightRestoredAfterReport()
    {
        ProjectFloor f = Floor();
        ((AccessPoint)f.ap_layer.Objects[1]).Highlighted = true;
        // The frequency is static. Making the report must leave it at 5500 and leave the access
        // point highlighted.
        PropagationMatrix.freq_to_calculate = 5500;
        MainForm.CreateFloorReport(f, Gradient(), Sel(false, true, false), "");
        Assert.Equal(5500, PropagationMatrix.freq_to_calculate);
        Assert.True(f.ap_layer.Objects[1].Highlighted);
    }

    [Fact]
    public void DetailBlockPerAccessPoint()
    {
        ProjectFloor f = Floor();
        // Tuner 9 has no matching row, so AP3's radio column is empty.
        f.ap_layer.Objects[2].tuner_id = 9;   // no radio_tuners row
        // An unknown model leaves both the model and the radio columns empty for AP2. Every access
        // point still gets a row and an image.
        f.ap_layer.Objects[1].device_id = 99; // model not in the database
        DataTable t = Data(MainForm.CreateFloorReport(f, Gradient(), Sel(false, false, false), ""), "srDevicePlacementDetail");
        Assert.Equal(new[] { "AP1|GaldaviaAP 221C|2.4 GHz", "AP2||", "AP3|GaldaviaAP 320C|" },
            t.Rows.Cast<DataRow>().Select(r => r["name"] + "|" + r["device"] + "|" + r["radio1"]).ToArray());
        Assert.All(t.Rows.Cast<DataRow>(), r => Assert.NotEmpty((byte[])r["imageBA"]));
    }
}
