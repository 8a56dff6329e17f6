/*
 * Drives the results tab of one MainForm through reflection: private handlers are invoked by name,
 * private ribbon fields are read and set, and mouse presses go straight to the placement handlers
 * rather than through real input. Because form is a static member reached through the UiForm
 * fixture, all tests in the class share one window, so each test first rebuilds its floor with
 * NewFloor. A test then checks a mode box and clicks at the pixel positions of the placed access
 * points. Modal dialogs are answered by a Windows Forms timer whose ticks fire inside the dialog's
 * own message loop, so the blocking call returns before the assertions run.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrariVio;
using BrariVio.RTHeatMap;
using C1.Win.C1Ribbon;
using Xunit;
using static UiForm;

// The results tab ("Main" of the unnamed group) and the ruler and drawing menus on a started MainForm.
public class ResultsTests : IClassFixture<UiForm>
{
    /// <summary>
    /// A static constructor runs before any member of the class is used, so TestSetup.Init has run
    /// before the first test starts.
    /// </summary>
    static ResultsTests() { TestSetup.Init(); }
    /// <summary>
    /// The flags cover every member kind so private fields and handlers can be found by name; a
    /// misspelt name makes GetField or GetMethod return null, and the next call then throws
    /// NullReferenceException.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
    /// <summary>
    /// GetMethod by name alone throws AmbiguousMatchException if the handler is overloaded; an
    /// exception inside the handler arrives wrapped in TargetInvocationException.
    /// </summary>
    static void Call(string name, params object[] args) { typeof(MainForm).GetMethod(name, Any).Invoke(form, args); }
    static DisplayBox Box { get { return form.displayPannel; } }
    static DisplayBoxDecorator Ruler { get { return F<DisplayBoxDecorator>(form, "dimensionDecorator"); } }
    /// <summary>
    /// Click count 1 and wheel delta 0; the left button unless another is given.
    /// </summary>
    static MouseEventArgs M(int x, int y, MouseButtons b = MouseButtons.Left) { return new MouseEventArgs(b, 1, x, y, 0); }
    /// <summary>
    /// A press and release at the same point with no move in between, so the current mode treats it
    /// as a click, not a drag.
    /// </summary>
    static void Click(int x, int y)
    {
        Call("placeAPHandlerMouseDown", Box, M(x, y));
        Call("placeAPHandlerMouseUp", Box, M(x, y));
    }

    // A 400x300 floor at 10 px per metre with a wall, AP1 (11C) at (100,100), AP2 (221C) at (300,200), on the results tab.
    static void NewFloor()
    {
        UiForm.NewFloor("R");
        Call("SetRibbonEnabled", true);
        int[] model = { 1, 2 };
        Point[] at = { new Point(100, 100), new Point(300, 200) };
        for (int i = 0; i < 2; i++)
        {
            AccessPoint ap = new AccessPoint(model[i]);
            ap.p = at[i];
            ap.name = "AP" + (i + 1);
            // The points are added in order, so Ap(0) is AP1 and Ap(1) is AP2 until a delete
            // shifts the list.
            form.ap_drawing.AddObject(ap);
        }
        F<RibbonTab>(form, "surveyResultsTab").Selected = true;
        // Each filter is reset to its first entry, the state the filter tests change from.
        F<RibbonComboBox>(form, "modelFilterComboBox").SelectedIndex = 0;
        F<RibbonComboBox>(form, "zalnoFenFilterComboBox").SelectedIndex = 0;
        F<RibbonComboBox>(form, "adminComboBox").SelectedIndex = 0;
    }

    static AccessPoint Ap(int i) { return form.ap_drawing.Objects[i]; }
    /// <summary>
    /// Only sets Checked; the tests rely on the form unchecking the other mode boxes, as the
    /// asserts on the edit and highlight boxes show.
    /// </summary>
    static void Mode(string box) { F<RibbonCheckBox>(form, box).Checked = true; }

    [Fact]
    public void EachModeActsOnTheClickedAccessPoint()
    {
        OnUi(() =>
        {
            NewFloor();
            Mode("highlightModeCheckBox");
            Click(100, 100);
            Click(300, 200);
            // The second click moves the highlight rather than adding one, so only AP2 ends
            // highlighted.
            Assert.Equal(new[] { false, true }, form.ap_drawing.Objects.Select(a => a.Highlighted).ToArray());
            Assert.False(F<RibbonCheckBox>(form, "editModeCheckBox").Checked);
            Mode("dragModeCheckBox");
            Assert.False(F<RibbonCheckBox>(form, "highlightModeCheckBox").Checked);
            // Pressing on AP2 and releasing 40 px right and 50 px down must leave it exactly at
            // the release point.
            Call("placeAPHandlerMouseDown", Box, M(300, 200));
            Call("placeAPHandlerMouseMove", Box, M(340, 250));
            Call("placeAPHandlerMouseUp", Box, M(340, 250));
            Assert.Equal(new Point(340, 250), Ap(1).p);
            Mode("addModeCheckBox");
            Click(50, 250);
            Assert.Equal(3, form.ap_drawing.Objects.Count);
            Assert.Equal(new Point(50, 250), Ap(2).p);
            Mode("deleteModeCheckBox");
            // Deleting AP1 shifts the list: AP2 moves to index 0 and keeps the highlight it got
            // earlier.
            Click(100, 100);
            Assert.Equal(new[] { "AP2", "AP3" }, form.ap_drawing.Objects.Select(a => a.name).ToArray());
            Assert.True(Ap(0).Highlighted);
        });
    }

    [Fact]
    public void EditModeOpensTheEditorOnTheClickedAccessPoint()
    {
        OnUi(() =>
        {
            NewFloor();
            Mode("editModeCheckBox");
            // The editor opens modally inside Click, so this timer's ticks fire in the editor's
            // loop; it stops itself on the first visible editor so the name is typed once.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += delegate
            {
                EditAccessPointForm d = Application.OpenForms.OfType<EditAccessPointForm>().FirstOrDefault(f => f.Visible);
                if (d == null) return;
                t.Stop();
                F<TextBox>(d, "nameBox").Text = "Lobby";
                F<Button>(d, "okButton").PerformClick();
            };
            t.Start();
            Click(300, 200);
            // This assert relies on Click returning only after OK has closed the editor.
            Assert.Equal("Lobby", Ap(1).name);
        });
    }

    [Fact]
    public void ModelFilterShowsAndActsOnOnlyThatModel()
    {
        OnUi(() =>
        {
            NewFloor();
            RibbonComboBox models = F<RibbonComboBox>(form, "modelFilterComboBox");
            RibbonGallery gallery = F<RibbonGallery>(form, "deviceGallery");
            // The gallery choice is saved and restored after placing, so the shared form keeps its
            // device for later tests.
            int placed = gallery.SelectedIndex;
            // the model the program presets (FAP-321C) is a catalogue device: its access point shows
            models.SelectedIndex = 7;
            // The item is found by its text, not its position; First throws
            // InvalidOperationException if no item matches.
            gallery.SelectedIndex = Enumerable.Range(0, gallery.Items.Count).First(i => gallery.Items[i].Text == "GaldaviaAP 321C");
            Mode("addModeCheckBox");
            Click(200, 250);
            gallery.SelectedIndex = placed;
            // Under the model filter at index 7 only the newly placed point is shown.
            Assert.Equal(new[] { false, false, true }, form.ap_drawing.Objects.Select(a => APLayer.Shown(a)).ToArray());
            models.SelectedIndex = Enumerable.Range(0, models.Items.Count).First(i => models.Items[i].Text == "FAP-221C");
            Assert.Equal(new[] { false, true, false }, form.ap_drawing.Objects.Select(a => APLayer.Shown(a)).ToArray());
            // In delete mode a click on AP1, which the filter hides, deletes nothing, so three
            // points remain.
            Mode("deleteModeCheckBox");
            Click(100, 100);
            Assert.Equal(3, form.ap_drawing.Objects.Count);
            // On the plan tab the filter no longer hides AP1.
            F<RibbonTab>(form, "planTab").Selected = true;
            Assert.True(APLayer.Shown(Ap(0)));
        });
    }

    [Fact]
    public void ControllerAndAdminFiltersShowTheControllersAccessPoints()
    {
        OnUi(() =>
        {
            NewFloor();
            ZalnoFenDS db = form.zalnoFenDB;
            // A controller row and a device row joined by fgt_id, then AP2 is tied to that device
            // through sync_wtp_id, so controller filters can match it.
            ZalnoFenDS.zalnofensRow c = db.zalnofens.AddzalnofensRow("FGT_SITE02", "127.0.0.1", "admin03", "pw");
            ZalnoFenDS.wtp_devicesRow w = (ZalnoFenDS.wtp_devicesRow)db.wtp_devices.NewRow();
            w.wtp_id = "GAP2210001";
            w.fgt_id = c.fgt_id;
            db.wtp_devices.Addwtp_devicesRow(w);
            Ap(1).sync2zalnofen = true;
            Ap(1).sync_wtp_id = "GAP2210001";
            F<RibbonComboBox>(form, "zalnoFenFilterComboBox").SelectedIndex = 2;
            Assert.Equal(new[] { false, true }, form.ap_drawing.Objects.Select(a => APLayer.Shown(a)).ToArray());
            // The asserts show admin entry 1 hiding AP2 and entry 3 showing it again.
            F<RibbonComboBox>(form, "adminComboBox").SelectedIndex = 1;
            Assert.False(APLayer.Shown(Ap(1)));
            F<RibbonComboBox>(form, "adminComboBox").SelectedIndex = 3;
            Assert.True(APLayer.Shown(Ap(1)));
        });
    }

    [Fact]
    public void ZoomUnitShowsTheLengthAsOneRulerDivision()
    {
        OnUi(() =>
        {
            NewFloor();
            RibbonGallery g = F<RibbonGallery>(form, "zoomUnitGallery");
            // The zoom is chosen so one division spans 50 screen pixels: 2 m at 10 px per metre is
            // 20 px and 50 / 20 = 2.5; 5 ft is 1.524 m, or 15.24 px, and 50 / 15.24 ≈ 3.28,
            // checked to 2 decimals.
            g.SelectedIndex = Enumerable.Range(0, g.Items.Count).First(i => g.Items[i].Text == "2 meters");
            Assert.Equal(2.5f, Box.Zoom);
            g.SelectedIndex = Enumerable.Range(0, g.Items.Count).First(i => g.Items[i].Text == "5 feet");
            Assert.Equal(3.28f, Box.Zoom, 2);
        });
    }

    [Fact]
    public void AlignRulerStartFollowsTheScrollMadeInCode()
    {
        OnUi(() =>
        {
            NewFloor();
            // At zoom 4 the 400x300 floor is 1600x1200, large enough to scroll; AutoScrollPosition
            // is set with positive values and reads back negated.
            Box.Zoom = 4;
            Box.AutoScrollPosition = new Point(120, 80);
            Call("OnAlignRulerStartClick", null, null);
            Assert.Equal(-Box.AutoScrollPosition.X, F<int>(Ruler, "bmpToRightDisplacement"));
            Assert.Equal(-Box.AutoScrollPosition.Y, F<int>(Ruler, "bmpToBottomDisplacement"));
            // Makes sure the scroll took effect, so the two equalities above are not just 0 equal
            // to 0.
            Assert.NotEqual(0, Box.AutoScrollPosition.X);
        });
    }

    [Fact]
    public void ClearRulerTakesTheRulerOff()
    {
        OnUi(() =>
        {
            NewFloor();
            RibbonToggleButton center = F<RibbonToggleButton>(form, "rulerToggle");
            // The toggle is pressed before the handler, as a real click would leave it, so the
            // clear can be seen releasing it.
            center.Pressed = true;
            Call("showRuler_Click", null, null);
            Assert.True(F<bool>(Ruler, "isRuleVisible"));
            Call("OnClearRulerClick", null, null);
            Assert.False(F<bool>(Ruler, "isRuleVisible"));
            Assert.False(center.Pressed);
        });
    }

    [Fact]
    public void ClearDrawingRemovesTheWallsAfterYes()
    {
        OnUi(() =>
        {
            NewFloor();
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += delegate
            {
                // Setting DialogResult on a modal form closes it, which returns control to
                // OnClearDrawingClick with a Yes answer.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null) return;
                t.Stop();
                dialog.DialogResult = DialogResult.Yes;
            };
            t.Start();
            Call("OnClearDrawingClick", null, null);
            Assert.Empty(form.floorplan_drawing.m_objects);
        });
    }
}
