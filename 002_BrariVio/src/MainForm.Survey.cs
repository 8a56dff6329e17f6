using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using BrariVio.Framework;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        const int SurveyNoiseFloor = -95;       // dBm
        const int SurveyRange = 15;             // metres a point's reading reaches on the heat map
        const double SurveyPointRadius = 3;     // metres one scan stands for
        const int SurveyScanTimeout = 10000;    // ms

        // One access point heard at one survey point (scans at the point averaged).
        class SurveyReading
        {
            public string Point, Mac, Ssid;
            public Point At;
            public int Rssi, Channel;
        }

        SurveyPathDrawObj surveyingPath;        // the path being drawn and scanned
        SurveyPathDrawObj[] analysedPaths = new SurveyPathDrawObj[0];
        List<SurveyReading> surveyReadings = new List<SurveyReading>();
        Point dragFromPoint;
        int surveyCutoff = SurveyNoiseFloor;
        string surveySsid;                      // "Show Table For": null is every network
        List<string> surveyMacs;                // the located access points: null is all
        bool surveyFilling;
        readonly AutoResetEvent surveyScanDone = new AutoResetEvent(false);

        /// <summary>
        /// Site survey start (licensed): the WLAN adapter's first interface and the scanner.
        /// </summary>
        void LoadSurveyDatabase()
        {
            WlanHelper wlan = new WlanHelper();
            wlan.Init();
            if (wlan.GetInterfaces().Count > 0)
            {
                wlan.SelectInterface(0);
            }
            Session.Instance.wlanhelper = wlan;
            scanner = new ScanManager();
            scanner.Initialize();
            scanner.ScanRefreshComplete += delegate { surveyScanDone.Set(); };
            RadiusCheckBox.Checked = true;
            showPointsCheckBox.Checked = true;
            showHeatCheckBox.Checked = true;
        }

        void SurveyMouseMoveHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
        }

        /// <summary>
        /// A press on a survey point starts dragging it; elsewhere it adds a point to the path being
        /// surveyed (a new path first) and takes the scan there.
        /// </summary>
        void SurveyMouseDownHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
            if (e.Button != MouseButtons.Left || scanner == null || displayPannel.FloorplanImage == null)
            {
                return;
            }

            Point hit = displayPannel.GetCoverageSurveyHitPoint(e.X, e.Y);
            foreach (SurveyPathDrawObj path in surveypath_drawing.m_objects)
            {
                int index = path.points.IndexOf(hit);
                if (index != -1)
                {
                    activeSurveyPath = path;
                    dragPointIndex = index;
                    dragFromPoint = hit;
                    isDrawing = true;
                    return;
                }
            }

            if (surveyingPath != null && !surveypath_drawing.m_objects.Contains(surveyingPath))
            {
                FinishSurveyPath();
            }
            bool first = surveyingPath == null;
            if (first)
            {
                surveyingPath = new SurveyPathDrawObj((int)(SurveyPointRadius * floorplan_drawing.dimension_ppm));
                surveyingPath.name = NewSurveyPathName();
                displayPannel.AddSurveyPathObject(surveyingPath);
                UpdateSurveyLayer();
            }
            else
            {
                displayPannel.AddObjectPoint(surveyingPath);
            }
            ScanSurveyPoint((Point)surveyingPath.points[surveyingPath.points.Count - 1], first);
            FillSurveySsidList(null, null);
            surveyPane.RefreshUI(surveypath_drawing, true);
            Session.Instance.ProjectChanged = true;
        }

        /// <summary>
        /// The right button ends the path being surveyed; releasing a dragged point moves its
        /// measurements with it.
        /// </summary>
        void SurveyMouseUpHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
            if (e.Button == MouseButtons.Right)
            {
                if (surveyingPath != null)
                {
                    FinishSurveyPath();
                    statusLabel.Text = "Survey path saved";
                }
                return;
            }

            if (activeSurveyPath != null)
            {
                Point to = (Point)activeSurveyPath.points[dragPointIndex];
                if (to != dragFromPoint)
                {
                    (activeSurveyPath == surveyingPath ? scanner.cache : new ScanCache()).MovePoint(activeSurveyPath.name, dragFromPoint, to);
                    Session.Instance.ProjectChanged = true;
                    ShowSelectedSurveyData(false);
                }
                activeSurveyPath = null;
            }
            isDrawing = false;
        }

        // While a point is dragged: the tooltip gives the heat map's signal under it.
        void UpdateSurveyCursor(Point p)
        {
            displayPannel.Invalidate();
            if (surveyVisualizer == null || displayPannel.PropagationSVImage == null)
            {
                return;
            }
            sbyte rssi = surveyVisualizer.GetBlockSNR(p.X - p.X % 5, p.Y - p.Y % 5);
            if (rssi > surveyCutoff)
            {
                toolTip.SetToolTip(displayPannel, RbHelpMsgDefaultString + String.Format("RSSI {0}dBm", rssi));
            }
        }

        /// <summary>
        /// Takes one scan for a point of the path being surveyed, stores it at the point and saves
        /// the path's data file.
        /// </summary>
        void ScanSurveyPoint(Point p, bool first)
        {
            scanner.cache.ResetCounter();
            surveyScanDone.Reset();
            bool hasWlan = Session.Instance.wlanhelper.GetInterfaces().Count > 0;
            if (first)
            {
                scanner.StartScan();
            }
            else
            {
                scanner.ReadNetworkData();
            }
            if (!hasWlan || !surveyScanDone.WaitOne(SurveyScanTimeout))
            {
                statusLabel.Text = "No WLAN scan at this point";
            }
            int scans = scanner.cache.GetNumSamples();
            scanner.cache.MigrateCacheManual(p);
            scanner.cache.ResetCounter();
            scanner.cache.SaveData(surveyingPath.name);
            surveyingPath.AddSampleCount(scans);
        }

        // The scanner stops; the path's data is saved unless the path was deleted meanwhile.
        void FinishSurveyPath()
        {
            if (surveyingPath == null)
            {
                return;
            }
            scanner.StopScan(surveypath_drawing.m_objects.Contains(surveyingPath) ? surveyingPath.name : null);
            surveyingPath = null;
        }

        // Survey data files are named after their path, so a new name is unique in the project.
        string NewSurveyPathName()
        {
            List<string> names = new List<string>();
            foreach (ProjectFloor floor in floorsDB)
            {
                if (floor.survepath_layer != null)
                {
                    names.AddRange(floor.survepath_layer.m_objects.Cast<SurveyPathDrawObj>().Select(s => s.name));
                }
            }
            names.AddRange(surveypath_drawing.m_objects.Cast<SurveyPathDrawObj>().Select(s => s.name));
            int n = 1;
            while (names.Contains("SurveyPath " + n))
            {
                n++;
            }
            return "SurveyPath " + n;
        }

        public void AnalyseSurveyPath(int index)
        {
            if (index < 0 || index >= surveypath_drawing.m_objects.Count)
            {
                return;
            }
            analysedPaths = new SurveyPathDrawObj[] { (SurveyPathDrawObj)surveypath_drawing.m_objects[index] };
            surveyMacs = null;
            ShowSurveyData();
        }

        public void AnalyseAllSurveyPath()
        {
            analysedPaths = surveypath_drawing.m_objects.Cast<SurveyPathDrawObj>().ToArray();
            surveyMacs = null;
            ShowSurveyData();
        }

        /// <summary>
        /// Reads the measurements at the points of the analysed paths into the grid, one row per
        /// point and access point, strongest first, and builds their heat map.
        /// </summary>
        void ShowSurveyData()
        {
            surveyReadings = new List<SurveyReading>();
            ScanCache cache = new ScanCache();
            foreach (SurveyPathDrawObj path in analysedPaths)
            {
                cache.LoadData(new string[] { path.name });
                for (int i = 0; i < path.points.Count; i++)
                {
                    Point at = (Point)path.points[i];
                    string label = path.name + " #" + (i + 1);
                    surveyReadings.AddRange(cache.ds.AccessPoint
                        .Where(r => r.LocX == at.X && r.LocY == at.Y && (surveySsid == null || r.SSID == surveySsid))
                        .GroupBy(r => r.MacAddress)
                        .Select(g => new SurveyReading { Point = label, At = at, Mac = g.Key, Ssid = g.First().SSID, Channel = g.First().Channel, Rssi = (int)Math.Round(g.Average(r => r.RSSI)) })
                        .OrderByDescending(r => r.Rssi));
                }
            }

            DataTable table = new DataTable("Survey");
            table.Columns.Add("Point", typeof(string));
            table.Columns.Add("MacAddress", typeof(string));
            table.Columns.Add("SSID", typeof(string));
            table.Columns.Add("RSSI", typeof(int));
            table.Columns.Add("Channel", typeof(int));
            foreach (SurveyReading r in surveyReadings)
            {
                table.Rows.Add(r.Point, r.Mac, r.Ssid, r.Rssi, r.Channel);
            }
            surveyFilling = true;
            surveyPane.SetDataGridView(table);
            surveyFilling = false;
            ShowSurveyHeatMap();
        }

        // The heat map from each point's strongest reading (of the located access points).
        void ShowSurveyHeatMap()
        {
            if (displayPannel == null)
            {
                return;
            }
            List<HMSample> samples = surveyReadings
                .Where(r => surveyMacs == null || surveyMacs.Contains(r.Mac))
                .GroupBy(r => r.Point)
                .Select(g => new HMSample(g.First().At.X, g.First().At.Y, g.Max(r => r.Rssi)))
                .ToList();
            Bitmap map = null;
            if (showHeatCheckBox.Checked && samples.Count > 0 && displayPannel.FloorplanImage != null && floorplan_drawing.dimension_ppm > 0)
            {
                if (surveyVisualizer == null)
                {
                    createSignalVisualizer();
                }
                map = surveyVisualizer.GetHeatMap(HeatMapType.SignalLevel, samples, SurveyRange, surveyCutoff);
            }
            displayPannel.PropagationSVImage = map;
        }

        /// <summary>
        /// Locates the access points of the selected grid rows: the heat map shows where they are
        /// heard, the status bar the point where one is strongest.
        /// </summary>
        public void LocateAccessPoints(List<string> macs)
        {
            if (surveyFilling)
            {
                return;
            }
            surveyMacs = macs.Where(m => m != null).ToList();
            if (surveyMacs.Count == 0)
            {
                surveyMacs = null;
            }
            ShowSurveyHeatMap();
            SurveyReading best = surveyReadings.Where(r => surveyMacs == null || surveyMacs.Contains(r.Mac)).OrderByDescending(r => r.Rssi).FirstOrDefault();
            if (best != null)
            {
                statusLabel.Text = String.Format("{0} ({1}) strongest at {2}: {3} dBm", best.Mac, best.Ssid, best.Point, best.Rssi);
            }
        }

        // The survey map shows signal above the noise floor by the coverage map's SNR floor.
        void UpdateSurveyCutoff()
        {
            surveyCutoff = SurveyNoiseFloor + (int)PropagationMatrix.snr_floor;
        }

        void createSignalVisualizer()
        {
            Image plan = displayPannel.FloorplanImage;
            surveyVisualizer = new SignalLevelVisualizer(plan.Width, plan.Height, floorplan_drawing.dimension_ppm);
        }

        // The paths show their radius and points as the Filter check boxes say.
        void UpdateSurveyLayer()
        {
            foreach (SurveyPathDrawObj path in surveypath_drawing.m_objects)
            {
                path.ShowRadius = RadiusCheckBox.Checked;
                path.ShowPoints = showPointsCheckBox.Checked;
            }
            if (displayPannel != null)
            {
                displayPannel.Invalidate();
            }
        }

        // Builds the grid and heat map of the path selected in the survey pane, or of all paths.
        void ShowSelectedSurveyData(bool reset)
        {
            if (reset)
            {
                surveySsid = null;
                surveyMacs = null;
                displayPannel.PropagationSVImage = null;
            }
            int index = surveyPane.GetCurrentPathIndex();
            if (index == -1)
            {
                AnalyseAllSurveyPath();
            }
            else
            {
                AnalyseSurveyPath(index);
            }
        }

        // Leaving the survey tab ends the path being surveyed; a floor with paths has a radio map.
        bool PrepareRadioMap()
        {
            FinishSurveyPath();
            return surveypath_drawing.m_objects.Count > 0;
        }

        // The heat map of every survey path of the floor stays as the radio map.
        void ShowRadioMap()
        {
            AnalyseAllSurveyPath();
        }

        // Floor switch: the path of the previous floor ends, the filters start afresh.
        void refresh_survey_layer(object sender, EventArgs e)
        {
            FinishSurveyPath();
            surveySsid = null;
            surveyMacs = null;
            analysedPaths = new SurveyPathDrawObj[0];
            surveyReadings = new List<SurveyReading>();
            if (scanner != null)
            {
                UpdateSurveyLayer();
            }
        }

        // "Show Table For" lists every network heard on the floor's survey paths.
        void FillSurveySsidList(object sender, EventArgs e)
        {
            ScanCache cache = new ScanCache();
            cache.LoadData(surveypath_drawing.m_objects.Cast<SurveyPathDrawObj>().Select(p => p.name).ToArray());
            List<string> ssids = cache.ds.AccessPoint.Select(r => r.SSID).Distinct().OrderBy(s => s).ToList();
            int keep = surveySsid == null ? 0 : ssids.IndexOf(surveySsid) + 1;
            surveyFilling = true;
            tableSsidComboBox.SelectedIndex = -1;
            tableSsidComboBox.Items.Clear();
            tableSsidComboBox.Items.Add("All");
            foreach (string ssid in ssids)
            {
                tableSsidComboBox.Items.Add(ssid);
            }
            tableSsidComboBox.SelectedIndex = keep;
            surveySsid = keep == 0 ? null : surveySsid;
            surveyFilling = false;
        }

        void ClearSurveyGrid()
        {
            surveyReadings = new List<SurveyReading>();
            surveyPane.SetDataGridView(null);
        }

        void OnTableSelectionChanged(object sender, EventArgs e)
        {
            if (surveyFilling)
            {
                return;
            }
            surveySsid = tableSsidComboBox.SelectedIndex <= 0 ? null : tableSsidComboBox.SelectedItem.Text;
            ShowSurveyData();
        }

        // "Clients": the measurements of every survey path of the floor.
        void OnAnalyseAllPathsClick(object sender, EventArgs e)
        {
            AnalyseAllSurveyPath();
        }

        void OnRadiusFilterChanged(object sender, EventArgs e)
        {
            UpdateSurveyLayer();
        }

        void OnPointsFilterChanged(object sender, EventArgs e)
        {
            UpdateSurveyLayer();
        }

        void OnHeatMapFilterChanged(object sender, EventArgs e)
        {
            ShowSurveyHeatMap();
        }
    }
}
