using System;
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

    public void Dispose()
    {
        APLayer.Shown = null;
        if (form == null) return;
        form.Invoke((Action)(() => { BrariVio.Framework.Session.Instance.ProjectChanged = false; form.Close(); }));
        form = null;
    }
}
