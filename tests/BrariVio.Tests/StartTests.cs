/*
 * Starts a fresh MainForm for every test and drives it as a user would: ribbon items, handlers and
 * mouse events are reached by reflection, and each dialog a step opens is answered in order by
 * Answer's timer. The Start collection turns off parallel running, keeping these tests apart from
 * other collections that share Session.Instance and Application.OpenForms. The constructor makes a
 * temporary folder and shows the form; Dispose clears the shared changed flag, closes and disposes
 * the form, then deletes the folder with everything the test saved in it.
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
using BrariVio.DisplayPannel;
using BrariVio.Framework;
using C1.Win.C1Ribbon;
using Xunit;

/// <summary>
/// With DisableParallelization, xUnit runs this collection on its own, never alongside another
/// collection.
/// </summary>
[CollectionDefinition("Start", DisableParallelization = true)]
public class StartCollection { }

// The main window as the user starts it (Show runs Load); its dialogs are answered by a timer.
[Collection("Start")]
public class StartTests : IDisposable
{
    static StartTests() { TestSetup.Init(); }
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// A Guid in "N" form gives each test instance its own folder, so saved files of one test
    /// cannot meet another's.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "StartTests_" + Guid.NewGuid().ToString("N"));
    readonly MainForm form;

    public StartTests()
    {
        Directory.CreateDirectory(dir);
        form = new MainForm();
        form.Show();
    }

    public void Dispose()
    {
        // Session.Instance is shared, so the flag is cleared before the next test starts.
        Session.Instance.ProjectChanged = false;
        // A test that exits the program may have disposed the form already; Close would then throw
        // ObjectDisposedException, while a second Dispose does nothing.
        if (!form.IsDisposed)
            form.Close();
        form.Dispose();
        Directory.Delete(dir, true);
    }

    object Get(string name) { return typeof(MainForm).GetField(name, Any).GetValue(form); }

    object Call(string name, params object[] args)
    {
        // Matching on name and parameter count picks between overloads that GetMethod would reject
        // as ambiguous; First throws if nothing matches.
        return typeof(MainForm).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args);
    }

    /// <summary>
    /// A null sender and EventArgs.Empty fit handlers with the (object, EventArgs) signature.
    /// </summary>
    void Handler(string name) { Call(name, null, EventArgs.Empty); }

    static object Raise(object target, string method, EventArgs e)
    {
        // The lookup uses the runtime type of e, so the protected On... overload for that argument
        // type runs as if the event had been raised.
        return target.GetType().GetMethod(method, Any, null, new[] { e.GetType() }, null).Invoke(target, new object[] { e });
    }

    void Mouse(string on, MouseButtons b, int x, int y)
    {
        Raise(form.displayPannel, on, new MouseEventArgs(b, 1, x, y, 0));
    }

    // Runs act; each dialog it opens gets the next answer. An answer returns true when its dialog stays
    // open, null when the dialog on top is not yet the one it is for.
    void Answer(Action act, params Func<Form, bool?>[] answers)
    {
        // State shared by the tick and the posted answers: next indexes the answer to use, busy is
        // true while one is posted but not yet run, unexpected holds the title of a dialog with no
        // answer left, and done lists dialogs already answered and closing.
        int next = 0;
        bool busy = false;
        string unexpected = null;
        ArrayList done = new ArrayList();
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        t.Interval = 50;
        t.Tick += delegate
        {
            // The last visible form in OpenForms that is neither the main window nor already
            // answered is taken as the dialog on top.
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f.Visible && !done.Contains(f));
            // While busy no second answer is posted, so one dialog never gets two answers.
            if (busy || top == null)
                return;
            // A dialog beyond the answer list is closed so act can return; its title makes the
            // assert on unexpected fail.
            if (next == answers.Length)
            {
                unexpected = top.Text;
                top.Close();
                return;
            }
            Func<Form, bool?> a = answers[next++];
            busy = true;
            // The answer runs from a message posted to the dialog after Tick has returned, so a
            // button it presses, and any dialog that opens, does not run inside the tick.
            top.BeginInvoke((MethodInvoker)delegate
            {
                busy = false;
                // Null steps next back so the same answer is tried on a later tick; false marks
                // the dialog done; true leaves it open for the next answer, as with a dialog that
                // opens a child dialog.
                bool? stays = a(top);
                if (stays == null)
                    next--;
                else if (!stays.Value)
                    done.Add(top);
            });
        };
        t.Start();
        try
        {
            // act blocks while its modal dialogs run; after it returns, up to 20 DoEvents passes
            // let answers still queued finish.
            act();
            for (int i = 0; i < 20 && next < answers.Length; i++)
                Application.DoEvents();
        }
        finally
        {
            // Disposing in finally stops the timer even if act throws, so no later step gets
            // answers from this one.
            t.Dispose();
        }
        Assert.Null(unexpected);
        // Every answer must have been used.
        Assert.Equal(answers.Length, next);
    }

    static Control[] All(Control c)
    {
        // Depth first: each control comes before its own children.
        return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k))).ToArray();
    }

    static Func<Form, bool?> Press(string text, bool stays = false, Action<string> caption = null)
    {
        return f =>
        {
            // Ampersands are removed so a mnemonic such as "&Open" matches "Open"; with no such
            // visible button the answer returns null and waits.
            Button button = All(f).OfType<Button>().FirstOrDefault(b => b.Visible && b.Text.Replace("&", "") == text);
            if (button == null)
                return null;
            // The title is read before the click, which may close the dialog.
            if (caption != null)
                caption(f.Text);
            button.PerformClick();
            return stays;
        };
    }

    // Types into the dialog's text box (or the file name box of a file dialog), then presses a button.
    static Func<Form, bool?> Type(string value, string button, bool stays = false)
    {
        return f =>
        {
            Control[] c = All(f);
            // The first visible, enabled text box; failing that, a combo box of exactly the
            // ComboBox type in DropDown style, as a file dialog's name box is.
            Control box = (Control)c.OfType<TextBoxBase>().FirstOrDefault(x => x.Visible && x.Enabled)
                ?? c.OfType<ComboBox>().FirstOrDefault(x => x.GetType() == typeof(ComboBox) && x.DropDownStyle == ComboBoxStyle.DropDown);
            // Both the box and the named button must be present, or null makes Answer try again
            // later.
            if (box == null || !c.OfType<Button>().Any(b => b.Visible && b.Text.Replace("&", "") == button))
                return null;
            box.Text = value;
            return Press(button, stays)(f);
        };
    }

    static Func<Form, bool?> Check(Action<Form> check)
    {
        // Always true, so the dialog counts as staying open and the next answer acts on it.
        return f => { check(f); return true; };
    }

    void NewBlankProject()
    {
        // "No" declines the image question, which in NewFloorFromImageFile leads with "Yes" to an
        // Open file dialog; "OK" closes the last message.
        Answer(() => Handler("OnNewProjectClick"), Press("No"), Press("OK"));
    }

    ProjectFloor Floor(int i) { return (ProjectFloor)form.floorsDB[i]; }

    DrawingLayer Walls { get { return (DrawingLayer)Get("floorplan_drawing"); } }

    // A click on a ribbon item as its control makes it (a toggle flips Pressed first).
    void Click(string name)
    {
        // The toggle is flipped before OnClick, mirroring a real click on the control.
        RibbonToggleButton toggle = Get(name) as RibbonToggleButton;
        if (toggle != null)
            toggle.Pressed = !toggle.Pressed;
        typeof(RibbonItem).GetMethod("OnClick", Any).Invoke(Get(name), null);
    }

    /// <summary>
    /// One move between press and release is enough for the display to draw a line from the first
    /// point to the second.
    /// </summary>
    void Drag(int x1, int y1, int x2, int y2)
    {
        Mouse("OnMouseDown", MouseButtons.Left, x1, y1);
        Mouse("OnMouseMove", MouseButtons.Left, x2, y2);
        Mouse("OnMouseUp", MouseButtons.Left, x2, y2);
    }

    string[] TreeNames()
    {
        // Only top-level nodes, one per floor.
        return form.FloorControl.GetTreeView().Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
    }

    [Fact]
    public void MainWindowOpensWithRibbonAndNoProject()
    {
        C1Ribbon ribbon = (C1Ribbon)Get("ribbon");
        Assert.True(form.Visible && ribbon.Visible);
        Assert.Equal(5, ribbon.ContextualTabGroups.Count);
        Assert.True(((RibbonComboBox)Get("materialComboBox")).Items.Count > 0);
        Assert.False(((RibbonTab)Get("editTab")).Enabled);
        Assert.False(((RibbonButton)Get("saveProjectButton")).Enabled);
        Assert.False(Session.Instance.ProjectChanged);
    }

    [Fact]
    public void NewBlankFloor()
    {
        NewBlankProject();
        Assert.Equal(new[] { "Floor 1" }, TreeNames());
        Assert.Equal(new Size(800, 600), Floor(0).fp_image.Size);
        // The display shows the floor's own image object, not a copy.
        Assert.Same(Floor(0).fp_image, form.displayPannel.FloorplanImage);
        Assert.True(((RibbonTab)Get("editTab")).Enabled);
        Assert.False(Session.Instance.ProjectChanged);
    }

    [Fact]
    public void NewFloorFromImageFile()
    {
        string png = Path.Combine(dir, "plan.png");
        new Bitmap(1200, 900).Save(png);
        Answer(() => Handler("OnNewProjectClick"), Press("Yes"), Type(png, "Open"), Press("OK"));
        Assert.Equal(new[] { "plan" }, TreeNames());
        // The 1200x900 image is scaled down with its shape kept: × 5/6 gives 1000x750.
        Assert.Equal(new Size(1000, 750), Floor(0).fp_image.Size);
    }

    [Fact]
    public void SavedProjectOpensWithSameFloorsWallsAndScale()
    {
        NewBlankProject();
        Answer(() => Handler("OnAddFloorClick"), Press("No"), Press("OK"));
        // Selecting the first node brings up one OK message and goes back to Floor 1, so the wall
        // is drawn there, as the asserts on the two layers check.
        Answer(() => form.FloorControl.GetTreeView().SelectedNode = form.FloorControl.GetTreeView().Nodes[0], Press("OK"));
        Click("obstructionToggle");
        Drag(100, 100, 300, 100);
        Walls.dimension_ppm = 12.5;
        string file = Path.Combine(dir, "p.fp");
        // With no file chosen yet, saving asks for a name in a Save dialog.
        Answer(() => Handler("SaveProject"), Type(file, "Save"));
        Assert.False(Session.Instance.ProjectChanged);
        // Called without Answer: once the project is saved, closing must ask nothing.
        Handler("OnCloseProjectClick");
        Assert.Empty(form.floorsDB);
        Answer(() => Handler("OnOpenProjectClick"), Type(file, "Open"));
        Assert.Equal(new[] { "Floor 1", "Floor 2" }, TreeNames());
        Obstruction wall = (Obstruction)Assert.Single(Walls.m_objects);
        Assert.Equal(new Point(300, 100), wall.EndPoint);
        Assert.Equal(12.5, Walls.dimension_ppm);
        // After reopening, the displayed layer is the first floor's own layer object.
        Assert.Same(Walls, Floor(0).fp_layer);
        Assert.Empty(Floor(1).fp_layer.m_objects);
    }

    [Fact]
    public void SaveAsWritesDesignFileThatOpens()
    {
        NewBlankProject();
        Floor(0).fp_layer.dimension_ppm = 3;
        Session.Instance.ProjectChanged = true;
        string file = Path.Combine(dir, "design.fpd");
        Answer(() => Handler("SaveProjectAs"), Type(file, "Save"));
        Assert.True(File.Exists(file));
        // The window title ends with the file name without its extension.
        Assert.EndsWith("design", form.Text);
        Assert.False(Session.Instance.ProjectChanged);
        // Clearing and loading directly skips the open dialog and checks that the file alone
        // carries the scale.
        Call("ClearProject");
        Call("LoadProjectFile", file);
        Assert.Equal(3, Floor(0).fp_layer.dimension_ppm);
    }

    [Fact]
    public void CloseAsksToSaveAndClearsProject()
    {
        NewBlankProject();
        Click("obstructionToggle");
        Drag(100, 100, 200, 200);
        // "No" drops the unsaved wall and clears the project.
        Answer(() => Handler("OnCloseProjectClick"), Press("No"));
        Assert.Empty(form.floorsDB);
        Assert.Empty(TreeNames());
        Assert.Null(form.displayPannel.FloorplanImage);
        Assert.False(((RibbonButton)Get("saveProjectButton")).Enabled);
    }

    [Fact]
    public void ExitAsksToSaveAndStaysOnCancelOrUnsavedYes()
    {
        NewBlankProject();
        Session.Instance.ProjectChanged = true;
        Answer(() => Handler("OnExitClick"), Press("Cancel"));
        // "Yes" starts a save, "Cancel" abandons its Save dialog and an OK message follows, after
        // which the window must still be open.
        Answer(() => Handler("OnExitClick"), Press("Yes"), Press("Cancel"), Press("OK"));
        Assert.True(form.Visible);
        Answer(() => Handler("OnExitClick"), Press("No"));
        // Exiting may dispose the form or only hide it; either counts.
        Assert.True(form.IsDisposed || !form.Visible);
    }

    [Fact]
    public void FloorTreeAddsRenamesAndDeletesFloors()
    {
        NewBlankProject();
        TreeViewCustom tree = form.FloorControl.GetTreeView();
        ToolStripItemCollection menu = tree.ContextMenuStrip.Items;
        Answer(() => menu[0].PerformClick(), Press("No"), Press("OK"));
        Assert.Equal(2, form.floorsDB.Count);
        // Raising OnAfterLabelEdit with a new label acts as finishing an in-place edit of the
        // second node.
        Raise(tree, "OnAfterLabelEdit", new NodeLabelEditEventArgs(tree.Nodes[1], "Roof"));
        Assert.Equal("Roof", Floor(1).name);
        Assert.Equal(new[] { "Floor 1", "Roof" }, TreeNames());
        // the menu acts on the floor it is opened on ("Floor 1"), not on the selected one ("Roof")
        Cursor.Position = tree.PointToScreen(new Point(tree.Nodes[0].Bounds.X + 5, tree.Nodes[0].Bounds.Y + 5));
        tree.ContextMenuStrip.Show(tree, tree.PointToClient(Cursor.Position));
        // The delete item opens no dialog; the floor under the menu's opening point goes.
        Answer(() => menu[2].PerformClick());
        Assert.Equal(new[] { "Roof" }, TreeNames());
        // After the delete, the remaining floor's image is the one displayed.
        Assert.Same(Floor(0).fp_image, form.displayPannel.FloorplanImage);
    }

    [Fact]
    public void FloorManagerMovesAndRenamesFloors()
    {
        NewBlankProject();
        Answer(() => Handler("OnAddFloorClick"), Press("No"), Press("OK"));
        // Move down and Rename keep the manager open; Rename's name box gets "Ground" and Close
        // ends it. Floor 1 moves below Floor 2 and is then renamed, giving Floor 2, Ground.
        Answer(() => Handler("OnFloorManagerClick"),
            Press("Move down", true), Press("Rename", true), Type("Ground", "OK"), Press("Close"));
        Assert.Equal(new[] { "Floor 2", "Ground" }, form.floorsDB.Cast<ProjectFloor>().Select(f => f.name).ToArray());
        Assert.Equal(new[] { "Floor 2", "Ground" }, TreeNames());
    }

    [Fact]
    public void WallsDrawnWithChosenMaterialAndChangedFromWallMenu()
    {
        NewBlankProject();
        ((RibbonComboBox)Get("materialComboBox")).SelectedIndex = 2;
        Click("obstructionToggle");
        Drag(100, 100, 300, 100);
        Obstruction wall = (Obstruction)Assert.Single(Walls.m_objects);
        Assert.Equal(2, wall.material);
        // A right-button release over the wall opens the wall menu, a wrapper holding its
        // ContextMenuStrip in the private field strip.
        Mouse("OnMouseUp", MouseButtons.Right, 200, 100);
        object menu = Get("wallContextMenu");
        ContextMenuStrip strip = (ContextMenuStrip)menu.GetType().GetField("strip", Any).GetValue(menu);
        ((ToolStripMenuItem)strip.Items[1]).DropDownItems[5].PerformClick();
        Assert.Equal(5, wall.material);
        // The first entry deletes the wall.
        strip.Items[0].PerformClick();
        Assert.Empty(Walls.m_objects);
    }

    [Fact]
    public void UndoAndClearRemoveWalls()
    {
        NewBlankProject();
        Click("obstructionToggle");
        Drag(100, 100, 300, 100);
        Drag(300, 100, 300, 300);
        // A zero-length drag adds no wall, so two remain.
        Drag(50, 50, 50, 50);
        Assert.Equal(2, Walls.m_objects.Count);
        Handler("OnUndoClick");
        // Undo removes the latest wall, leaving the first, which ends at (300,100).
        Assert.Equal(new Point(300, 100), ((Obstruction)Assert.Single(Walls.m_objects)).EndPoint);
        Drag(300, 100, 300, 300);
        Answer(() => Handler("OnClearFloorplanClick"), Press("Yes"));
        Assert.Empty(Walls.m_objects);
    }

    [Fact]
    public void SetScaleRefusesZeroThenRecordsScale()
    {
        NewBlankProject();
        Click("dimensionToggle");
        string unit = null;
        // A 200 px line in dimension mode opens the scale dialog: "0" with Done keeps it open and
        // an OK message refuses it, Check tries an unlisted unit in the combo box, then 20 closes
        // it.
        Answer(() => Drag(100, 100, 300, 100), Type("0", "Done", true), Press("OK"), Check(f =>
        {
            ComboBox units = All(f).OfType<ComboBox>().Single();
            units.Text = "furlongs";
            unit = units.Text;
        }), Type("20", "Done"));
        Assert.NotEqual("furlongs", unit);
        // 200 px over 20 ft with a foot of 0.30479999953 m: 200 / 6.096 ≈ 32.81 px per metre,
        // checked to 6 places.
        Assert.Equal(200 / (20 * 0.30479999953), Walls.dimension_ppm, 6);
        Assert.Equal(Walls.dimension_ppm, ((DisplayBoxDecorator)Get("dimensionDecorator")).Dimension_PPM);
        // The measuring line is not kept as a wall.
        Assert.Empty(Walls.m_objects);
        Assert.True(((RibbonToggleButton)Get("cursorToggle")).Pressed);
    }

    [Fact]
    public void UnitsSwitchBetweenFeetAndMetres()
    {
        NewBlankProject();
        Assert.Equal(MeasureLine.DisplayUnits.English, MeasureLine.display_units);
        // One toggle changes the layer units, the project options and, on the second press, the
        // ruler back.
        Handler("OnUnitsToggleClick");
        Assert.Equal(MeasureLine.DisplayUnits.Metric, Walls.displayUnits);
        Assert.Equal(DrawingUnitMode.METRIC_UNITS, ((ProjectOptions)Get("projectOptions")).DrawingUnits);
        Handler("OnUnitsToggleClick");
        Assert.Equal(MeasureLine.DisplayUnits.English, ((DisplayBoxDecorator)Get("dimensionDecorator")).EnumDisplayUnits);
    }

    [Fact]
    public void GridToggleHidesAndShowsGrid()
    {
        NewBlankProject();
        // The first Click releases the toggle and hides the grid; the second shows it again.
        Click("gridToggle");
        Assert.False(form.displayPannel.show_grid);
        Click("gridToggle");
        Assert.True(form.displayPannel.show_grid);
        Assert.Equal("Hide Grid Line", ((RibbonItem)Get("gridToggle")).Text);
    }

    [Fact]
    public void RulerNeedsScaleThenShows()
    {
        NewBlankProject();
        RibbonToggleButton ruler = (RibbonToggleButton)Get("rulerToggle");
        // With no scale set, the ruler refuses with an OK message and its toggle ends released.
        Answer(() => Click("rulerToggle"), Press("OK"));
        Assert.False(ruler.Pressed);
        Walls.dimension_ppm = 10;
        Click("rulerToggle");
        object decorator = Get("dimensionDecorator");
        Assert.True((bool)decorator.GetType().GetField("isRuleVisible", Any).GetValue(decorator));
        Assert.Equal("Hide Ruler", ruler.Text);
    }

    [Fact]
    public void ZoomSliderSetsZoom()
    {
        NewBlankProject();
        ((RibbonTrackBar)Get("zoomTrackBar")).Value = 8;
        // The values here fit zoom = value × 0.25: 8 gives 2.0, and 3 gives 0.75 in the wheel
        // test.
        Assert.Equal(2f, form.displayPannel.Zoom);
        Assert.Equal("200%", ((RibbonItem)Get("zoomLabel")).Text);
    }

    [Fact]
    public void ZoomToFitFitsFloorInPanel()
    {
        NewBlankProject();
        ((RibbonTrackBar)Get("zoomTrackBar")).Value = 12;
        // Starting from slider value 12, the fit must bring the zoom below 3.
        Click("zoomToFitButton");
        Rectangle r = form.displayPannel.ClientRectangle;
        float zoom = form.displayPannel.Zoom;
        // Both sides fit inside the panel and at least one nearly fills it, each within 20 px.
        Assert.True(zoom < 3 && 800 * zoom <= r.Width + 20 && 600 * zoom <= r.Height + 20);
        Assert.True(800 * zoom >= r.Width - 20 || 600 * zoom >= r.Height - 20);
        Assert.Equal(Math.Round(zoom * 100) + "%", ((RibbonItem)Get("zoomLabel")).Text);
    }

    [Fact]
    public void MouseWheelZoomsInAndOut()
    {
        NewBlankProject();
        // the mouse enters the plan; Mono sends wheel turns to the focused control
        Raise(form.displayPannel, "OnMouseEnter", EventArgs.Empty);
        // Single throws unless exactly one control has focus.
        Control focused = All(form).Single(c => c.Focused);
        // One notch up (+120) raises the zoom by 0.25 to 1.25; two notches down lower it to 0.75.
        Raise(focused, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 120));
        Assert.Equal(1.25f, form.displayPannel.Zoom);
        Assert.Equal("125%", ((RibbonItem)Get("zoomLabel")).Text);
        Raise(focused, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
        Raise(focused, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
        Assert.Equal(0.75f, form.displayPannel.Zoom);
        Assert.Equal(3, ((RibbonTrackBar)Get("zoomTrackBar")).Value);
    }

    [Fact]
    public void HelpItemsWithoutGuideShowProgramsMessage()
    {
        string caption = null;
        foreach (string item in new[] { "OnUserGuideClick", "OnAdminGuideClick", "OnQuickStartGuideClick" })
            Answer(() => Handler(item), Press("OK", false, t => caption = t));
        Assert.Equal("", caption);
    }

    [Fact]
    public void LicenceDialogShowsFreeAndHardwareIdAndRefusesImport()
    {
        string lic = Path.Combine(dir, "x.lic");
        File.WriteAllText(lic, "[License]\r\nSerialNumber=1\r\nProVersion=1\r\n");
        // The path next to the executable under the configured licence file name; it is deleted at
        // the end only if it was not there before, so an existing file is kept.
        string copied = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Session.Instance.licConfig.strLicFileName);
        bool existed = File.Exists(copied);
        string refusal = null;
        // Check inspects the open licence dialog and leaves it open; Browse opens a file dialog
        // where the path is typed; Import is refused with a message whose title is recorded, and
        // Cancel closes the licence dialog.
        Answer(() => Handler("OnLicenseInfoClick"),
            Check(f =>
            {
                Control[] c = All(f);
                Assert.Contains(c.OfType<Label>(), l => l.Text == "Free");
                // The hardware ID box is taken to be the first text box whose text contains a
                // hyphen.
                Assert.Equal(Session.Instance.licConfig.GenerateHardwareID(), c.OfType<TextBox>().First(t => t.Text.Contains("-")).Text);
                Assert.NotEqual("", Session.Instance.licConfig.GenerateHardwareID());
            }),
            Press("Browse", true), Type(lic, "Open"), Press("Import", true), Press("OK", false, t => refusal = t), Press("Cancel"));
        if (!existed)
            File.Delete(copied);
        Assert.Equal("BrariVio Free", refusal);
        Assert.False(Session.Instance.licConfig.IsProVersion);
    }
}
