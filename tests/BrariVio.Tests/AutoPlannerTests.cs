/*
 * xUnit tests drive the automatic access point planner, its progress dialog and its profile editor
 * on a 400 by 300 floor. Every test gets its own temporary copy of Config.sdf, reached through the
 * DataDirectory value that SqlCeConnection puts in place of |DataDirectory|. Dispose resets the
 * static matrix settings and disposes leftover forms. Run calls the planner's steps in a fixed
 * order and records coverage before and after placement. Tests of MainForm and the dialogs reach
 * private members by reflection and answer modal dialogs through timers queued with WhenShown
 * before the call that opens them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AutoPlanning;
using BrariVio;
using BrariVio.HardwareDataSetTableAdapters;
using Xunit;

[CollectionDefinition("AutoPlanner", DisableParallelization = true)]
public class AutoPlannerCollection { }

// Runs alone: it changes the hardware database (a copy) and the matrix statics.
[Collection("AutoPlanner")]
public class AutoPlannerTests : IDisposable
{
    /// <summary>
    /// Runs the shared test setup once, before the first test of this class uses any form or
    /// database.
    /// </summary>
    static AutoPlannerTests() { TestSetup.Init(); }
    /// <summary>
    /// Zone spans x 20 to 380 and y 20 to 280, and Excl spans x 250 to 380 and y 180 to 280, so
    /// Excl cuts the zone's lower-right corner out rather than lying outside it.
    /// </summary>
    static readonly Rectangle Zone = new Rectangle(20, 20, 360, 260), Excl = new Rectangle(250, 180, 130, 100);

    /// <summary>
    /// xUnit builds a new instance per test, so each test writes to a fresh GUID-named copy and
    /// leaves the Config.sdf beside the test binaries untouched. material_attenuation is static, so
    /// it is set again here before each test.
    /// </summary>
    public AutoPlannerTests()
    {
        string dir = Path.Combine(Path.GetTempPath(), "autoplanner-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.sdf"), Path.Combine(dir, "Config.sdf"));
        AppDomain.CurrentDomain.SetData("DataDirectory", dir);
        PropagationMatrix.material_attenuation = new double[] { 10 };
    }

    /// <summary>
    /// Forms are copied to an array first because disposing one removes it from OpenForms during
    /// the loop. Clearing DataDirectory makes SqlCeConnection fall back to the base directory.
    /// pixilate_size and ray_angle_step are static and some tests lower them, so they go back to 4
    /// and 1.0 here.
    /// </summary>
    public void Dispose()
    {
        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            f.Dispose();
        AppDomain.CurrentDomain.SetData("DataDirectory", null);
        PropagationMatrix.pixilate_size = 4;
        PropagationMatrix.ray_angle_step = 1.0;
    }

    /// <summary>
    /// Corners are added top-left, top-right, bottom-right, bottom-left, so the polygon follows the
    /// rectangle's edges in order.
    /// </summary>
    static CoverageZone Poly(CoverageZone.CoverageType t, Rectangle r)
    {
        CoverageZone z = new CoverageZone(t);
        z.points.AddRange(new object[] { r.Location, new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) });
        return z;
    }

    /// <summary>
    /// Every test that needs a floor builds it here; the scale of 10 set on the wall layer is also
    /// the factor Run multiplies the coverage radius by.
    /// </summary>
    static void Floor(DrawingLayer walls, DrawingLayer zones)
    {
        walls.dimension_ppm = 10;
        walls.AddObject(new Obstruction(200, 0, 200, 200, 0, 4));
        zones.AddObject(Poly(CoverageZone.CoverageType.Normal, Zone));
        zones.AddObject(Poly(CoverageZone.CoverageType.Exclusion, Excl));
    }

    static AccessPoint Ap(int x, int y, int power, bool pinned)
    {
        AccessPoint ap = new AccessPoint(1);
        ap.p = new Point(x, y);
        ap.tx_power = power;
        ap.pinned = pinned;
        return ap;
    }

    /// <summary>
    /// Configure comes first. percents[0] is read after ApplyPinnedAccessPoints but before
    /// PlaceAtCandidates, so it holds coverage from pinned access points alone, while percents[1]
    /// holds it after planning. The scaled radius is cast to int, so a radius of 8.37 becomes 83.
    /// The template access point uses power 12, the same value passed to GetCoverageRadius.
    /// </summary>
    static AutoPlanner Run(APLayer aps, int[] percents)
    {
        DrawingLayer walls = new DrawingLayer(), zones = new DrawingLayer();
        Floor(walls, zones);
        PropagationMatrix m = new PropagationMatrix(400, 300);
        AutoPlanner p = new AutoPlanner();
        int r = (int)(10 * m.GetCoverageRadius(5500, -70, 12, 3.0));
        p.Configure(m, Ap(0, 0, 12, false), zones, walls, aps, r, 1.0, -70);
        p.ClearResults();
        p.RenderCoverageMap();
        p.ApplyPinnedAccessPoints();
        percents[0] = p.GetCoveragePercent();
        p.PlaceAtCandidates();
        p.PlanAllAccessPoints();
        percents[1] = p.GetCoveragePercent();
        return p;
    }

    /// <summary>
    /// Looks up an instance field, public or not, on the object's runtime type; private fields of a
    /// base class are not found. A wrong name gives a null FieldInfo and so a
    /// NullReferenceException, and a wrong T gives an InvalidCastException.
    /// </summary>
    static T Get<T>(object o, string field)
    {
        return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    // Acts once on the newest visible form of type T, from the message loop of a modal dialog.
    static void WhenShown<T>(Action<T> act) where T : Form
    {
        // A Windows Forms timer ticks on the UI thread's message loop, which ShowDialog keeps
        // running, so the callback reaches a dialog while the test is blocked inside the call that
        // opened it. For that reason WhenShown must be called before that call. The timer polls
        // every 30 ms for up to 20 seconds.
        Timer t = new Timer();
        t.Interval = 30;
        DateTime end = DateTime.Now.AddSeconds(20);
        t.Tick += (s, e) =>
        {
            T f = Application.OpenForms.OfType<T>().LastOrDefault(x => x.Visible);
            // Before the deadline a missing form just waits for the next tick; after the deadline
            // the timer stops without calling act, and any dialog stays open.
            if (f == null && DateTime.Now < end) return;
            // Stopping before act keeps a tick that fires while act runs, for instance inside a
            // nested dialog, from acting a second time.
            t.Stop();
            if (f != null) act(f);
        };
        t.Start();
    }

    /// <summary>
    /// Checks the planner's points against both rectangles, then recomputes coverage from those
    /// points alone in a fresh matrix, apart from the planner's own percentage.
    /// </summary>
    [Fact]
    public void PlannerCoversZoneAtSignalLevelAndAvoidsExclusion()
    {
        int[] pc = new int[2];
        ArrayList pts = Run(new APLayer(), pc).GetChosenPoints();
        Assert.NotEmpty(pts);
        foreach (Point p in pts)
            Assert.True(Zone.Contains(p) && !Excl.Contains(p), p.ToString());
        Assert.True(pc[1] >= PropagationMatrix.auto_fitness_thold, "percent " + pc[1]);

        // the chosen access points, computed on their own, give -70 dBm over the zone
        DrawingLayer walls = new DrawingLayer(), zones = new DrawingLayer();
        Floor(walls, zones);
        PropagationMatrix m = new PropagationMatrix(400, 300);
        m.drawing_layer = walls;
        m.ap_layer = new APLayer();
        foreach (Point p in pts)
            m.ap_layer.AddObject(Ap(p.X, p.Y, 12, false));
        m.populateModel();
        int n = 0, ok = 0;
        // Samples every 10 pixels, starting 5 inside the zone: 36 columns (x 25 to 375) by 26 rows
        // (y 25 to 275) give 936 points. The exclusion removes 13 by 10 of them, leaving n = 806.
        for (int y = Zone.Top + 5; y < Zone.Bottom; y += 10)
            for (int x = Zone.Left + 5; x < Zone.Right; x += 10)
                if (!Excl.Contains(x, y))
                {
                    n++;
                    if (m.GetBlockSNR2(x, y) >= -70 - PropagationMatrix.NOISE_FLOOR) ok++;
                }
        // With n = 806 the check needs ok of at least 726: 726 times 100 is 72600, which reaches
        // 806 times 90 = 72540, while 725 gives only 72500.
        Assert.True(ok * 100 >= n * 90, ok + " of " + n);
    }

    /// <summary>
    /// A pinned access point at power 30 already reaches the threshold before placement, so nothing
    /// is chosen. The same object, unpinned in the same layer, must give 0 percent before
    /// placement, and the planner must then choose points.
    /// </summary>
    [Fact]
    public void PinnedAccessPointCountsUnpinnedDoesNot()
    {
        APLayer aps = new APLayer();
        aps.AddObject(Ap(100, 150, 30, true));
        int[] pinned = new int[2];
        Assert.Empty(Run(aps, pinned).GetChosenPoints());
        Assert.True(pinned[0] >= PropagationMatrix.auto_fitness_thold);

        aps.Objects[0].pinned = false;
        int[] unpinned = new int[2];
        Assert.NotEmpty(Run(aps, unpinned).GetChosenPoints());
        Assert.Equal(0, unpinned[0]);
    }

    /// <summary>
    /// An unconfigured planner reports 0. A pinned access point at power 6 near the zone's top-left
    /// corner must cover between 1 and 60 percent alone, and planning must raise the percentage
    /// further.
    /// </summary>
    [Fact]
    public void CoveragePercentRisesFromPinnedShare()
    {
        APLayer aps = new APLayer();
        aps.AddObject(Ap(60, 60, 6, true));
        int[] pc = new int[2];
        Assert.Equal(0, new AutoPlanner().GetCoveragePercent());
        Run(aps, pc);
        Assert.InRange(pc[0], 1, 60);
        Assert.InRange(pc[1], pc[0] + 1, 100);
    }

    /// <summary>
    /// Builds a MainForm without showing it, calls its private InitializeDisplayPanel and points a
    /// new matrix at the form's layers. The AccessPoint(2) in loadedItems, together with the single
    /// selected gallery item, is the model the planned access points take (device_id 2 in the OK
    /// test). Of the two access points added, only the one at (100, 150) is pinned. The queued
    /// answer picks index 2 in the profile list and closes the configuration dialog once the click
    /// handler opens it.
    /// </summary>
    MainForm Plan()
    {
        MainForm f = new MainForm();
        f.GetType().GetMethod("InitializeDisplayPanel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, null);
        Floor(f.floorplan_drawing, f.zone_drawing);
        f.matrix = new PropagationMatrix(400, 300);
        f.matrix.drawing_layer = f.floorplan_drawing;
        f.matrix.zone_layer = f.zone_drawing;
        f.matrix.ap_layer = f.ap_drawing;
        Get<ArrayList>(f, "loadedItems").Add(new AccessPoint(2));
        C1.Win.C1Ribbon.RibbonGallery g = Get<C1.Win.C1Ribbon.RibbonGallery>(f, "deviceGallery");
        g.Items.Add(new C1.Win.C1Ribbon.RibbonGalleryItem("model", null));
        g.SelectedIndex = 0;
        f.ap_drawing.AddObject(Ap(100, 150, 6, true));
        f.ap_drawing.AddObject(Ap(300, 100, 6, false));
        WhenShown<AutoPlannerConfigForm>(c =>
        {
            Get<ListBox>(c, "profileListBox").SelectedIndex = 2;
            Get<Button>(c, "closeButton").PerformClick();
        });
        return f;
    }

    /// <summary>
    /// Calls the private handler directly, with a null sender and empty event arguments.
    /// </summary>
    static void Click(MainForm f)
    {
        f.GetType().GetMethod("OnTxAutoAssignmentClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, EventArgs.Empty });
    }

    /// <summary>
    /// The unpinned access point from Plan has power 6, so every non-pinned item passing the power
    /// check of 16 shows it was removed and only planned ones remain. The last assertion requires
    /// every name to be distinct.
    /// </summary>
    [Fact]
    public void TxAutoAssignmentOkReplacesUnpinnedWithPlannedModel()
    {
        MainForm f = Plan();
        AccessPoint pinned = f.ap_drawing.Objects[0];
        Click(f);
        Assert.Contains(pinned, f.ap_drawing.Objects);
        Assert.True(f.ap_drawing.Objects.Count > 1);
        foreach (AccessPoint ap in f.ap_drawing.Objects.Where(a => a != pinned))
        {
            Assert.Equal(2, ap.device_id);
            Assert.Equal(16, ap.tx_power);   // "Location" profile
            Assert.True(Zone.Contains(ap.p) && !Excl.Contains(ap.p));
        }
        Assert.Equal(f.ap_drawing.Objects.Count, f.ap_drawing.Objects.Select(a => a.name).Distinct().Count());
        f.Dispose();
    }

    /// <summary>
    /// Finer static matrix settings are set before Plan, and Dispose restores them. Two timers run
    /// together: the one queued in Plan answers the profile dialog, and this one presses button1 on
    /// the progress dialog. Afterwards the layer must hold the same objects in the same order.
    /// </summary>
    [Fact]
    public void TxAutoAssignmentCancelLeavesPlan()
    {
        PropagationMatrix.pixilate_size = 1;
        PropagationMatrix.ray_angle_step = 0.1;
        MainForm f = Plan();
        AccessPoint[] before = f.ap_drawing.Objects.ToArray();
        WhenShown<AutoPlace2Form>(p => Get<Button>(p, "button1").PerformClick());
        Click(f);
        Assert.Equal(before, f.ap_drawing.Objects.ToArray());
        f.Dispose();
    }

    /// <summary>
    /// Runs the progress dialog directly, with every input it reads set by hand. The completion
    /// handler is attached before ShowDialog. BackgroundWorker raises RunWorkerCompleted through
    /// the UI message loop, so after the dialog returns, the test pumps messages with DoEvents for
    /// up to 60 seconds until the handler has run.
    /// </summary>
    [Fact]
    public void CancelStopsThePlannerWorker()
    {
        PropagationMatrix.pixilate_size = 1;
        AutoPlace2Form p = new AutoPlace2Form();
        p.matrix = new PropagationMatrix(400, 300);
        p.zoneLayer = new DrawingLayer();
        p.drawingLayer = new DrawingLayer();
        Floor(p.drawingLayer, p.zoneLayer);
        p.apLayer = new APLayer();
        p.ap = Ap(0, 0, 6, false);
        p.est_radius = 60;
        p.signal_level = -65;
        bool cancelled = false, done = false;
        Get<System.ComponentModel.BackgroundWorker>(p, "backgroundWorker1").RunWorkerCompleted += (s, e) =>
        {
            cancelled = e.Cancelled;
            done = true;
        };
        WhenShown<AutoPlace2Form>(x => Get<Button>(x, "button1").PerformClick());
        Assert.Equal(DialogResult.Cancel, p.ShowDialog());
        DateTime end = DateTime.Now.AddSeconds(60);
        while (!done && DateTime.Now < end)
            Application.DoEvents();
        Assert.True(cancelled);
        Assert.Empty(p.GetAutoPlannerResult());
        p.Dispose();
    }

    /// <summary>
    /// Loads the applications table afresh on each call, so assertions see what the form wrote to
    /// the database; a missing name gives null.
    /// </summary>
    static HardwareDataSet.applicationsRow Row(string name)
    {
        HardwareDataSet data = new HardwareDataSet();
        new applicationsTableAdapter().Fill(data.applications);
        return data.applications.FirstOrDefault(r => r.name == name);
    }

    /// <summary>
    /// Show is not modal, so PerformClick on addButton opens the name dialog modally, and the
    /// queued timer fills in the name and presses OK inside that loop. The new profile starts at
    /// power 12. After applying 24, power must be 24 and sensitivity -70. After deletion the
    /// selection must move off the deleted profile.
    /// </summary>
    [Fact]
    public void ProfileAddEditDelete()
    {
        AutoPlannerConfigForm c = new AutoPlannerConfigForm();
        c.Show();
        WhenShown<NewAutoPlannerConfigNameForm>(n =>
        {
            Get<Control>(n, "_textBoxProfileName").Text = "Office";
            Get<Button>(n, "_buttonOK").PerformClick();
        });
        Get<Button>(c, "addButton").PerformClick();
        Assert.Equal("Office", c.ProfileName);
        Assert.Equal(12, Row("Office").power);

        Get<ComboBox>(c, "powerComboBox").SelectedItem = "24";
        Get<Button>(c, "applyButton").PerformClick();
        Assert.Equal(24, Row("Office").power);
        Assert.Equal(-70, Row("Office").sensitivity);

        Get<Button>(c, "deleteButton").PerformClick();
        Assert.Null(Row("Office"));
        Assert.NotEqual("Office", c.ProfileName);
        c.Dispose();
    }

    /// <summary>
    /// First deletes every applications row from this test's copy, iterating over a snapshot taken
    /// with ToArray. With an empty list the delete button must start disabled and become enabled
    /// once the first profile is added.
    /// </summary>
    [Fact]
    public void ProfileListWithNoRowsOpensAndTakesANewProfile()
    {
        applicationsTableAdapter a = new applicationsTableAdapter();
        HardwareDataSet data = new HardwareDataSet();
        a.Fill(data.applications);
        foreach (HardwareDataSet.applicationsRow r in data.applications.ToArray())
            a.Delete(r.name);
        AutoPlannerConfigForm c = new AutoPlannerConfigForm();
        c.Show();
        Assert.False(Get<Button>(c, "deleteButton").Enabled);
        WhenShown<NewAutoPlannerConfigNameForm>(n =>
        {
            Get<Control>(n, "_textBoxProfileName").Text = "First";
            Get<Button>(n, "_buttonOK").PerformClick();
        });
        Get<Button>(c, "addButton").PerformClick();
        Assert.Equal("First", c.ProfileName);
        Assert.True(Get<Button>(c, "deleteButton").Enabled);
        c.Dispose();
    }

    /// <summary>
    /// Stores a profile with power 13, sensitivity -66.5 and orientation x, selects the last list
    /// item where the test expects that row, and switches orientation before applying. Power and
    /// sensitivity must come back unchanged, while orientation must no longer be x.
    /// </summary>
    [Fact]
    public void StoredValueOutsideTheListSurvivesApply()
    {
        new applicationsTableAdapter().Insert("Odd", -66.5, 13, 1, "x", false);
        AutoPlannerConfigForm c = new AutoPlannerConfigForm();
        c.Show();
        ListBox list = Get<ListBox>(c, "profileListBox");
        list.SelectedIndex = list.Items.Count - 1;
        Get<RadioButton>(c, "lateralRadioButton").Checked = true;
        Get<Button>(c, "applyButton").PerformClick();
        Assert.Equal(13, Row("Odd").power);
        Assert.Equal(-66.5, Row("Odd").sensitivity);
        Assert.NotEqual("x", Row("Odd").orientation);
        c.Dispose();
    }
}
