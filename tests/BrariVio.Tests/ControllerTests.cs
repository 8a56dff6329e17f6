/*
 * Tests MainForm's controller polling: parsing the controller's WTP text into wtp_devices rows,
 * copying one radio's channel, power and client count into synced access points, the scan timer
 * and live overlays, stopping, the controller manager grid and the debug view. Each test gets a
 * freshly shown MainForm with one floor, F1, and reaches private fields and methods by reflection
 * through Get and Call. One test polls the controller script through SSH and returns early unless
 * the machine allows that.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrariVio;
using BrariVio.Framework;
using BrariVio.RTHeatMap;
using C1.Win.C1Ribbon;
using Xunit;

[CollectionDefinition("Controller", DisableParallelization = true)]
public class ControllerCollection { }

[Collection("Controller")]
public class ControllerTests : IDisposable
{
    static ControllerTests() { TestSetup.Init(); }
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Sample controller output: a name line before any wtp_id, a block for GAP221A000000001 named
    /// Lobby with two radios, an empty block for XYZ999000, and a last block without ###END###.
    /// Within a radio, stat_n gives clients, chan_n the channel and txpw_n the power, so radio 1 of
    /// Lobby has 4 clients, channel 6 and power 17.
    /// </summary>
    const string Blocks = "name: stray\nwtp_id: GAP221A000000001\nname: Lobby\nradio_n:1\nstat_n:0: 4\nchan_n:0: 6\ntxpw_n:0: 17\n" +
        "radio_n:2\nstat_n:0: 2\nchan_n:0: 44\ntxpw_n:0: 20\n###END###\nwtp_id: XYZ999000\n###END###\n" +
        "wtp_id: GAP320B000000002\nradio_n:1\nstat_n:0: 1\nchan_n:0: 11\ntxpw_n:0: 14\n";
    readonly MainForm form;
    readonly ZalnoFenDS db;

    public ControllerTests()
    {
        form = new MainForm();
        form.Show();
        db = form.zalnoFenDB;
        Floor("F1");
    }

    /// <summary>
    /// Clears the shared Session flag before closing, since the tests change the project and
    /// Session.Instance outlives each form.
    /// </summary>
    public void Dispose()
    {
        Session.Instance.ProjectChanged = false;
        form.Close();
        form.Dispose();
    }

    /// <summary>
    /// Adds a floor with a blank 400 by 300 image, scale 10 and the given access points, registers
    /// it with floorsDB and FloorControl, and makes it the active floor.
    /// </summary>
    ProjectFloor Floor(string name, params AccessPoint[] aps)
    {
        ProjectFloor floor = new ProjectFloor();
        floor.name = name;
        floor.fp_image = new Bitmap(400, 300);
        floor.fp_layer.dimension_ppm = 10;
        foreach (AccessPoint ap in aps) floor.ap_layer.AddObject(ap);
        form.floorsDB.Add(floor);
        form.FloorControl.NewFloor(name);
        form.SetActiveFloor(form.floorsDB.Count - 1);
        return floor;
    }

    /// <summary>
    /// radio picks which of the device's radios the access point follows; a null wtp leaves it
    /// unsynced, with an empty id.
    /// </summary>
    static AccessPoint Ap(int radio, string wtp)
    {
        AccessPoint ap = new AccessPoint(2);
        ap.radio_id = radio;
        ap.sync2zalnofen = wtp != null;
        ap.sync_wtp_id = wtp ?? "";
        return ap;
    }

    object Get(string name) { return typeof(MainForm).GetField(name, Any).GetValue(form); }

    /// <summary>
    /// Picks the first method with that name and number of parameters, without comparing parameter
    /// types; handler tests pass null for sender and event arguments.
    /// </summary>
    object Call(string name, params object[] args)
    {
        return typeof(MainForm).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args);
    }

    void Parse(string text)
    {
        // Parses into the first controller row, adding a placeholder row when the dataset has
        // none, so repeated calls in one test reuse the same controller.
        Call("ParseWtpConfig", db.zalnofens.Count > 0 ? db.zalnofens[0] : db.zalnofens.AddzalnofensRow("c", "localhost", "u", "p"), text);
    }

    ZalnoFenDS.wtp_devicesRow Device(string id) { return db.wtp_devices.First(d => d.wtp_id == id); }

    /// <summary>
    /// Two devices, not three, because XYZ999000 is dropped; the stray name line before the first
    /// wtp_id must not become Lobby's name.
    /// </summary>
    [Fact]
    public void ParserReadsEachRadiosChannelPowerAndClientsAndDropsUnknownIds()
    {
        Parse(Blocks);
        Assert.Equal(2, db.wtp_devices.Count);
        ZalnoFenDS.wtp_devicesRow a = Device("GAP221A000000001"), b = Device("GAP320B000000002");
        Assert.Equal("Lobby", a.name);
        Assert.Equal(new[] { 6, 17, 4, 44, 20, 2 }, new[] { a.radio1_channel, a.radio1_tx_power, a.radio1_clients, a.radio2_channel, a.radio2_tx_power, a.radio2_clients });
        Assert.Equal(new[] { 11, 14, 1 }, new[] { b.radio1_channel, b.radio1_tx_power, b.radio1_clients });
    }

    /// <summary>
    /// r2 follows radio 2 of Lobby (channel 44, power 20, 2 clients) and r1 follows radio 1 of the
    /// other device. gone names an id absent from the parse and gets rt_error; free is unsynced and
    /// keeps its channel 7. Backdating every last_update by an hour then makes the same update mark
    /// r2 as failed, with its channel zeroed.
    /// </summary>
    [Fact]
    public void UpdateTakesTheAccessPointsRadioAndMarksMissingOrStaleDevices()
    {
        AccessPoint r2 = Ap(2, "GAP221A000000001"), r1 = Ap(1, "GAP320B000000002"), gone = Ap(1, "GAP221ZZZ"), free = Ap(1, null);
        free.rt_channel = 7;
        foreach (AccessPoint ap in new[] { r2, r1, gone, free }) form.ap_drawing.AddObject(ap);
        Parse(Blocks);
        form.RTDoUpdate();
        Assert.Equal(new[] { 44, 20, 2 }, new[] { r2.rt_channel, r2.rt_tx_power, r2.rt_clients });
        Assert.Equal(new[] { 11, 14, 1 }, new[] { r1.rt_channel, r1.rt_tx_power, r1.rt_clients });
        Assert.False(r2.rt_error || r1.rt_error);
        Assert.True(gone.rt_error);
        Assert.Equal(7, free.rt_channel);
        foreach (ZalnoFenDS.wtp_devicesRow d in db.wtp_devices) d.last_update = DateTime.Now.AddHours(-1);
        form.RTDoUpdate();
        Assert.True(r2.rt_error);
        Assert.Equal(0, r2.rt_channel);
    }

    /// <summary>
    /// Item 0 gives 5000 ms and item 4 gives 300000 ms, that is five seconds and five minutes.
    /// </summary>
    [Fact]
    public void ScanIntervalItemsSetTheTimerInSecondsOrMinutes()
    {
        RibbonComboBox combo = (RibbonComboBox)Get("scanIntervalComboBox");
        System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)Get("scanTimer");
        combo.SelectedIndex = 0;
        Assert.Equal(5000, timer.Interval);
        combo.SelectedIndex = 4;
        Assert.Equal(300000, timer.Interval);
    }

    /// <summary>
    /// No messages are pumped between enabling and disabling the timer, so no tick runs. The live
    /// values and the RT_TX_POWER flag on the new floor's layer come from the floor switch alone,
    /// and disabling the timer before the asserts keeps later ticks out.
    /// </summary>
    [Fact]
    public void FloorSwitchWhilePollingShowsTheNewFloorsLiveValuesAndOverlays()
    {
        Parse(Blocks);
        ((RibbonCheckBox)Get("showTxPowerCheckBox")).Checked = true;
        ((System.Windows.Forms.Timer)Get("scanTimer")).Enabled = true;
        AccessPoint ap = Ap(1, "GAP320B000000002");
        Floor("F2", ap);
        ((System.Windows.Forms.Timer)Get("scanTimer")).Enabled = false;
        Assert.Equal(11, ap.rt_channel);
        Assert.True((form.ap_drawing.show_items_flags & DrawingObject.DisplayItems.RT_TX_POWER) != 0);
    }

    /// <summary>
    /// Stopping the scan must mark the access point as failed and zero all three live values it had
    /// taken from the update.
    /// </summary>
    [Fact]
    public void StopClearsTheLiveState()
    {
        AccessPoint ap = Ap(1, "GAP320B000000002");
        form.ap_drawing.AddObject(ap);
        Call("OnScanStarted", null, null);
        Parse(Blocks);
        form.RTDoUpdate();
        Assert.Equal(11, ap.rt_channel);
        Call("OnScanStopped", null, null);
        Assert.True(ap.rt_error);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { ap.rt_channel, ap.rt_tx_power, ap.rt_clients });
    }

    /// <summary>
    /// Column 4 shows the password and column 2 the host. The mask is ten asterisks for a
    /// six-letter password, so its length does not follow the password's length.
    /// </summary>
    [Fact]
    public void ManagerMasksPasswordsUnlessShown()
    {
        db.zalnofens.AddzalnofensRow("c", "localhost", "u", "secret");
        using (ZalnoFenManagerForm m = new ZalnoFenManagerForm())
        {
            m.Data = db;
            m.Show();
            DataGridView grid = (DataGridView)typeof(ZalnoFenManagerForm).GetField("c1FlexGrid", Any).GetValue(m);
            Assert.Equal("**********", grid.Rows[0].Cells[4].FormattedValue);
            ((CheckBox)typeof(ZalnoFenManagerForm).GetField("cbxShowPasswords", Any).GetValue(m)).Checked = true;
            Assert.Equal("secret", grid.Rows[0].Cells[4].FormattedValue);
            Assert.Equal("localhost", grid.Rows[0].Cells[2].FormattedValue);
        }
    }

    /// <summary>
    /// Takes the newest open debug form; its grid must be bound to the form's own dataset instance,
    /// with member Throughput.
    /// </summary>
    [Fact]
    public void DebugViewShowsTheThroughputTable()
    {
        Call("OnDebugZalnofenClick", null, EventArgs.Empty);
        DebugRTZalnofenForm d = Application.OpenForms.OfType<DebugRTZalnofenForm>().Last();
        DataGrid grid = (DataGrid)typeof(DebugRTZalnofenForm).GetField("dg", Any).GetValue(d);
        Assert.Same(db, grid.DataSource);
        Assert.Equal("Throughput", grid.DataMember);
        d.Close();
    }

    // Starts the controller stand-in (needs root, sshd and a free port 22) from a copy whose data file the test writes.
    [Fact]
    public void PollingTheStandInFillsLabelsFollowsTheDataFileAndReportsAWrongPassword()
    {
        // Searches upward from the output directory for the script folder. The assertion comes
        // before the skip check, so a missing folder fails even where the test would return early.
        string src = AppDomain.CurrentDomain.BaseDirectory;
        while (src != null && !File.Exists(Path.Combine(src, "stubs/controller/start.sh"))) src = Path.GetDirectoryName(src);
        Assert.NotNull(src);
        // Without root, sshd or a free port 22, the test returns early and counts as passed.
        if (Environment.UserName != "root" || !File.Exists("/usr/sbin/sshd") || PortTaken()) return;
        string dir = Path.Combine(Path.GetTempPath(), "ctl" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        foreach (string f in new[] { "start.sh", "answer.sh" }) File.Copy(Path.Combine(src, "stubs/controller", f), Path.Combine(dir, f));
        // Each aps.txt line holds an id, a name and three values per radio in the order channel,
        // power, clients, so this line gives radio 2 channel 44, power 20 and 2 clients.
        File.WriteAllText(Path.Combine(dir, "aps.txt"), "GAP221A000000001 Lobby 6 17 4 44 20 2\n");
        try
        {
            Assert.Equal(0, Script(dir, ""));
            AccessPoint ap = Ap(2, "GAP221A000000001");
            form.ap_drawing.AddObject(ap);
            db.zalnofens.AddzalnofensRow("c", "localhost", "zfadmin", "zfadmin-pw");
            ((RibbonComboBox)Get("scanIntervalComboBox")).SelectedIndex = 5;
            Call("OnScanStarted", null, null);
            Assert.True(Until(() => ap.rt_channel == 44 && ap.rt_clients == 2));
            File.WriteAllText(Path.Combine(dir, "aps.txt"), "GAP221A000000001 Lobby 6 17 4 149 23 9\n");
            // Waiting for the status after rewriting the file lets the running scan report before
            // TriggerScan asks for the next one. That next scan must pick up channel 149, power 23
            // and 9 clients.
            Assert.True(Until(() => Status().StartsWith("Database updated")));
            Call("TriggerScan", null, null);
            Assert.True(Until(() => ap.rt_channel == 149 && ap.rt_tx_power == 23 && ap.rt_clients == 9));
            Assert.True(Until(() => Status().StartsWith("Database updated")));
            // With a second controller whose password is wrong, the next scan's status must report
            // Connection failed, and stopping must still reset the access point.
            db.zalnofens.AddzalnofensRow("bad", "localhost", "zfadmin", "wrong");
            Call("TriggerScan", null, null);
            Assert.True(Until(() => Status().StartsWith("Connection failed")));
            Call("OnScanStopped", null, null);
            Assert.True(ap.rt_error && ap.rt_channel == 0);
        }
        finally
        {
            Call("OnScanStopped", null, null);
            Script(dir, "stop");
            Directory.Delete(dir, true);
        }
    }

    string Status() { return ((RibbonLabel)Get("statusLabel")).Text ?? ""; }

    /// <summary>
    /// A completed connect means something already listens on port 22; a SocketException, such as a
    /// refused connection, means the port is free.
    /// </summary>
    static bool PortTaken()
    {
        try { using (TcpClient c = new TcpClient()) { c.Connect("127.0.0.1", 22); return true; } }
        catch (SocketException) { return false; }
    }

    /// <summary>
    /// Runs start.sh from the copy with TMPDIR pointed at it, so programs that use TMPDIR put their
    /// temporary files where the finally block deletes them. A script still running after 60
    /// seconds is killed and reported as -1.
    /// </summary>
    static int Script(string dir, string arg)
    {
        ProcessStartInfo psi = new ProcessStartInfo("bash", "start.sh " + arg) { WorkingDirectory = dir, UseShellExecute = false };
        psi.EnvironmentVariables["TMPDIR"] = dir;
        using (Process p = Process.Start(psi))
        {
            if (!p.WaitForExit(60000)) { p.Kill(); return -1; }
            return p.ExitCode;
        }
    }

    /// <summary>
    /// Polls every 50 ms for up to 30 seconds, pumping messages each time so timer ticks and
    /// results posted to the UI thread are handled. It returns false on timeout, which makes the
    /// caller's Assert.True fail.
    /// </summary>
    static bool Until(Func<bool> done)
    {
        for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end; Thread.Sleep(50))
        {
            Application.DoEvents();
            if (done()) return true;
        }
        return false;
    }
}
