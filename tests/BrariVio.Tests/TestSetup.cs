using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BrariVio;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    // Every MainForm keeps three background workers waiting for good: the pool must not starve.
    // Each test class that starts MainForm calls this from its static constructor.
    internal static void Init()
    {
        ThreadPool.SetMaxThreads(1000, 1000);
        ThreadPool.SetMinThreads(400, 400);
    }
}

// The class fixture of a test class whose tests share one started MainForm: its own UI thread runs
// the form, each test body runs there. Dispose ends the form once the class is done, so later tests
// own the program alone.
public class UiForm : IDisposable
{
    internal static MainForm form;
    static readonly object gate = new object();

    internal static void OnUi(Action body)
    {
        lock (gate)
        {
            if (form == null)
            {
                ManualResetEvent up = new ManualResetEvent(false);
                Thread t = new Thread(() => { form = new MainForm(); form.Shown += delegate { up.Set(); }; Application.Run(form); });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
                Assert.True(up.WaitOne(60000));
            }
        }
        Exception error = null;
        BrariVio.Framework.Session.Instance.MainForm = form;
        form.Invoke((Action)(() => { try { body(); } catch (Exception ex) { error = ex; } }));
        if (error != null) throw new Exception(error.Message, error);
    }

    // A 400x300 floor, 10 px per metre, a concrete wall at x = 200, named prefix + its number (the
    // program's New path without its dialogs); it becomes the active floor at zoom 1, scrolled home.
    internal static ProjectFloor NewFloor(string prefix)
    {
        ProjectFloor floor = new ProjectFloor();
        floor.fp_image = new Bitmap(400, 300);
        floor.fp_layer.dimension_ppm = 10;
        floor.fp_layer.AddObject(new Obstruction(200, 0, 200, 300, 5, 4));
        form.floorsDB.Add(floor);
        form.FloorControl.NewFloor(prefix + form.floorsDB.Count);
        form.displayPannel.Zoom = 1;
        form.displayPannel.AutoScrollPosition = new Point(0, 0);
        return floor;
    }

    public void Dispose()
    {
        APLayer.Shown = null;
        if (form == null) return;
        form.Invoke((Action)(() => { BrariVio.Framework.Session.Instance.ProjectChanged = false; form.Close(); }));
        form = null;
    }
}
