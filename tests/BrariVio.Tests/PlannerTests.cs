/*
 * Exercises the planner on a shared, started main form: placing, dragging, editing, copying and
 * deleting access points, drawing zones, switching map modes, and saving and reopening a project.
 * Each test body runs on the form's UI thread through `OnUi`, and starts a new floor with
 * `NewFloor` when it needs a clean one. Coverage is computed after a change is made, so assertions
 * on SNR poll with `Until`. Modal dialogs are answered by `WhenShown`, which must be armed before
 * the call that opens the dialog.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrariVio;
using Xunit;
using static UiForm;


// The planner jobs on a started MainForm: its own UI thread runs the form, each test body runs there.
public class PlannerTests : IClassFixture<UiForm>
{
    static PlannerTests() { TestSetup.Init(); }
    /// <summary>
    /// Includes static members, so `F` and `Call` can also reach static fields and methods.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    static object F(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }
    /// <summary>
    /// Looks the method up by name only, with no parameter count to pick between overloads.
    /// </summary>
    static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }
    static DisplayBox Box { get { return form.displayPannel; } }
    static MouseEventArgs M(int x, int y, MouseButtons b = MouseButtons.Left) { return new MouseEventArgs(b, 1, x, y, 0); }

    /// <summary>
    /// Checks up to 200 times, about 25 ms apart. Between checks it pumps queued UI messages, then
    /// checks once more at the end.
    /// </summary>
    static bool Until(Func<bool> done)
    {
        for (int i = 0; i < 200; i++)
        {
            if (done()) return true;
            Application.DoEvents();
            Thread.Sleep(25);
        }
        return done();
    }

    static void NewFloor()
    {
        // The new floor's AP layer must become the form's active AP drawing.
        Assert.Same(UiForm.NewFloor("T").ap_layer, form.ap_drawing);
    }

    /// <summary>
    /// Selects a model in the device gallery, then presses and releases at the same pixel to place
    /// one access point. The newest object in the layer is returned as the one placed.
    /// </summary>
    static AccessPoint Place(int model, int x, int y)
    {
        ((C1.Win.C1Ribbon.RibbonGallery)F(form, "deviceGallery")).SelectedIndex = model;
        Call(form, "AccessPointMouseDownHandler", Box, M(x, y));
        Call(form, "AccessPointMouseUpHandler", Box, M(x, y));
        return form.ap_drawing.Objects.Last();
    }

    /// <summary>
    /// Reads the SNR of the matrix block that holds the given pixel.
    /// </summary>
    static int Snr(int x, int y) { return form.matrix.GetBlockSNR2(x, y); }

    [Fact]
    public void PlacesAccessPointsOfTheGalleryModelWithCoverage()
    {
        OnUi(() =>
        {
            NewFloor();
            Place(1, 100, 100);
            Place(1, 300, 100);
            AccessPoint c = Place(0, 100, 250);
            // Gallery index 1 gives device 2 and index 0 gives device 1. Names are numbered in the
            // order the access points were placed.
            Assert.Equal(new[] { 2, 2, 1 }, form.ap_drawing.Objects.Select(a => a.device_id).ToArray());
            Assert.Equal(new[] { "AP1", "AP2", "AP3" }, form.ap_drawing.Objects.Select(a => a.name).ToArray());
            Assert.Equal("GaldaviaAP 11C", c.device_name_text);
            Assert.Equal(new Point(100, 250), c.p);
            // Coverage appears some time after placement, so the check polls.
            Assert.True(Until(() => Snr(100, 250) > 30 && Snr(300, 100) > 30));
        });
    }

    [Fact]
    public void DraggingBehindTheWallLowersCoverage()
    {
        OnUi(() =>
        {
            NewFloor();
            AccessPoint ap = Place(1, 100, 150);
            Assert.True(Until(() => Snr(150, 150) > 30));
            int before = Snr(150, 150);
            // A drag is a press on the access point, a move, then a release at the new spot.
            Call(form, "AccessPointMouseDownHandler", Box, M(100, 150));
            Call(form, "AccessPointMouseMoveHandler", Box, M(300, 150));
            Call(form, "AccessPointMouseUpHandler", Box, M(300, 150));
            Assert.Equal(new Point(300, 150), ap.p);
            // Once the access point is at (300, 150), the SNR at (150, 150) must fall by more than
            // 12 dB.
            Assert.True(Until(() => Snr(150, 150) < before - 12));
        });
    }

    // Closes the next modal dialog of type T after changing it.
    static void WhenShown<T>(Action<T> answer, Func<T, bool> which = null) where T : Form
    {
        // The timer ticks on the UI thread even while a modal dialog runs its own message loop.
        // That lets it reach the dialog opened by the next call.
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        t.Interval = 100;
        t.Tick += delegate
        {
            // Looks for the first visible form of type T that passes the optional filter.
            T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
            if (dlg == null) return;
            // Stops before answering, so each arming handles exactly one dialog.
            t.Stop();
            answer(dlg);
        };
        t.Start();
    }

    [Fact]
    public void DoubleClickEditsPowerAndCoverageShrinks()
    {
        OnUi(() =>
        {
            NewFloor();
            Place(1, 100, 150);
            Assert.True(Until(() => Snr(180, 150) > 20));
            int before = Snr(180, 150);
            WhenShown<EditAccessPointForm>(d =>
            {
                ((NumericUpDown)F(d, "powerBox")).Value = 5;
                ((TextBox)F(d, "nameBox")).Text = "Lobby";
                ((Button)F(d, "okButton")).PerformClick();
            });
            // Double-clicking the access point opens the editor modally. The armed timer sets
            // power 5 and the name "Lobby", then presses OK.
            Call(form, "AccessPointDoubleClickHandler", Box, M(100, 150));
            AccessPoint ap = form.ap_drawing.Objects.Single();
            Assert.Equal(5, ap.tx_power);
            Assert.Equal("Lobby", ap.name);
            // After the power change, the SNR at (180, 150) must settle within 1 dB of 15 dB below
            // its earlier value.
            Assert.True(Until(() => Math.Abs(Snr(180, 150) - (before - 15)) <= 1));
        });
    }

    [Fact]
    public void EditorRefusesShortControllerIdAndKeepsTheAccessPoint()
    {
        OnUi(() =>
        {
            AccessPoint ap = new AccessPoint(2);
            // The editor is never shown here; `OnOkClick` is called on it directly.
            EditAccessPointForm d = new EditAccessPointForm();
            d.SetAccessPoint(ap, form.zalnoFenDB, new APLayer());
            ((ComboBox)F(d, "modelCombo")).SelectedIndex = 2;
            ((CheckBox)F(d, "syncCheck")).Checked = true;
            ((ComboBox)F(d, "wtpCombo")).Text = "GAP32";
            // Closes whatever other form appears, which is expected when the short controller id
            // is refused.
            WhenShown<Form>(m => m.Close(), m => m != form && m != d);
            Call(d, "OnOkClick", null, EventArgs.Empty);
            // Refusing the id leaves the access point unchanged: still device 2, with sync off.
            Assert.Equal(2, ap.device_id);
            Assert.False(ap.sync2zalnofen);
            ((ComboBox)F(d, "wtpCombo")).Text = "GAP320X1";
            // With the longer id, OK succeeds. Model combo index 2 becomes device 3, and sync is
            // on with that id.
            Call(d, "OnOkClick", null, EventArgs.Empty);
            Assert.Equal(DialogResult.OK, d.DialogResult);
            Assert.True(ap.device_id == 3 && ap.sync2zalnofen && ap.sync_wtp_id == "GAP320X1");
        });
    }

    [Fact]
    public void ContextMenuCopiesPastesAndDeletes()
    {
        OnUi(() =>
        {
            NewFloor();
            AccessPoint ap = Place(0, 100, 150);
            // A right-button release on the access point sets what the context menu's commands act
            // on.
            Call(form, "AccessPointMouseUpHandler", Box, M(100, 150, MouseButtons.Right));
            Call(form, "OnCopyCommandClick", null, null);
            // A right-button release at the empty spot (300, 150) sets where the paste lands.
            Call(form, "AccessPointMouseUpHandler", Box, M(300, 150, MouseButtons.Right));
            Call(form, "OnPasteCommandClick", null, null);
            AccessPoint copy = form.ap_drawing.Objects.Last();
            // The copy is a new object of the same model at the paste spot. It gets the next free
            // name, AP2.
            Assert.True(copy != ap && copy.p == new Point(300, 150) && copy.device_id == 1 && copy.name == "AP2");
            Assert.True(Until(() => Snr(300, 150) > 30));
            Call(form, "AccessPointMouseUpHandler", Box, M(300, 150, MouseButtons.Right));
            // The last right-click was on the copy, so delete removes the copy and leaves the
            // original.
            Call(form, "OnDeleteCommandClick", null, null);
            Assert.Same(ap, form.ap_drawing.Objects.Single());
            Assert.True(Until(() => Snr(300, 150) < 30));
        });
    }

    [Fact]
    public void SymbolTogglesSwitchSnrAndDataRateMapsAndLabels()
    {
        OnUi(() =>
        {
            NewFloor();
            ((C1.Win.C1Ribbon.RibbonToggleButton)F(form, "showDataRateToggle")).Pressed = true;
            Call(form, "OnDataRateMapClick", null, EventArgs.Empty);
            Assert.Equal(PropagationMatrix.PropMapDispaly.DATARATE, form.matrix.propmap_type);
            ((C1.Win.C1Ribbon.RibbonToggleButton)F(form, "showHeatMapToggle")).Pressed = true;
            Call(form, "OnSnrMapClick", null, EventArgs.Empty);
            Assert.Equal(PropagationMatrix.PropMapDispaly.SNR, form.matrix.propmap_type);
            form.ap_drawing.show_items_flags = DrawingObject.DisplayItems.OBJ_NAME | DrawingObject.DisplayItems.AP_DEVICE_TYPE;
            // `OnShowLabelsClick` flips only the device-type label bit. Here the first call clears
            // it and the second sets it again.
            Call(form, "OnShowLabelsClick", null, EventArgs.Empty);
            Assert.Equal(DrawingObject.DisplayItems.None, form.ap_drawing.show_items_flags & DrawingObject.DisplayItems.AP_DEVICE_TYPE);
            Call(form, "OnShowLabelsClick", null, EventArgs.Empty);
            Assert.NotEqual(DrawingObject.DisplayItems.None, form.ap_drawing.show_items_flags & DrawingObject.DisplayItems.AP_DEVICE_TYPE);
        });
    }

    [Fact]
    public void DrawsAZoneOfEachTypeThatShowsAndFeedsTheMatrix()
    {
        OnUi(() =>
        {
            NewFloor();
            Place(1, 100, 150);
            C1.Win.C1Ribbon.RibbonComboBox type = (C1.Win.C1Ribbon.RibbonComboBox)F(form, "colorRangeComboBox");
            // Combo index 0, 1 and 2 give Normal, Limited and Exclusion zones. Each is a 50 px
            // square at x = 20, 80 and 140.
            for (int i = 0; i < 3; i++)
            {
                type.SelectedIndex = i;
                int x = 20 + i * 60;
                foreach (Point p in new[] { new Point(x, 20), new Point(x + 50, 20), new Point(x + 50, 70), new Point(x, 70) })
                {
                    // Each corner is added with a move, then a press.
                    Call(form, "ZoneMouseMoveHandler", Box, M(p.X, p.Y));
                    Call(form, "ZoneMouseDownHandler", Box, M(p.X, p.Y));
                }
                // A second press at the last corner, then a double-click, closes the zone. Each
                // zone must still hold exactly 4 points.
                Call(form, "ZoneMouseDownHandler", Box, M(x, 70));
                Call(form, "ZoneDoubleClickHandler", Box, M(x, 70));
            }
            CoverageZone[] zones = form.zone_drawing.m_objects.Cast<CoverageZone>().ToArray();
            Assert.Equal(new[] { CoverageZone.CoverageType.Normal, CoverageZone.CoverageType.Limited, CoverageZone.CoverageType.Exclusion }, zones.Select(z => z.type).ToArray());
            Assert.All(zones, z => Assert.Equal(4, z.num_points));
            Assert.Equal(DrawingObject.DisplayItems.CZ_NORMAL | DrawingObject.DisplayItems.CZ_LIMITED | DrawingObject.DisplayItems.CZ_EXCLUSION, form.zone_drawing.show_items_flags);
            Assert.True(Until(() =>
            {
                Bitmap map = form.matrix.BuildPropagationImage();
                // (165, 45) lies in the exclusion square (140–190), which must stay transparent.
                // (105, 45) lies in the limited square (80–130), which must be coloured.
                return map != null && map.GetPixel(165, 45).A == 0 && map.GetPixel(105, 45).A != 0;
            }));
        });
    }

    [Fact]
    public void AntennaPatternShowsAndHidesRadios()
    {
        OnUi(() =>
        {
            // Device 2's pattern lists three radios. Unchecking radio 2 must hide only its chart
            // series.
            AntennaForm f = new AntennaForm();
            f.device_id = 2;
            f.Show();
            try
            {
                CheckedListBox radios = (CheckedListBox)F(f, "checkedListBox1");
                C1.Win.C1Chart.ChartDataSeriesCollection series = ((C1.Win.C1Chart.C1Chart)F(f, "c1Chart1")).ChartGroups[0].ChartData.SeriesList;
                Assert.Equal(3, radios.Items.Count);
                Assert.True(series[0].PointData.Count > 0);
                radios.SetItemChecked(2, false);
                Assert.Equal(C1.Win.C1Chart.SeriesDisplayEnum.Hide, series[2].Display);
                Assert.Equal(C1.Win.C1Chart.SeriesDisplayEnum.Show, series[0].Display);
            }
            finally { f.Close(); }
        });
    }

    [Fact]
    public void AccessPointListShowsInfoAndDeletes()
    {
        OnUi(() =>
        {
            NewFloor();
            Place(1, 100, 150);
            AccessPoint b = Place(0, 300, 150);
            PlannerLeftPane pane = (PlannerLeftPane)F(form, "plannerPane");
            TreeView tree = (TreeView)F(pane, "treeView");
            // Selecting the second access point's node fills the info list: row 0 with its name
            // and row 1 with its model.
            tree.SelectedNode = tree.Nodes[0].Nodes[1];
            ListView list = (ListView)F(F(pane, "c1List"), "list");
            Assert.Equal("AP2", list.Items[0].SubItems[1].Text);
            Assert.Equal("GaldaviaAP 11C", list.Items[1].SubItems[1].Text);
            // an edited access point keeps its place in the list
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            WhenShown<EditAccessPointForm>(d =>
            {
                ((TextBox)F(d, "nameBox")).Text = "Lobby";
                ((Button)F(d, "okButton")).PerformClick();
            });
            // Edits the first access point through the pane. Its list row must show the new name
            // in the same place.
            Call(pane, "editClick", null, null);
            Assert.Equal("Lobby", form.ap_drawing.Objects[0].name);
            Assert.Equal("Lobby", list.Items[0].SubItems[1].Text);
            tree.SelectedNode = tree.Nodes[0].Nodes[1];
            Assert.True(Until(() => Snr(300, 150) > 30));
            // Deleting the selected second node removes that access point, its tree node and,
            // after recalculation, its coverage.
            Call(pane, "deleteClick", null, null);
            Assert.DoesNotContain(b, form.ap_drawing.Objects);
            Assert.Equal(1, tree.Nodes[0].Nodes.Count);
            Assert.True(Until(() => Snr(300, 150) < 30));
        });
    }

    [Fact]
    public void PropagationSettingsFromTheRibbonChangeTheMap()
    {
        // `snr_floor` is static and shared by every test, so it is saved here and restored in
        // `finally`.
        double floor = PropagationMatrix.snr_floor;
        try
        {
            OnUi(() =>
            {
                NewFloor();
                Place(1, 100, 150);
                Assert.True(Until(() => Snr(180, 150) > 0));
                int s = Snr(180, 150);
                WhenShown<PropagationConfiguraitonForm>(d =>
                {
                    ((C1.Win.C1Input.C1TextBox)F(d, "snrFloorBox")).Value = (double)(s + 5);
                    ((Button)F(d, "okButton")).PerformClick();
                });
                // Invoking `OnClick` on the ribbon button in field `opacityDecreaseButton` is what
                // opens the configuration dialog here.
                Call(F(form, "opacityDecreaseButton"), "OnClick");
                Assert.Equal(s + 5, PropagationMatrix.snr_floor);
                // The floor is now 5 dB above the point's SNR, so that cell must report -128.
                Assert.True(Until(() => Snr(180, 150) == -128));
                ((C1.Win.C1Ribbon.RibbonNumericBox)F(form, "gridSizeBox")).Value = 20;
                // The grid size set on the ribbon must reach the display. It is then set back to
                // 10.
                Assert.Equal(20, Box.grid_size);
                ((C1.Win.C1Ribbon.RibbonNumericBox)F(form, "gridSizeBox")).Value = 10;
            });
        }
        finally { PropagationMatrix.snr_floor = floor; }
    }

    [Fact]
    public void ThresholdComboHidesWeakCellsAndTooltipGivesRssi()
    {
        double floor = PropagationMatrix.snr_floor;
        try
        {
            OnUi(() =>
            {
                NewFloor();
                Place(1, 100, 150);
                C1.Win.C1Ribbon.RibbonComboBox threshold = (C1.Win.C1Ribbon.RibbonComboBox)F(form, "thresholdComboBox");
                // Threshold index 0 sets the floor to 35. The reset handler below sets it back to
                // 15.
                threshold.SelectedIndex = 0;
                Assert.Equal(35, PropagationMatrix.snr_floor);
                Call(form, "OnResetHideValueClick", null, EventArgs.Empty);
                Assert.Equal(15, PropagationMatrix.snr_floor);
                Assert.True(Until(() => Snr(150, 150) > 0));
                int snr = Snr(150, 150);
                ((C1.Win.C1Ribbon.RibbonTab)F(form, "planTab")).Selected = true;
                // With the plan tab selected, moving the cursor updates the display's tooltip.
                form.UpdateCursor(new Point(150, 150));
                string tip = ((ToolTip)F(form, "toolTip")).GetToolTip(Box);
                // The tooltip's RSSI is SNR - 95; for example, an SNR of 40 reads "RSSI -55dBm".
                Assert.Contains("RSSI " + (snr - 95) + "dBm", tip);
            });
        }
        finally { PropagationMatrix.snr_floor = floor; }
    }

    [Fact]
    public void SavedProjectReopensWithAccessPointsAndZones()
    {
        OnUi(() =>
        {
            // The fixture's form is shared, so floors left by earlier tests are cleared before
            // saving.
            Call(form, "ClearProject");
            NewFloor();
            Place(1, 100, 150);
            Place(0, 300, 150);
            CoverageZone z = new CoverageZone(CoverageZone.CoverageType.Limited);
            z.points.AddRange(new object[] { new Point(10, 10), new Point(90, 10), new Point(90, 90) });
            form.zone_drawing.AddObject(z);
            string file = Path.Combine(Path.GetTempPath(), "planner_test_" + Guid.NewGuid().ToString("N") + ".fpd");
            Call(form, "SaveProjectArchive", file);
            try
            {
                Call(form, "ClearProject");
                Assert.Empty(form.floorsDB);
                Call(form, "LoadProjectFile", file);
                // Device ids return in placement order, and the second access point's position is
                // kept.
                Assert.Equal(new[] { 2, 1 }, form.ap_drawing.Objects.Select(a => a.device_id).ToArray());
                Assert.Equal(new Point(300, 150), form.ap_drawing.Objects[1].p);
                CoverageZone back = (CoverageZone)form.zone_drawing.m_objects.Cast<object>().Single();
                Assert.Equal(CoverageZone.CoverageType.Limited, back.type);
                Assert.True(Until(() => Snr(300, 150) > 30));
            }
            finally { File.Delete(file); }
        });
    }
}
