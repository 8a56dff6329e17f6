/*
 * Location-tracking handlers for the ribbon and the tree pane. They keep the location layer's
 * controllers in step with the controller database, arm access point placement from tree
 * selections, and build report tables from database rows and from the calibration and result
 * presenters. Every report is a DataTable made by NewReportTable and is either shown in a
 * read-only grid window or written as CSV. Controllers match database rows by name and IP address
 * together, and access points match wtp_devices rows by wtp_id, which is also their MacAddress.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using BrariVio.Framework;
using BrariVio.LocationTracking;
using BrariVio.RTHeatMap;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        /// <summary>
        /// Index into lt_drawing.m_objects of the controller picked in the tree, or -1 for any
        /// other selection.
        /// </summary>
        int ltSelectedZalnoFen = -1;
        /// <summary>
        /// Holds the last node seen, so a refresh that re-selects the same node neither cancels nor
        /// re-arms a placement.
        /// </summary>
        LocationLeftPane.NodeType ltLastType = LocationLeftPane.NodeType.Null;
        int ltLastIndex = -1;
        // Asks where a report is saved (title in, path or null out); null asks with a file dialog.
        internal Func<string, string> pickReportFile;

        public LTCalibratePresenter LocationCalibration
        {
            get { return calibratePresenter; }
        }

        public LTResultPresenter LocationResults
        {
            get { return resultPresenter; }
        }

        public void LocationStatus(string msg)
        {
            SetStatusText(msg);
        }

        /// <summary>
        /// Location tree selection: a controller enables its reports; an SSID or access point is
        /// the next one a click on the plan places (a refresh re-selecting it does not re-arm).
        /// </summary>
        public void LocationTrackingSetUI(LocationLeftPane.NodeType type, int index)
        {
            bool same = type == ltLastType && index == ltLastIndex;
            ltLastType = type;
            ltLastIndex = index;
            ltSelectedZalnoFen = type == LocationLeftPane.NodeType.ZalnoFen ? index : -1;
            showZalnoFenReportButton.Enabled = ltSelectedZalnoFen >= 0;
            downloadSelectedReportButton.Enabled = ltSelectedZalnoFen >= 0;
            calculateLogDegradationButton.Enabled = calibratePresenter.Models.Count > 0;
            logGroup.Enabled = true;
            if (same)
                return;
            // A new selection first cancels any pending placement; only SSID and access point
            // nodes arm a new one.
            placeApPresenter.SelectAP(null, 0);
            if (type != LocationLeftPane.NodeType.SSID && type != LocationLeftPane.NodeType.AccessPoint)
                return;
            // index counts access points across all controllers in layer order. For example, with
            // controllers of 3 and 4 access points, index 5 skips 3 and picks entry 2 of the
            // second controller; an index past the end arms nothing.
            int n = index;
            foreach (ZalnoFen fgt in lt_drawing.m_objects)
            {
                int count = fgt.APList == null ? 0 : fgt.APList.Count;
                if (n < count)
                {
                    placeApPresenter.SelectAP(fgt, n);
                    SetStatusText("Click on the plan where " + fgt.APList[n].SSID + " stands.");
                    return;
                }
                n -= count;
            }
        }

        // "Load ZalnoFen Report": every controller of the list joins the location layer with the access points polling reported.
        void OnLoadZalnoFenReportClick(object sender, EventArgs e)
        {
            if (zalnoFenDB.zalnofens.Count == 0)
            {
                MessageBox.Show(this, "No controller yet: add one under RF Config > New.", "Load ZalnoFen Report", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            bool unpolled = false;
            foreach (ZalnoFenDS.zalnofensRow row in zalnoFenDB.zalnofens)
            {
                ZalnoFen fgt = null;
                foreach (ZalnoFen z in lt_drawing.m_objects)
                {
                    // A controller already in the layer is reused when both name and IP match, so
                    // its placed access points survive a reload; a renamed or re-addressed
                    // controller is added as a new one.
                    if (z.Name == row.name && z.IPAddress == row.ip_addr)
                        fgt = z;
                }
                if (fgt == null)
                {
                    fgt = new ZalnoFen(row.name, row.ip_addr, row.user, row.password);
                    lt_drawing.AddObject(fgt);
                }
                fgt.APList = ControllerAPs(row, fgt.APList);
                // Any controller with no access points in the database sets scanTriggerEvent after
                // the loop.
                unpolled |= fgt.APList.Count == 0;
            }
            if (unpolled)
            {
                scanTriggerEvent.Set();
                SetStatusText("Polling the controllers for their access points; load the report again when the round is done.");
            }
            Session.Instance.ProjectChanged = true;
            locationPane.RefreshUI(lt_drawing);
            displayPannel.Invalidate();
        }

        List<AP> ControllerAPs(ZalnoFenDS.zalnofensRow row, List<AP> old)
        {
            List<AP> list = new List<AP>();
            foreach (ZalnoFenDS.wtp_devicesRow d in zalnoFenDB.wtp_devices)
            {
                if (d.fgt_id != row.fgt_id)
                    continue;
                AP ap = new AP();
                ap.MacAddress = d.wtp_id;
                ap.SSID = string.IsNullOrEmpty(d.name) ? d.wtp_id : d.name;
                ap.Channel = d.radio1_channel;
                // Channel 14 is 2484 MHz, channels above 14 are 5000 + 5 × channel MHz, and
                // channels 1 and up are 2407 + 5 × channel MHz, each times 1000. For example,
                // channel 6 gives 2437000, channel 36 gives 5180000, and 0 gives 0.
                ap.CenterFreq = ap.Channel == 14 ? 2484000 : ap.Channel > 14 ? (5000 + 5 * ap.Channel) * 1000 : ap.Channel > 0 ? (2407 + 5 * ap.Channel) * 1000 : 0;
                ap.Security = "";
                // Placement and location carry over from the old list by MAC address, so reloading
                // does not unplace access points.
                if (old != null)
                {
                    foreach (AP o in old)
                    {
                        if (o.MacAddress == ap.MacAddress)
                        {
                            ap.IsPlaced = o.IsPlaced;
                            ap.location = o.location;
                        }
                    }
                }
                list.Add(ap);
            }
            // When the database has no rows for this controller, the previous list is kept instead
            // of being emptied.
            return list.Count == 0 && old != null ? old : list;
        }

        ZalnoFenDS.wtp_devicesRow WtpRow(ZalnoFen fgt, string wtp_id)
        {
            foreach (ZalnoFenDS.zalnofensRow row in zalnoFenDB.zalnofens)
            {
                // Finds the controller's database row by name and IP, then the first of its
                // devices with this wtp_id.
                if (row.name != fgt.Name || row.ip_addr != fgt.IPAddress)
                    continue;
                foreach (ZalnoFenDS.wtp_devicesRow d in zalnoFenDB.wtp_devices)
                {
                    if (d.fgt_id == row.fgt_id && d.wtp_id == wtp_id)
                        return d;
                }
            }
            return null;
        }

        // One row per access point of the layer's controllers (index -1) or of one controller.
        DataTable ZalnoFenReportTable(int index)
        {
            DataTable t = NewReportTable("ZalnoFen Report", "Controller", "Address", "WTP ID", "SSID", "Channel", "Tx Power", "Clients",
                "Radio 2 Channel", "Radio 2 Tx Power", "Radio 2 Clients", "Last Update", "Placed X (m)", "Placed Y (m)");
            double ppm = floorplan_drawing.dimension_ppm;
            for (int i = 0; i < lt_drawing.m_objects.Count; i++)
            {
                ZalnoFen fgt = (ZalnoFen)lt_drawing.m_objects[i];
                // index -1 takes every controller; otherwise only the one at that layer position
                // is reported.
                if ((index >= 0 && i != index) || fgt.APList == null)
                    continue;
                foreach (AP ap in fgt.APList)
                {
                    ZalnoFenDS.wtp_devicesRow d = WtpRow(fgt, ap.MacAddress);
                    // Plan pixels divided by pixels per metre; an unplaced access point or an
                    // unset scale leaves the cell blank.
                    string x = ap.IsPlaced && ppm > 0 ? (ap.location.X / ppm).ToString("0.0") : "";
                    string y = ap.IsPlaced && ppm > 0 ? (ap.location.Y / ppm).ToString("0.0") : "";
                    // An access point with no database row, such as one kept from an earlier list,
                    // gets only the layer's own values.
                    if (d == null)
                        t.Rows.Add(fgt.Name, fgt.IPAddress, ap.MacAddress, ap.SSID, ap.Channel, "", "", "", "", "", "", x, y);
                    else
                        t.Rows.Add(fgt.Name, fgt.IPAddress, ap.MacAddress, ap.SSID, d.radio1_channel, d.radio1_tx_power, d.radio1_clients,
                            d.radio2_channel, d.radio2_tx_power, d.radio2_clients, d.last_update.ToString("yyyy-MM-dd HH:mm:ss"), x, y);
                }
            }
            return t;
        }

        DataTable AssociationTable()
        {
            DataTable t = NewReportTable("Client-AP Association", "Controller", "WTP ID", "SSID", "Radio 1 Clients", "Radio 2 Clients", "Clients");
            foreach (ZalnoFen fgt in lt_drawing.m_objects)
            {
                if (fgt.APList == null)
                    continue;
                foreach (AP ap in fgt.APList)
                {
                    ZalnoFenDS.wtp_devicesRow d = WtpRow(fgt, ap.MacAddress);
                    // Access points with no database row are left out of this table.
                    if (d != null)
                        t.Rows.Add(fgt.Name, ap.MacAddress, ap.SSID, d.radio1_clients, d.radio2_clients, d.radio1_clients + d.radio2_clients);
                }
            }
            return t;
        }

        DataTable DegradationTable()
        {
            DataTable t = NewReportTable("Log Degradation", "WTP ID", "RSSI at 1 m (dBm)", "Exponent n", "Samples");
            // One row per modelled access point; A is the fitted RSSI at 1 m.
            foreach (KeyValuePair<string, LTCalibratePresenter.PathLoss> kv in calibratePresenter.Models)
                t.Rows.Add(kv.Key, kv.Value.A.ToString("0.0"), kv.Value.N.ToString("0.00"), kv.Value.Samples);
            return t;
        }

        DataTable CalibrationLogTable()
        {
            DataTable t = NewReportTable("Calibration Log", "Point X (m)", "Point Y (m)", "WTP ID", "RSSI (dBm)", "Distance (m)");
            // With no scale set, the divisor is 1, so the numbers are plan pixels.
            double ppm = resultPresenter.dimension_ppm > 0 ? resultPresenter.dimension_ppm : 1;
            foreach (LTCalibratePresenter.CalibrationSample s in calibratePresenter.Samples)
                t.Rows.Add((s.Mark.X / ppm).ToString("0.0"), (s.Mark.Y / ppm).ToString("0.0"), s.AP, s.RSSI, s.Distance.ToString("0.0"));
            return t;
        }

        // The readings behind the latest located device.
        DataTable DetectorTable()
        {
            DataTable t = NewReportTable("Detector Report", "Time", "WTP ID", "SSID", "RSSI (dBm)", "Distance (m)", "Device X (m)", "Device Y (m)");
            if (resultPresenter.Located.Count == 0)
                return t;
            // The last entry in Located is the latest device. In LocateDevice, every distance key
            // comes from the same scan's RSSI keys, and d.RSSI is looked up with them.
            LTResultPresenter.LocatedDevice d = resultPresenter.Located[resultPresenter.Located.Count - 1];
            double ppm = resultPresenter.dimension_ppm;
            foreach (KeyValuePair<string, double> kv in d.Distance)
            {
                AP ap;
                t.Rows.Add(d.Time.ToString("HH:mm:ss"), kv.Key, (resultPresenter.PlacedAPDictionary != null && resultPresenter.PlacedAPDictionary.TryGetValue(kv.Key, out ap) ? ap.SSID : ""), d.RSSI[kv.Key], kv.Value.ToString("0.0"),
                    (d.Spot.X / ppm).ToString("0.0"), (d.Spot.Y / ppm).ToString("0.0"));
            }
            return t;
        }

        DataTable SessionDetectorTable()
        {
            DataTable t = NewReportTable("Session Detector Report", "Device", "Time", "X (m)", "Y (m)", "Access Points");
            double ppm = resultPresenter.dimension_ppm > 0 ? resultPresenter.dimension_ppm : 1;
            for (int i = 0; i < resultPresenter.Located.Count; i++)
            {
                LTResultPresenter.LocatedDevice d = resultPresenter.Located[i];
                // Device is the 1-based position in Located, and Access Points is the number of
                // distances used for that device.
                t.Rows.Add(i + 1, d.Time.ToString("HH:mm:ss"), (d.Spot.X / ppm).ToString("0.0"), (d.Spot.Y / ppm).ToString("0.0"), d.Distance.Count);
            }
            return t;
        }

        static DataTable NewReportTable(string name, params string[] columns)
        {
            DataTable t = new DataTable(name);
            foreach (string c in columns)
                t.Columns.Add(c);
            return t;
        }

        void ShowLocationReport(DataTable t)
        {
            Form f = new Form();
            f.Text = t.TableName;
            f.Size = new Size(760, 360);
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.DataSource = t;
            f.Controls.Add(grid);
            f.Show(this);
        }

        void DownloadLocationReport(DataTable t)
        {
            // When pickReportFile is set, it alone decides the path, and a null from it cancels;
            // the dialog is shown only when it is not set.
            string path = pickReportFile != null ? pickReportFile(t.TableName) : null;
            if (pickReportFile == null)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = t.TableName;
                dlg.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                dlg.FileName = t.TableName.Replace(' ', '_') + ".csv";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    path = dlg.FileName;
            }
            if (string.IsNullOrEmpty(path))
                return;
            StringBuilder sb = new StringBuilder();
            List<string> cells = new List<string>();
            foreach (DataColumn c in t.Columns)
                cells.Add(CsvCell(c.ColumnName));
            // The column names form the first CSV line, followed by one line per row.
            sb.AppendLine(string.Join(",", cells.ToArray()));
            foreach (DataRow r in t.Rows)
            {
                cells.Clear();
                foreach (object o in r.ItemArray)
                    cells.Add(CsvCell(Convert.ToString(o)));
                sb.AppendLine(string.Join(",", cells.ToArray()));
            }
            File.WriteAllText(path, sb.ToString());
            SetStatusText(t.TableName + " saved to " + path);
        }

        static string CsvCell(string s)
        {
            // A cell containing a comma, a quote or a newline is wrapped in quotes with inner
            // quotes doubled; for example, a"b becomes "a""b".
            return s.IndexOfAny(new char[] { ',', '"', '\n' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
        }

        void OnShowZalnoFenReportClick(object sender, EventArgs e)
        {
            ShowLocationReport(ZalnoFenReportTable(ltSelectedZalnoFen));
        }

        void OnDownloadZalnoFenReportClick(object sender, EventArgs e)
        {
            DownloadLocationReport(ZalnoFenReportTable(-1));
        }

        void OnDownloadSelectedReportClick(object sender, EventArgs e)
        {
            if (ltSelectedZalnoFen < 0)
                return;
            DataTable t = ZalnoFenReportTable(ltSelectedZalnoFen);
            // The controller's name is added to the table name, which also sets the window title
            // and the default file name.
            t.TableName += " " + ((ZalnoFen)lt_drawing.m_objects[ltSelectedZalnoFen]).Name;
            DownloadLocationReport(t);
        }

        void OnCalculateLogDegradationClick(object sender, EventArgs e)
        {
            ShowLocationReport(DegradationTable());
        }

        void OnShowAssociationClick(object sender, EventArgs e)
        {
            ShowLocationReport(AssociationTable());
        }

        // The program knows no controller command that takes a static client list.
        void OnSendStaticClientListClick(object sender, EventArgs e)
        {
            SetStatusText("No controller command for a static client list is known; nothing was sent.");
        }

        void OnDownloadDetectorReportClick(object sender, EventArgs e)
        {
            DownloadLocationReport(DetectorTable());
        }

        void OnShowDetectorReportClick(object sender, EventArgs e)
        {
            ShowLocationReport(DetectorTable());
        }

        void OnLogReportClick(object sender, EventArgs e)
        {
            ShowLocationReport(CalibrationLogTable());
        }

        void OnSessionDetectorReportClick(object sender, EventArgs e)
        {
            ShowLocationReport(SessionDetectorTable());
        }

        // Polling reports client counts only; no controller command for the static clients is known.
        void OnShowStaticClientReportClick(object sender, EventArgs e)
        {
            SetStatusText("No controller command for the static client list is known; there is nothing to show.");
        }
    }
}
