/*
 * Collects RSSI calibration samples at spots clicked on the floor plan, fits a path-loss model for
 * each placed access point, and uses those models to turn a later scan into distances.
 * CalibrateStart clears the samples and arms Calibrate mode. In that mode each MouseDown scans the
 * WLAN and records one sample for each placed access point heard, with its true distance in metres
 * taken from the plan scale. CalibrateEnd groups the samples by access point and refits Models.
 * LocateDevice then needs at least three modelled access points in a new scan and passes their
 * distances to LTResultPresenter.ShowLocation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BrariVio.Framework;

namespace BrariVio.LocationTracking
{
    /// <summary>
    /// Calibration: at each spot clicked on the plan the WLAN scan gives this device's RSSI to the
    /// placed access points; the end fits RSSI = A - 10 n log10(d) per access point. Locating turns
    /// the current RSSI into distances for the result presenter.
    /// </summary>
    public class LTCalibratePresenter : PresenterBase
    {
        public enum LT_OpMode { None, Calibrate }
        /// <summary>
        /// MouseDown records samples only while this is Calibrate; CalibrateEnd sets it back to
        /// None.
        /// </summary>
        public LT_OpMode currLTMode = LT_OpMode.None;
        public const double DefaultExponent = 3.0;
        /// <summary>
        /// Each click adds one entry per access point heard, so a click where four placed access
        /// points are heard adds four samples that share the same Mark.
        /// </summary>
        public List<CalibrationSample> Samples = new List<CalibrationSample>();
        /// <summary>
        /// Keyed the same way as PlacedAPDictionary. Each CalibrateEnd clears it and rebuilds it
        /// from scratch.
        /// </summary>
        public Dictionary<string, PathLoss> Models = new Dictionary<string, PathLoss>();
        /// <summary>
        /// Replaced by the result of every Scan.
        /// </summary>
        public List<WlanAP> LastScan = new List<WlanAP>();
        /// <summary>
        /// The same object stays in the circle layer across calibrations; CalibrateStart resets it
        /// and does not add it again.
        /// </summary>
        private CalibrateDrawObject marks = new CalibrateDrawObject();
        private WlanHelper wlan;

        public class CalibrationSample
        {
            public Point Mark;
            public string AP;
            public int RSSI;
            public double Distance;
        }

        public class PathLoss
        {
            public double A;
            public double N;
            public int Samples;

            /// <summary>
            /// Inverts RSSI = A - 10 N log10(d). For example, A = -40, N = 3 and rssi = -70 give
            /// 10^(30/30) = 10 m.
            /// </summary>
            public double Distance(int rssi)
            {
                return Math.Pow(10.0, (A - rssi) / (10.0 * N));
            }
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            if (currLTMode != LT_OpMode.Calibrate || displayPanel == null)
                return;
            LTResultPresenter res = Results();
            // dimension_ppm is plan pixels per metre; without it, sample distances could not be
            // expressed in metres.
            if (res == null || res.dimension_ppm <= 0)
            {
                Status("Set the drawing scale before calibrating.");
                return;
            }
            // Converted to plan pixels so the click compares directly with the access points'
            // stored locations.
            Point p = LTPlaceAPPresenter.PlanPoint(displayPanel, e.Location);
            // Only placed access points that the scan hears get a sample; an unheard one adds
            // nothing at this spot.
            Dictionary<string, int> rssi = ReadRSSI(res.PlacedAPDictionary);
            foreach (KeyValuePair<string, int> kv in rssi)
            {
                AP ap = res.PlacedAPDictionary[kv.Key];
                double dx = p.X - ap.location.X, dy = p.Y - ap.location.Y;
                CalibrationSample s = new CalibrationSample();
                s.Mark = p;
                s.AP = kv.Key;
                s.RSSI = kv.Value;
                // Pixel distance divided by pixels per metre gives metres; for example, 300 px at
                // 50 ppm is 6 m. The 0.5 m floor keeps log10 in Fit finite when the click lands on
                // or beside the access point.
                s.Distance = Math.Max(0.5, Math.Sqrt(dx * dx + dy * dy) / res.dimension_ppm);
                Samples.Add(s);
            }
            marks.add_location(new Point(p.X - 3, p.Y - 3));
            // marks.points.Count counts the clicks made since CalibrateStart.
            Status("Calibration point " + marks.points.Count + ": " + rssi.Count + " of " + res.PlacedAPDictionary.Count + " placed access points heard.");
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            if (displayPanel != null)
                displayPanel.Cursor = currLTMode == LT_OpMode.Calibrate ? Cursors.Cross : Cursors.Default;
        }

        public void MouseUp(object sender, MouseEventArgs e)
        {
            if (currLTMode == LT_OpMode.Calibrate && displayPanel != null)
                displayPanel.Invalidate();
        }

        public void CalibrateStart(object sender, EventArgs e)
        {
            if (displayPanel == null)
                return;
            // Starting again discards earlier samples, but Models keep their old fits until
            // CalibrateEnd refits them.
            Samples.Clear();
            marks.reset();
            // The Contains check stops a second start from adding the marks object to the layer
            // twice.
            if (!displayPanel.circle_drawing.m_objects.Contains(marks))
                displayPanel.circle_drawing.AddObject(marks);
            currLTMode = LT_OpMode.Calibrate;
            Status("Calibration: stand at a spot, click it on the plan; repeat at other spots, then end the calibration.");
            displayPanel.Invalidate();
        }

        public void CalibrateEnd(object sender, EventArgs e)
        {
            currLTMode = LT_OpMode.None;
            // Models come only from this session's samples, so ending a calibration with no clicks
            // leaves Models empty and LocateDevice refuses to run.
            Models.Clear();
            Dictionary<string, List<CalibrationSample>> byAP = new Dictionary<string, List<CalibrationSample>>();
            foreach (CalibrationSample s in Samples)
            {
                if (!byAP.ContainsKey(s.AP))
                    byAP[s.AP] = new List<CalibrationSample>();
                byAP[s.AP].Add(s);
            }
            foreach (KeyValuePair<string, List<CalibrationSample>> kv in byAP)
                Models[kv.Key] = Fit(kv.Value);
            Status("Calibrated " + Models.Count + " access points from " + marks.points.Count + " points.");
            if (displayPanel != null)
            {
                RefreshPane();
                displayPanel.Invalidate();
            }
        }

        public void LocateDevice(object sender, EventArgs e)
        {
            LTResultPresenter res = Results();
            if (res == null)
                return;
            if (Models.Count == 0)
            {
                Status("Calibrate before locating.");
                return;
            }
            // A fresh scan; access points with no model from the last calibration are skipped.
            Dictionary<string, int> rssi = ReadRSSI(res.PlacedAPDictionary);
            Dictionary<string, double> metres = new Dictionary<string, double>();
            foreach (KeyValuePair<string, int> kv in rssi)
            {
                if (Models.ContainsKey(kv.Key))
                    metres[kv.Key] = Models[kv.Key].Distance(kv.Value);
            }
            // Fewer than three distances never reach ShowLocation; a null from ShowLocation
            // produces the same message.
            LTResultPresenter.LocatedDevice d = metres.Count >= 3 ? res.ShowLocation(metres, rssi) : null;
            if (d == null)
                Status("Locating needs three placed, calibrated access points in the scan; " + metres.Count + " found.");
            else
            {
                RefreshPane();
                // Spot is in plan pixels, so dividing by dimension_ppm gives metres.
                Status(string.Format("Device located at {0:0.0} m, {1:0.0} m.", d.Spot.X / res.dimension_ppm, d.Spot.Y / res.dimension_ppm));
            }
        }

        // Least squares of RSSI on -10 log10(d); one distance only keeps the default exponent.
        public static PathLoss Fit(List<CalibrationSample> samples)
        {
            // With x = -10 log10(d) and y = RSSI the model is y = A + N x. For example, samples (1
            // m, -40) and (10 m, -70) give x values 0 and -10, mx = -5 and my = -55, sxx = 50 and
            // sxy = 150, so N = 3 and A = -40.
            double mx = 0, my = 0;
            foreach (CalibrationSample s in samples)
            {
                mx += -10.0 * Math.Log10(s.Distance);
                my += s.RSSI;
            }
            mx /= samples.Count;
            my /= samples.Count;
            double sxx = 0, sxy = 0;
            foreach (CalibrationSample s in samples)
            {
                double x = -10.0 * Math.Log10(s.Distance) - mx;
                sxx += x * x;
                sxy += x * (s.RSSI - my);
            }
            PathLoss m = new PathLoss();
            m.Samples = samples.Count;
            // When every sample has the same distance, sxx is about zero and N falls back to 3.0;
            // a fitted slope below 1 is raised to 1.
            m.N = sxx > 1e-6 ? Math.Max(1.0, sxy / sxx) : DefaultExponent;
            // The fitted line passes through the means, so A is the RSSI at 1 m, where x = 0.
            m.A = my - m.N * mx;
            return m;
        }

        private LTResultPresenter Results()
        {
            // Only the result presenter works here. Its PlacedAPDictionary is refilled from the
            // location layer on every call, so access points placed or moved since the last call
            // are included.
            LTResultPresenter res = displayPanel == null ? null : displayPanel.Presenter as LTResultPresenter;
            if (res != null && res.PlacedAPDictionary != null)
                LTPlaceAPPresenter.CollectPlaced(displayPanel.lt_drawing, res.PlacedAPDictionary);
            return res != null && res.PlacedAPDictionary != null ? res : null;
        }

        // Strongest RSSI of the scan per placed access point, matched by BSSID or SSID.
        private Dictionary<string, int> ReadRSSI(Dictionary<string, AP> placed)
        {
            Dictionary<string, int> rssi = new Dictionary<string, int>();
            List<WlanAP> scan = Scan();
            foreach (KeyValuePair<string, AP> kv in placed)
            {
                foreach (WlanAP w in scan)
                {
                    // A match on SSID alone is enough, so two placed access points that share an
                    // SSID can both take the same scan entry.
                    bool same = string.Equals(w.bssid, kv.Value.MacAddress, StringComparison.OrdinalIgnoreCase) || w.ssid == kv.Value.SSID;
                    if (same && (!rssi.ContainsKey(kv.Key) || rssi[kv.Key] < w.rssi))
                        rssi[kv.Key] = w.rssi;
                }
            }
            return rssi;
        }

        private List<WlanAP> Scan()
        {
            // The first interface is chosen once and then kept. When no interface is found,
            // nothing is cached, so the next scan tries again.
            if (wlan == null)
            {
                WlanHelper helper = new WlanHelper();
                helper.Init();
                if (helper.GetInterfaces().Count == 0)
                {
                    Status("No WLAN interface to measure RSSI with.");
                    return new List<WlanAP>();
                }
                helper.SelectInterface(0);
                wlan = helper;
            }
            List<WlanAP> result = new List<WlanAP>();
            ManualResetEvent done = new ManualResetEvent(false);
            // ScanNetwork reports through a callback. The wait is capped at 5 s, and if the
            // callback has not set the result by then, the empty list is returned.
            wlan.ScanNetwork(delegate(List<WlanAP> list) { result = list; done.Set(); });
            done.WaitOne(5000);
            LastScan = result;
            return result;
        }

        // The pane lists located devices and scanned access points no controller reports.
        private void RefreshPane()
        {
            if (Session.Instance.MainForm != null)
                Session.Instance.MainForm.LocationLeftPane.RefreshUI(displayPanel.lt_drawing);
        }

        private static void Status(string msg)
        {
            if (Session.Instance.MainForm != null)
                Session.Instance.MainForm.LocationStatus(msg);
        }
    }
}
