/*
 * Routes mouse input on the floorplan display panel to the handlers of whichever ribbon tab is
 * selected, and resets the panel's layer flags each time the tab changes. It also reads license
 * and data-path flags from the current user's registry, copies configuration and database files
 * between the data folder and the executable folder, and imports non-default application rows from
 * another SQL CE file. Two endless worker loops cooperate through drawQueue and drawingReadyEvent:
 * one computes coverage into matrix for each queued object and signals the event, the other waits
 * on it, builds a bitmap and hands it to the UI thread through Invoke. OnRibbonTabChanged calls
 * InitializeDisplayPanel first, which wires the panel events the dispatchers rely on.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Data.SqlServerCe;
using System.Data.OleDb;
using System.Deployment.Application;
using System.Management;
using System.Drawing.Drawing2D;

using C1.Win.C1Ribbon;
using BrariVio.Framework;
using BrariVio;
using BrariVio.HardwareDataSetTableAdapters;
using BrariVio.DisplayPannel;
using BrariVio.LocationTracking;
using ManagedWifi;
using BrariVio.RTHeatMap;

namespace BrariVio
{
    public partial class MainForm : C1.Win.C1Ribbon.C1RibbonForm
    {
        /// <summary>
        /// Dispatches on the first selected tab in the chain. Plan, symbols and background setup
        /// share the access point handler, the location tab goes to calibratePresenter and survey
        /// results go to the placement handler. If none of the listed tabs is selected, the move is
        /// ignored.
        /// </summary>
        private void OnDisplayMouseMove(Object sender, MouseEventArgs e)
        {
            if (editTab.Selected)
            {
                FloorplanMouseMoveHandler(sender, e);
            }
            else if (planTab.Selected)
            {
                AccessPointMouseMoveHandler(sender, e);
            }
            else if (easyViewTab.Selected)
            {
                ZoneMouseMoveHandler(sender, e);
            }
            else if (symbolsTab.Selected)
            {
                AccessPointMouseMoveHandler(sender, e);
            }
            else if (backgroundSetupTab.Selected)
            {
                AccessPointMouseMoveHandler(sender, e);
            }
            else if (siteSurveyTab.Selected)
            {
                SurveyMouseMoveHandler(sender, e);
            }
            else if (locationTab.Selected)
            {
                calibratePresenter.MouseMove(sender, e);
            }
            else if (surveyResultsTab.Selected)
            {
                placeAPHandlerMouseMove(sender, e);
            }
        }
        /// <summary>
        /// Uses the same tab-to-handler mapping as the move dispatcher, so a drag ends in the
        /// handler family that received its moves.
        /// </summary>
        private void OnDisplayMouseUp(Object sender, MouseEventArgs e)
        {
            if (editTab.Selected)
            {
                FloorplanMouseUpHandler(sender, e);
            }
            else if (planTab.Selected)
            {
                AccessPointMouseUpHandler(sender, e);
            }
            else if (easyViewTab.Selected)
            {
                ZoneMouseUpHandler(sender, e);
            }
            else if (symbolsTab.Selected)
            {
                AccessPointMouseUpHandler(sender, e);
            }
            else if (backgroundSetupTab.Selected)
            {
                AccessPointMouseUpHandler(sender, e);
            }
            else if (siteSurveyTab.Selected)
            {
                SurveyMouseUpHandler(sender, e);
            }
            else if (locationTab.Selected)
            {
                calibratePresenter.MouseUp(sender, e);
            }
            else if (surveyResultsTab.Selected)
            {
                placeAPHandlerMouseUp(sender, e);
            }
        }
        /// <summary>
        /// Matches the move and up dispatchers except for the location tab, where a press goes to
        /// LocationMouseDownHandler rather than to calibratePresenter.
        /// </summary>
        private void OnDisplayMouseDown(Object sender, MouseEventArgs e)
        {
            if (this.editTab.Selected)
            {
                FloorplanMouseDownHandler(sender, e);
            }
            else if (planTab.Selected)
            {
                AccessPointMouseDownHandler(sender, e);
            }
            else if (easyViewTab.Selected)
            {
                ZoneMouseDownHandler(sender, e);
            }
            else if (symbolsTab.Selected)
            {
                AccessPointMouseDownHandler(sender, e);
            }
            else if (backgroundSetupTab.Selected)
            {
                AccessPointMouseDownHandler(sender, e);
            }
            else if (this.siteSurveyTab.Selected)
            {
                SurveyMouseDownHandler(sender, e);
            }
            else if (locationTab.Selected)
            {
                LocationMouseDownHandler(sender, e);
            }
            else if (surveyResultsTab.Selected)
            {
                placeAPHandlerMouseDown(sender, e);
            }

        }
        /// <summary>
        /// Uses separate ifs instead of an else-if chain. The edit branch has no return, so after
        /// FloorplanDoubleClickHandler the remaining tab checks are still evaluated. Site survey,
        /// location and survey results tabs get no double-click handling.
        /// </summary>
        private void OnDisplayDoubleClick(Object sender, MouseEventArgs e)
        {
            if (editTab.Selected)
            {
                FloorplanDoubleClickHandler(sender, e);
            }
            if (planTab.Selected)
            {
                AccessPointDoubleClickHandler(sender, e);
                return;
            }
            if (easyViewTab.Selected)
            {
                ZoneDoubleClickHandler(sender, e);
                return;
            }
            if (symbolsTab.Selected)
            {
                AccessPointDoubleClickHandler(sender, e);
                return;
            }
            if (backgroundSetupTab.Selected)
            {
                AccessPointDoubleClickHandler(sender, e);
                return;
            }
        }

        /// <summary>
        /// Each wheel notch moves the zoom by 0.25 within 0.5 to 5. A step that would leave that
        /// range is dropped and the zoom stays as it was; for example, at 0.5 a downward notch
        /// gives 0.25, which is rejected, while at 1.25 an upward notch gives 1.5.
        /// </summary>
        public void displayPannel_MouseWheel(object s, MouseEventArgs e)
        {
            float step = 0.25f;
            float new_zoom = displayPannel.Zoom;

            if (e.Delta < 0)
            {
                new_zoom -= step;
                if (new_zoom >= 0.5)
                {
                    displayPannel.Zoom = new_zoom;
                }
            }
            else if (e.Delta > 0)
            {
                new_zoom += step;
                if (new_zoom <= 5)
                {
                    displayPannel.Zoom = new_zoom;
                }
            }
            // The controls read back the panel's actual zoom, so they stay in step even when the
            // new value was rejected.
            float zoom_actual = displayPannel.Zoom;

            // The trackbar counts in quarter steps and the label in percent: a zoom of 1.5 gives
            // trackbar value 6 and the label "150%".
            zoomTrackBar.Value = (int) Math.Round(zoom_actual / 0.25);

            zoomLabel.Text = ((int) Math.Round( zoom_actual * 100.0f)).ToString() + "%";
        }

        /// <summary>
        /// Every layer flag is reset to a default first, so a layer turned on for one tab does not
        /// carry over to the next. The grid is shown when gridToggle is not pressed.
        /// </summary>
        private void OnRibbonTabChanged(Object sender, EventArgs e)
        {
            // Does the one-time panel lookup and event wiring; on later tab changes it returns at
            // once.
            InitializeDisplayPanel();           
            displayPannel.show_cursor = false;
            displayPannel.show_ap = true;
            displayPannel.show_drawing = true;
            displayPannel.show_floorplan_image = true;
            displayPannel.show_grid = !gridToggle.Pressed;
            displayPannel.show_propagation_image = false;
            displayPannel.show_zones = false;
            displayPannel.show_survey = false;
            if (sender == editTab)
            {
                displayPannel.show_cursor = true;
                displayPannel.show_propagation_image = true;
            }
            else if (sender == planTab)
            {
                displayPannel.show_propagation_image = true;
            }
            else if (sender == easyViewTab)
            {
                displayPannel.show_zones = true;
            }
            else if (sender == symbolsTab)
            {
                displayPannel.show_zones = true;
                displayPannel.show_propagation_image = true;
            }
            else if (sender == backgroundSetupTab)
            {
                displayPannel.show_zones = true;
                displayPannel.show_propagation_image = true;
            }
            else if (sender == rfConfigTab)
            {  
                displayPannel.show_propagation_image = true;
            }
            else if (sender == siteSurveyTab)
            {
                // The survey layers need a loaded floorplan, because the visualizer is sized from
                // the image width and height and the drawing's dimension_ppm.
                if (displayPannel.FloorplanImage != null)
                {
                    gradientBuilder.gradient = global::BrariVio.Framework.Session.Instance.gradient;
                    UpdateSurveyCutoff();
                    createSignalVisualizer();
                    UpdateSurveyLayer();
                    // The visualizer is created only once and reused on later visits to this tab.
                    if (surveyVisualizer == null)
                    {
                        surveyVisualizer = new SignalLevelVisualizer(displayPannel.FloorplanImage.Width, displayPannel.FloorplanImage.Height, floorplan_drawing.dimension_ppm);
                    }
                    ShowSelectedSurveyData(false);
                    displayPannel.show_propagation_image = true;
                    displayPannel.show_survey = true;
                }
            }
            else if (sender == locationTab)
            {
                if (displayPannel.FloorplanImage != null)
                {
                    // All three presenters share the same display panel. The panel's Presenter is
                    // reassigned for each one, so when this block ends it holds resultPresenter.
                    calibratePresenter.viewpartDisplayPanel = displayPannel;
                    calibratePresenter.viewpartDisplayPanel.Presenter = calibratePresenter;
                    calibratePresenter.ComposeView();

                    /// new ap placement
                    placeApPresenter.viewpartDisplayPanel = displayPannel;
                    placeApPresenter.viewpartDisplayPanel.Presenter = placeApPresenter;
                    placeApPresenter.viewpartFloorControl = floorControl.GetTreeView();
                    placeApPresenter.ComposeView();

                    resultPresenter.viewpartDisplayPanel = displayPannel;
                    resultPresenter.viewpartDisplayPanel.Presenter = resultPresenter;
                    // resultPresenter receives the dictionary of placed access points from
                    // placeApPresenter, which is why placeApPresenter composes its view first.
                    resultPresenter.PlacedAPDictionary = placeApPresenter.PlacedAPDictionary;
                    resultPresenter.dimension_ppm = floorplan_drawing.dimension_ppm;
                    resultPresenter.ComposeView();
                }
            }
            else if (sender == surveyResultsTab)
            {
                if (displayPannel.FloorplanImage != null )
                {
                    displayPannel.show_cursor = false;
                    displayPannel.show_zones = false;
                    displayPannel.show_propagation_image = true;
                    // The survey layer stays visible only when the results tab was entered from
                    // the site survey tab. lastTab is not updated for the results tab, so here it
                    // still holds the tab that was selected before.
                    if (lastTab == siteSurveyTab)
                    { 
                        displayPannel.show_survey = true;
                    }

                }
            }
            else if (sender == configureClientTab)
            {
                displayPannel.show_drawing = false;
            }

            // Skipping the results tab keeps lastTab pointing at the tab it was reached from. The
            // view selection is applied only when a floorplan image is loaded.
            if (sender != surveyResultsTab)
            {
                lastTab = (RibbonTab)sender;
                if ( displayPannel.FloorplanImage != null )
                {
                    this.ApplyViewSelection();
                }
            }
            // Forces a repaint so the new flags take effect at once.
            displayPannel.Invalidate();
        }

        /// <summary>
        /// Restores the default mode of the tab being left: cursor mode for the edit tab, the
        /// propagation view for the plan tab when the QTip toggle is on, and RSRP for the easy-view
        /// tab when SINR is on. In these cases it also clears the in-progress drawing state.
        /// Leaving the site survey tab builds the radio map instead.
        /// </summary>
        private void OnTabDeselected(Object sender, EventArgs e)
        {
            if (sender == this.editTab )
            {
                cursorToggle.Pressed = true;
                ActivateCursorMode(null, null);
                
                isDrawing = false;
                currentObject = null;                
                return;
            }
            if (sender == this.planTab)
            {
                // When the QTip toggle is off, the plan tab leaves isDrawing and currentObject as
                // they are.
                if (showQTipToggle.Pressed == true)
                {
                    propagationButton.Pressed = true;
                    OnPropagationToggled(null, null);

                    isDrawing = false;
                    currentObject = null;
                    return;
                }
            }
            else if (sender == this.easyViewTab)
            {
                if (sinrToggle.Pressed == true)
                {
                    rsrpToggle.Pressed = true;
                    OnRsrpSinrToggled(null, null);

                    isDrawing = false;
                    return;
                }
            }
            else if (sender == this.siteSurveyTab)
            {                
                // Without a floorplan image there is nothing to build a radio map on, so it
                // returns early.
                if ( displayPannel.FloorplanImage == null) return;


                // init radio map
                if (PrepareRadioMap())
                {
                    // The radio map is shown only when PrepareRadioMap reports success.
                    ShowRadioMap();
                }                
            }
        }

        /// <summary>
        /// Runs only for a network-deployed copy that is not yet registered. It shows the
        /// registration dialog and then the EULA dialog, and calls Application.Exit after either
        /// one is declined. The EULA check is reached only inside that unregistered branch.
        /// </summary>
        private void CheckDeploymentLicense()
        {
            if (ApplicationDeployment.IsNetworkDeployed && !registered)
            {
                if (!registered)
                {
                    // The dialog is given productKey, the same name that locates the registry
                    // subkey holding the registration flags.
                    RegistrationForm rform = new RegistrationForm();
                    rform.ProductEntry = productKey;
                    rform.ShowDialog();

                    /// 如果还没有注册成功并且用户在注册窗体里点击了取消键，结束程序
                    if (!rform.Registered)
                    {
                        MessageBox.Show("请先注册才能使用该程序", "无法使用", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        Application.Exit();
                    }
                }
                if (!eulaAccepted)
                {
                    EulaForm eForm = new EulaForm();
                    eForm.ProductEntry = productKey;
                    eForm.ShowDialog();
                    if (!eForm.Accepted)
                    {
                        MessageBox.Show("请阅读并且同意许可协议，否则将无法使用该软件", "无法使用", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        Application.Exit();
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the site survey and location ribbon groups according to the license
        /// configuration. The survey database is loaded only when site survey is licensed.
        /// </summary>
        private void UpdateServiceVisibility()
        {
            Configuration lic = Session.Instance.licConfig;
            if (lic.IsSiteSurveyEnabled == true)
            {
                siteSurveyContextGroup.Visible = true;
                LoadSurveyDatabase();
            }
            else
            {
                this.siteSurveyContextGroup.Visible = false;
            }

            if (lic.IsLocationService == true)
            {
                locationContextGroup.Visible = true;
            }
            else
            {
                this.locationContextGroup.Visible = false;
            }
            
        }

        /// <summary>
        /// Reads three flags from the current user's SOFTWARE\productKey key. A missing value
        /// defaults to 0, which converts to false. Any exception is swallowed, so the fields keep
        /// whatever values they held before the call.
        /// </summary>
        private void LoadLicenseState()
        {
            try
            {
                Microsoft.Win32.RegistryKey keyHKLM;
                keyHKLM = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
                // CreateSubKey opens the subkey if it exists and creates it otherwise, so a first
                // run gets an empty key and all flags read false.
                keyHKLM = keyHKLM.CreateSubKey(productKey);

                registered = Convert.ToBoolean(keyHKLM.GetValue("IsReg", 0));
                eulaAccepted = Convert.ToBoolean(keyHKLM.GetValue("EulaAccepted", 0));
                debugEnabled = Convert.ToBoolean(keyHKLM.GetValue("IsPValid", 0));
                // The client configuration tab is visible only while the IsPValid flag is set.
                configureClientTab.Visible = debugEnabled;
            }
            catch
            {
            }

        }
        /// <summary>
        /// Writes InstallPath as a string value under the product subkey. On failure the message
        /// and the path are logged, and the closing log line runs in both cases.
        /// </summary>
        private void SaveDataPath(string InstallPath)
        {
            try
            {
                Microsoft.Win32.RegistryKey keyHKCU;
                keyHKCU = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
                keyHKCU = keyHKCU.CreateSubKey(productKey);

                keyHKCU.SetValue("InstallPath", InstallPath, Microsoft.Win32.RegistryValueKind.String);
            }
            catch
            {
                Logger.Log("failed to set install path to registry");
                Logger.Log(InstallPath);
            }
            Logger.Log("set install path to registry");
        }

        /// <summary>
        /// Reads the DisplayViewAppData value into dataPath. When the value is missing, the default
        /// 0 converts to the string "0". When an exception occurs, dataPath keeps its previous
        /// value.
        /// </summary>
        private void LoadDataPath()
        {
            try
            {
                Microsoft.Win32.RegistryKey keyHKCU;
                keyHKCU = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
                keyHKCU = keyHKCU.CreateSubKey(productKey);

                dataPath = Convert.ToString(keyHKCU.GetValue("DisplayViewAppData", 0));
            }
            catch
            {
                Logger.Log("GetInstallPathFromReg");
            }
            Logger.Log("data path loaded from registry");
        }

        /// <summary>
        /// Fills the local applications table, then reads every row of the applications table in
        /// the SQL CE file at path. Rows whose IsDef is false are inserted locally through the
        /// adapter, also with IsDef false; default rows are skipped. The casts expect bool, double
        /// and string columns, so a null or mistyped value throws. The error is shown in a message
        /// box and the remaining rows are not read, while rows already inserted stay.
        /// </summary>
        private void ImportApplications(string path)
        {
            SqlCeConnection sqlCEConn = null;
            SqlCeCommand sqlCeCmd = null;
            SqlCeDataReader sqlCERdr = null;

            try
            {
                this.applicationsAdapter.Fill(this.hardwareData.applications);

                // read all apps setting
                sqlCEConn = new SqlCeConnection(@"Data Source= " + path);
                sqlCEConn.Open();
                sqlCeCmd = new SqlCeCommand(@"SELECT * FROM applications", sqlCEConn);
                sqlCERdr = sqlCeCmd.ExecuteReader();

                // iterate over each settings
                while (sqlCERdr.Read())
                {
                    bool IsDef = (bool)sqlCERdr["IsDef"];
                    if (false == IsDef)
                    {
                        string program = (string)sqlCERdr["program"];
                        double generic_a = (double)sqlCERdr["generic_a"];
                        double generic_b = (double)sqlCERdr["generic_b"];
                        double generic_g = (double)sqlCERdr["generic_g"];
                        string systemtype = (string)sqlCERdr["type"];
                        
                        this.applicationsAdapter.Insert(program, generic_a, generic_b, generic_g, systemtype, false);
                        Console.WriteLine("Add " + program);
                    }
                }  
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error");
            }
            finally
            {
                // Closes the reader before disposing the command and closing the connection; each
                // step runs only for objects that were created before any failure.
                if (sqlCERdr != null)
                    sqlCERdr.Close();
                if (sqlCeCmd != null)
                    sqlCeCmd.Dispose();
                if (sqlCEConn != null)
                {
                    sqlCEConn.Close();
                }
            }
        }

        /// <summary>
        /// Copies Config.sdf from the data folder named in the registry into the folder of the
        /// executable. Because overwrite is false, an existing copy there is kept, and the
        /// resulting exception is only logged.
        /// </summary>
        private void CopyDataFile()
        {
            Logger.Debug("LoadConfiguration");

            // Step 1, 从注册表中获得 appdata 目录
            LoadDataPath();

            // Step 2, 寻找 appdata 目录下是否存在 Config.sdf
            string appdata_cfg_path = Path.Combine(dataPath, "Config.sdf");

            Logger.Debug("config name = " + appdata_cfg_path );

            // Nothing is copied when the data folder holds no Config.sdf.
            if (File.Exists(appdata_cfg_path))
            {
                try
                {
                    string filename = Path.GetFileName(appdata_cfg_path);
                    string dest = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), filename);
                    File.Copy(appdata_cfg_path, dest, false);

                    Logger.Log("Copied old Config");
                    Logger.Log(appdata_cfg_path);
                    Logger.Log(dest);
                }
                catch (Exception e)
                {
                    Logger.Log(e.Message);
                }
            }
            Logger.Debug("End LoadConfiguration");
        }

        /// <summary>
        /// Copies every file matching fortidb_*.sdf from the Brarivio-data folder beside the
        /// executable into a "Brarivio Data" folder under the user's Documents, creating that
        /// folder when needed and overwriting files already there. Any exception, such as a missing
        /// source folder, is printed to the console and stops the remaining copies.
        /// </summary>
        private void CopyDeploymentFiles()
        {
            try
            {
                String configfiledir = Path.GetDirectoryName(Application.ExecutablePath);
                configfiledir = Path.Combine(configfiledir, "Brarivio-data");

                String targetdir = Environment.GetFolderPath( Environment.SpecialFolder.Personal) ;
                targetdir = Path.Combine(targetdir, "Brarivio Data");

                if (Directory.Exists(targetdir) == false) {
                    Directory.CreateDirectory(targetdir);
                }

                /// copy every file from data dir to data target dir
                foreach (string resFilename in Directory.GetFiles(configfiledir, "fortidb_*.sdf"))
                {
                    File.Copy(resFilename, Path.Combine(targetdir, Path.GetFileName(resFilename)), true);
                }

                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The null guard makes this run once, so the mouse and ruler handlers are attached only
        /// once. If the decorator has no display control yet, displayPannel stays null and the next
        /// call tries again.
        /// </summary>
        private void InitializeDisplayPanel()
        {
            if (displayPannel != null) return;
            displayPannel = this.dimensionDecorator.DisplayBoxCtrl;
            if (displayPannel != null)
            {
                displayPannel.FloorplanImage = null;
                displayPannel.PropagationAPImage = null;
                displayPannel.PropagationSVImage = null;

                displayPannel.show_cursor = false;
                displayPannel.show_ap = true;
                displayPannel.show_drawing = true;
                displayPannel.show_floorplan_image = true;
                displayPannel.show_grid = false;
                displayPannel.show_propagation_image = false;
                displayPannel.show_zones = false;
                displayPannel.show_survey = false;
                displayPannel.Zoom = 1.0f;
                displayPannel.MouseDoubleClick += new MouseEventHandler(OnDisplayDoubleClick);
                displayPannel.MouseDown += new MouseEventHandler(OnDisplayMouseDown);
                displayPannel.MouseMove += new MouseEventHandler(OnDisplayMouseMove);
                displayPannel.MouseUp += new MouseEventHandler(OnDisplayMouseUp);
                displayPannel.MouseWheel += new MouseEventHandler(displayPannel_MouseWheel);
                displayPannel.MouseEnter += new EventHandler(FocusDisplayPanel);
                dimensionDecorator.RulerMouseUp += new MouseEventHandler(OnRulerMouseUp);
            }
        }

        public bool IsMousePressed()
        {
            return this.isDrawing;
        }

        /// <summary>
        /// First moves the object being drawn and any dragged survey path point to p. Tooltips are
        /// updated only when no access point is being dragged and neither the edit nor the
        /// easy-view tab is selected; on the site survey tab the survey cursor handles the position
        /// instead.
        /// </summary>
        public void UpdateCursor(Point p)
        {
            if (currentObject != null)
            {
                currentObject.adjust_location(p);
            }

            if (activeSurveyPath != null && dragPointIndex != -1)
            {
                activeSurveyPath.points[dragPointIndex] = p;
            }

            if (dragAccessPoint == null)
            {
                if (editTab.Selected || easyViewTab.Selected) return;

                if (this.siteSurveyTab.Selected)
                {
                    UpdateSurveyCursor(p);
                    return;
                }

                if (matrix != null && showHeatMapToggle.Pressed)
                {
                    sbyte signal = matrix.GetBlockSNR2(p.X, p.Y);
                    // A value of -128 marks a block without a reading, and no tooltip is set for
                    // it. RSSI is the margin plus NOISE_FLOOR.
                    if (signal != -128)
                    {
                        toolTip.SetToolTip(this.displayPannel, RbHelpMsgDefaultString + String.Format("稳定覆盖余量: {0}dB,  RSSI {1}dBm", signal, signal + PropagationMatrix.NOISE_FLOOR));
                    }
                }

                if (matrix != null && showDataRateToggle.Pressed)
                {
                    sbyte signal = matrix.GetBlockSNR2(p.X, p.Y);
                    int rate_a;
                    int rate_ht;
                    // The rates are computed before the -128 check, but only a valid reading
                    // updates the tooltip. When both toggles are pressed, this tooltip replaces
                    // the signal tooltip set just above.
                    matrix.GetDataRate(signal, out rate_a, out rate_ht);
                    if (signal != -128)
                    {
                        toolTip.SetToolTip(this.displayPannel, RbHelpMsgDefaultString + String.Format("Data Rate: {0} Mbps ({1} Mbps)", rate_a, rate_ht));
                    }
                }
            }
            
        }

        /// <summary>
        /// Worker loop with no exit. An AccessPoint from the queue gets its coverage computed, and
        /// any other object makes the model repopulate. Exceptions are only printed, and
        /// drawingReadyEvent is set even after a failure, so the render loop still rebuilds the
        /// image.
        /// </summary>
        private void ProcessPropagationQueue(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                DrawingObject obj = drawQueue.Dequeue();
                DateTime started = DateTime.Now;
                try
                {
                    if (obj is AccessPoint)
                    {
                        matrix.DoCoverage((AccessPoint)obj);
                    }
                    else
                    {
                        matrix.populateModel();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                TimeSpan ts = DateTime.Now - started;
                drawingReadyEvent.Set();

                Console.WriteLine("PopulateMatrixWork: " + obj.name + ", took " + ts.ToString());
            }

        }

        /// <summary>
        /// Waits for each signal from the queue worker, then rebuilds the whole propagation image
        /// from matrix. When the build fails or returns null, the panel keeps its previous image.
        /// </summary>
        private void RenderPropagationLoop(object sender, DoWorkEventArgs e)
        {
            while (true)
            {           
                Bitmap bmp = null;        
                drawingReadyEvent.WaitOne();

                if ( matrix != null )
                {                    
                    try
                    {
                        bmp = matrix.BuildPropagationImage();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    if (bmp != null)
                    {
                        SetPropagationImage(bmp);
                    }
                }
            }

        }

        /// <summary>
        /// The panel is a control, so the bitmap is assigned on the UI thread. Invoke re-enters
        /// this method there, and the worker thread waits until the assignment finishes.
        /// </summary>
        private void SetPropagationImage(Bitmap bmp)
        {
            if (InvokeRequired)
            {
                Invoke(new BitmapHandler(SetPropagationImage), new object[] { bmp });
            }
            else
            {
                this.displayPannel.PropagationAPImage = bmp;
            }
        }

        /// <summary>
        /// Marshals to the UI thread in the same way. The console gets the full message, while the
        /// status label shows at most the first 150 characters.
        /// </summary>
        private void SetStatusText(string msg)
        {
            if (InvokeRequired)
            {
                Invoke(new MessageHandler(SetStatusText), new object[] { msg });
            }
            else
            {
                Console.WriteLine(msg);
                if (msg.Length > 150)
                {
                    msg = msg.Substring(0, 150);
                }

                statusLabel.Text = msg;
            }
        }

        private void OnConfigureClick(object sender, EventArgs e)
        {
            // The settings dialog is modal, so the propagation update runs only after it closes.
            propagationConfigForm.ShowDialog();
            this.PropagationSettingsChanged();
        }

        private void OnTransparencyChanged(object sender, EventArgs e)
        {
            // The opacity is the trackbar position as a fraction of its maximum; for example, a
            // value of 40 with a maximum of 100 gives 0.4.
            displayPannel.result_transparency = (float)this.opacityTrackBar.Value / (float)this.opacityTrackBar.Maximum;
            displayPannel.Invalidate();
        }

        private void OnGridSizeChanged(object sender, EventArgs e)
        {
            // The grid size comes from the numeric box, truncated to an int, and the panel
            // repaints with it.
            displayPannel.grid_size = (int)gridSizeBox.Value;
            displayPannel.Invalidate();
        }

        /// <summary>
        /// Calls GetCoverageRadius for each minimum signal from 0 down to -79.75 in steps of 0.25,
        /// which makes 320 calls. The return values are not kept.
        /// </summary>
        private void RunCoverageRadiusSweep(object sender, EventArgs e)
        {
            for (double min_signal = 0; min_signal > -80; min_signal -= 0.25)
            {
                matrix.GetCoverageRadius(2400, min_signal, 12, 2.2);
            }
        }

        private void ApplyEdgeDetection(object sender, EventArgs e)
        {
            // Replaces the access point propagation image with the result of EdgeDetection on the
            // current image, passing 5 and black.
            displayPannel.PropagationAPImage = matrix.EdgeDetection((Bitmap)displayPannel.PropagationAPImage, 5, Color.Black);
        }

        private void RibbonSubscriptionItems(object sender, EventArgs e)
        {
            RegistrationForm f = new RegistrationForm();
            f.ShowDialog();
        }

        private void OnDebugLicenseClick(object sender, EventArgs e)
        {
            DebugLicenseInfoForm dalog = new DebugLicenseInfoForm();
            dalog.ShowDialog();
        }

        private void OnImportClick(object sender, EventArgs e)
        {
            // Imports from a fixed folder path instead of asking the user for a file.
            ImportApplications(@"C:\Users\user\AppData\Local\ExampleApp");
        }

        private void OnAntennaGainChanged(object sender, EventArgs e)
        {
            // The antenna gain flag is set on matrix before the settings change is applied, so the
            // recomputation uses the new flag.
            matrix.use_antenna_gain = antennaGainToggle.Pressed;
            PropagationSettingsChanged();
        }

        private void OnNewFloorClick(object sender, EventArgs e)
        {
            // Creates a floor with an empty name.
            floorControl.NewFloor("");
        }

        private void OnDebugZalnofenClick(object sender, EventArgs e)
        {
            // Opens with Show rather than ShowDialog, so the dialog stays open beside the main
            // form while zalnoFenDB is attached to it.
            DebugRTZalnofenForm dialog = new DebugRTZalnofenForm();
            dialog.ZalnoFenData = this.zalnoFenDB;
            dialog.Show();
        }

        /// <summary>
        /// Designer components are disposed only on an explicit dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    } /// class defn
} /// namespace
