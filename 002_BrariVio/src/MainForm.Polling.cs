/*
 * Polls wireless controllers over SSH on a background worker and turns their access point radio
 * statistics into live channel, client and power values on the drawn access points, redrawing
 * coverage as they change. PollZalnoFens waits for a trigger, runs one command per controller row
 * and passes the text output to ParseWtpConfig. ParseWtpConfig builds one detached device row per
 * reported access point and hands each to RTUpdateWiFiDevice, which inserts or updates
 * zalnoFenDB.wtp_devices on the UI thread. After the controllers are done, RTDoUpdate matches each
 * synced access point against those rows and the hardware tables, then calls AcceptChanges so the
 * next cycle's row states show only new data. The rest of the form code seeds the ribbon, switches
 * panes by tab, maps zoom to the slider and routes calibration clicks.
 */
using C1.Win.C1Ribbon;
using BrariVio.LocationTracking;
using BrariVio.RTHeatMap;
using SplashScreenThreaded;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        #region Location Tracking
        /// <summary>
        /// Merges one parsed device row into wtp_devices by wtp_id. It is reached from the poll
        /// worker thread, so it re-invokes itself through Invoke, which blocks the worker until the
        /// merge has run on the UI thread.
        /// </summary>
        public void RTUpdateWiFiDevice(RTHeatMap.ZalnoFenDS.wtp_devicesRow device)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RTUpdateWiFiDeviceCallBack(RTUpdateWiFiDevice), new Object[] { device });
            }
            else
            {
                // The query is deferred: it is evaluated once by Count() and again by the update
                // loop. The incoming row comes from NewRow and is not yet in the table, so it
                // never matches itself.
                var query = zalnoFenDB.wtp_devices.AsEnumerable().Where(c => c.wtp_id == device.wtp_id);

                // Stamped before the branch so both the insert and the update paths carry it;
                // RTDoUpdate compares last_update with a staleness cutoff.
                device.last_update = DateTime.Now;

                if (query.Count() == 0)
                {
                    bool added = false;

                    // A new wtp_id is accepted only if it begins with the product_id of some
                    // hardware device row; the first match adds the row and stops the search.
                    foreach (HardwareDataSet.devicesRow dr in hardwareData.devices)
                    {
                        if (device.wtp_id.StartsWith(dr.product_id))
                        {
                            Logger.Log("New AP found. Device name " + device.wtp_id);

                            zalnoFenDB.wtp_devices.Addwtp_devicesRow(device);
                            added = true;
                            break;
                        }
                    }

                    // With no matching product the row is never added, so later polls report it
                    // again and it is rejected again.
                    if (added == false)
                      {
                          Console.WriteLine("device with fgt id: " + device.fgt_id + ", wtp_id=" + device.wtp_id + " not found in the database.");
                          return;
                      }
                }
                else
                {
                    /* update row */
                    foreach (RTHeatMap.ZalnoFenDS.wtp_devicesRow dbDevice in query)
                    {
                       
                        // last_update is refreshed on every poll, even when no radio value
                        // changed, so a device that still reports never counts as stale. Each
                        // radio field is copied only when it differs from the stored value.
                        dbDevice.last_update = device.last_update;
                        if (dbDevice.radio1_tx_power != device.radio1_tx_power)
                        {
                            dbDevice.radio1_tx_power = device.radio1_tx_power;
                           
                        }
                        if (dbDevice.radio1_channel != device.radio1_channel)
                        {
                            dbDevice.radio1_channel = device.radio1_channel;
                            
                        }
                        if (dbDevice.radio1_clients != device.radio1_clients)
                        {
                            dbDevice.radio1_clients = device.radio1_clients;
                            
                        }
                        if (dbDevice.radio2_tx_power != device.radio2_tx_power)
                        {
                            dbDevice.radio2_tx_power = device.radio2_tx_power;
                            
                        }
                        if (dbDevice.radio2_channel != device.radio2_channel)
                        {
                            dbDevice.radio2_channel = device.radio2_channel;
                            
                        }
                        if (dbDevice.radio2_clients != device.radio2_clients)
                        {
                            dbDevice.radio2_clients = device.radio2_clients;
                           
                        }
                    }
                }
            }
        }
   
        /// <summary>
        /// Sets the rt_ fields of every access point marked sync2zalnofen from the collected device
        /// rows. An access point is put into the error state with zeroed values when no device row
        /// matches it, when no hardware radio matches it at the current frequency, or when its row
        /// is stale.
        /// </summary>
        public void RTDoUpdate()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RTDoUpdateCallBack(RTDoUpdate));
            }
            else
            {
                int totalAP = 0;
                int totalAP_sync = 0;

                /* wtp devices are reported from ZalnoFens */
                foreach (AccessPoint ap in ap_drawing.Objects)
                {
                    if (ap.sync2zalnofen == false)
                    {
                        continue;
                    }
                    totalAP++;

                    // The cutoff is 1.2 scan intervals before now. With a 30000 ms interval it is
                    // 36 s ago, so a device missed in one poll, but not in two, is still treated
                    // as current.
                    DateTime old = DateTime.Now;

                    old = old.AddMilliseconds(-scanTimer.Interval * 1.2);

                    // The join keeps only device rows whose fgt_id belongs to a configured
                    // controller.
                    var query_device = from a in zalnoFenDB.zalnofens
                                       join b in zalnoFenDB.wtp_devices on a.fgt_id equals b.fgt_id
                                       where ap.sync_wtp_id == b.wtp_id
                                       select b;

                    /*  query using zalnofen ID */
                    if (query_device.Count() == 0)
                    {
                        // The error state zeroes the live values and redraws coverage at once, so
                        // the map stops showing the old coverage.
                        ap.rt_error = true;
                        ap.rt_channel = 0;
                        ap.rt_tx_power = 0;
                        ap.rt_clients = 0;
                        UpdateCoverage(ap);

                        continue;
                    }

                    // The first six characters of sync_wtp_id are used as the product id, so the
                    // id needs at least six characters or Substring throws.
                    string prod_id = ap.sync_wtp_id.Substring(0, 6);
                    // The current calculation frequency is cast to int to compare it with the
                    // tuner frequency column.
                    int freq_id = (int)PropagationMatrix.freq_to_calculate;
                    /* query using product id + frequency */
                    var query = from a in hardwareData.devices
                                join b in hardwareData.radios on a.device_id equals b.device_id
                                where a.product_id == prod_id && b.radio == ap.radio_id
                                join c in hardwareData.tuners on a.device_id equals c.product_id
                                where c.sub_product_id == 801 && c.is_support == 1 &&
                                c.transmit_channel == 0 && c.frequency == freq_id
                                select b;

                    // 1.1 Incorrect profile (do not found radio)
                    if (query.Count() == 0)
                    {
                        // No radio row for this product, radio number and frequency means the
                        // hardware profile cannot be used, so the same error state is applied.
                        ap.rt_error = true;
                        ap.rt_channel = 0;
                        ap.rt_tx_power = 0;
                        ap.rt_clients = 0;
                        UpdateCoverage(ap);
                        
                        continue;
                    }
                    ap.rt_error = false;
                    totalAP_sync++;

                    // The loop leaves the radio number of the last matching row. Because the query
                    // filters on ap.radio_id, that equals ap.radio_id whenever a row exists.
                    int radio_id = 1;
                    foreach (HardwareDataSet.radiosRow rr in query)
                    {
                        radio_id = rr.radio;
                    }
                    foreach (RTHeatMap.ZalnoFenDS.wtp_devicesRow wdr in query_device)
                    {
                        // A row is stale when it was last refreshed at or before the cutoff.
                        if (wdr.last_update <= old)
                        {
                            ap.rt_error = true;
                            ap.rt_channel = 0;
                            ap.rt_tx_power = 0;
                            ap.rt_clients = 0;
                            UpdateCoverage(ap);
                        }
                        else
                        {
                            // Radio 1 reads the radio1_ columns and radio 2 the radio2_ columns;
                            // any other number leaves the previous rt_ values in place.
                            if (radio_id == 1)
                            {
                                ap.rt_channel = wdr.radio1_channel;
                                ap.rt_clients = wdr.radio1_clients;
                                ap.rt_tx_power = wdr.radio1_tx_power;
                            }
                            else if (radio_id == 2)
                            {
                                ap.rt_channel = wdr.radio2_channel;
                                ap.rt_clients = wdr.radio2_clients;
                                ap.rt_tx_power = wdr.radio2_tx_power;
                            }

                            Logger.Log(string.Format("from zalnofen {0}, tx_power={1}, clients={2}, channel={3}",
                            ap.sync_wtp_id, ap.rt_tx_power, ap.rt_clients, ap.rt_channel));

                            // Coverage is redrawn only for rows added or modified since the last
                            // AcceptChanges below, so an unchanged device does not trigger a
                            // redraw each cycle.
                            if (
                                (wdr.RowState == DataRowState.Modified) ||
                                (wdr.RowState == DataRowState.Added)
                                )
                            {
                                UpdateCoverage(ap);
                            }
                        }
                    }
                }

                /**
                 * Commit all data rows to acceptChanges
                 */
                zalnoFenDB.AcceptChanges();
            }
        }

       
        /// <summary>
        /// Parses command output line by line. Each line is split at the first ": " into a key and
        /// a value, and keys are matched by prefix. A "wtp_id" line starts a new detached row
        /// tagged with the controller's fgt_id, and "###END###" or the end of input flushes it to
        /// RTUpdateWiFiDevice. "radio_n:1" and "radio_n:2" choose which radio's columns the
        /// following stat, chan and txpw lines fill, and that choice carries over to the next
        /// device.
        /// </summary>
        private void ParseWtpConfig(RTHeatMap.ZalnoFenDS.zalnofensRow fgt, String input)
        {
            String[] strs = input.Split('\n');
            RTHeatMap.ZalnoFenDS.wtp_devicesRow wd = null;
            int radio = 0;

            foreach (String str in strs)
            {
                // A line without ": " yields a one-element array; only keys that read strs1[1]
                // need the value part.
                String[] strs1= str.Split(new string[] { ": " }, 2, StringSplitOptions.None);

                if (strs1[0].StartsWith("wtp_id"))
                {
                    wd = (RTHeatMap.ZalnoFenDS.wtp_devicesRow)zalnoFenDB.wtp_devices.NewRow();
                    // The text is split on '\n' only, so Trim removes a trailing '\r' as well as
                    // spaces.
                    wd.wtp_id = strs1[1].Trim();
                    wd.fgt_id = fgt.fgt_id;
                } 
                if (strs1[0].StartsWith("###END###") && wd != null)
                {
                    RTUpdateWiFiDevice(wd);
                    wd = null;
                }
                if (strs1[0].StartsWith("name") && wd != null)
                {
                    wd.name = strs1[1].Trim();
                } 
                if (strs1[0].StartsWith("radio_n:1"))
                {
                    radio = 1;
                }
                if (strs1[0].StartsWith("radio_n:2"))
                {
                    radio = 2;
                }
                if (strs1[0].StartsWith("stat_n:0"))
                {
                    // Convert.ToInt32 throws FormatException on a non-numeric value. The exception
                    // reaches the catch in PollZalnoFens, while devices already flushed stay
                    // merged.
                    if (radio == 1) wd.radio1_clients = Convert.ToInt32(strs1[1].Trim());
                    if (radio == 2) wd.radio2_clients = Convert.ToInt32(strs1[1].Trim());
                } 
                if (strs1[0].StartsWith("chan_n:0"))
                {
                    if (radio == 1) wd.radio1_channel = Convert.ToInt32(strs1[1].Trim());
                    if (radio == 2) wd.radio2_channel = Convert.ToInt32(strs1[1].Trim());
                }
                if (strs1[0].StartsWith("txpw_n:0"))
                {
                    if (radio == 1) wd.radio1_tx_power = Convert.ToInt32(strs1[1].Trim());
                    if (radio == 2) wd.radio2_tx_power = Convert.ToInt32(strs1[1].Trim());
                }
            }

            // Flushes the last device when the output does not end with "###END###".
            if (wd != null)
            {
                RTUpdateWiFiDevice(wd);
                wd = null;
            }
        }

        /// <summary>
        /// DoWork handler for the background worker. The loop has no exit, so the method only ends
        /// if an exception escapes it. Each pass is one scan cycle started by scanTriggerEvent.
        /// </summary>
        private void PollZalnoFens(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // Blocks until the trigger is signaled elsewhere. One wait allows one pass over
                // all controllers.
                scanTriggerEvent.WaitOne();
                
                // Read by timer_RT_Tick to show the time since this scan started.
                lastScanTime = DateTime.Now;
                Console.WriteLine("Connecting to Zalnofens.");

                int success = 0;
                String output = "";

                foreach (RTHeatMap.ZalnoFenDS.zalnofensRow fgt in zalnoFenDB.zalnofens)
                {
                    Tamir.SharpSsh.SshExec objSecureShell = null;
                    // Each controller has its own try, so one failing connection or parse is
                    // reported and the loop moves on to the next controller.
                    try
                    {
                        // A new SSH session is opened per controller per cycle and closed before
                        // its output is parsed, or in finally when a step fails.
                        objSecureShell = new Tamir.SharpSsh.SshExec(fgt.ip_addr, fgt.user);
                        objSecureShell.Password = fgt.password;

                        Console.Write("Connecting to device via SSH...");
                        objSecureShell.Connect();
                        Console.WriteLine("Done.");

                        /* Query Wifi operation information */
                        output = objSecureShell.RunCommand("diag wireless-controller wlac -d sta-summary");

                        Console.WriteLine("Query operation done.");

                        // Close pipeline
                        objSecureShell.Close();

                        Console.WriteLine("Connection closed.");

                        // Counted once the command output has arrived and before parsing, so a
                        // controller whose output fails to parse still counts as answered.
                        success++;

                        ParseWtpConfig(fgt, output);

                    }
                    catch (Exception ex)
                    {
                        // The exception message goes to the status bar, and the loop continues
                        // with the next controller.
                        SetStatusText("Connection failed. Reason): " + ex.Message );
                    }
                    finally
                    {
                        if (objSecureShell != null)
                            objSecureShell.Close();
                    }
                }

                Console.WriteLine("Zalnofen query completed. Updating coverage.");

                // Runs once after all controllers, so coverage is recomputed once per cycle.
                RTDoUpdate();

                // Published for timer_RT_Tick. The summary status line is set only when every
                // controller row answered.
                controllersAnswered = success;
                if (zalnoFenDB.zalnofens.Count == success)
                {
                    SetStatusText("Database updated. Updated " + success + " of " + success + ". Wait for next time cycle.");
                }
            }
        }

        /// <summary>
        /// Builds the status bar text from the answered count, the device count and the time since
        /// the last scan. For example, 1 min 5.25 s shows as "00:01:05:250".
        /// </summary>
        private void timer_RT_Tick(object sender, EventArgs e)
        {
            TimeSpan ts = DateTime.Now - lastScanTime;

            string s = "status: " + controllersAnswered + " of " + zalnoFenDB.zalnofens.Count + " ZalnoFens are accessed, ";

            s += zalnoFenDB.wtp_devices.Count + " devices in total, ";

            s += ts.ToString(@"hh\:mm\:ss\:fff");

            scanStatusLabel.Text = s;
        }

        /// <summary>
        /// Puts every drawn access point into the error state with zeroed values and does not
        /// redraw coverage.
        /// </summary>
        public void rt_clear_ap_state()
        {
            foreach (AccessPoint ap in ap_drawing.Objects)
            {
                ap.rt_error = true;
                ap.rt_tx_power = 0;
                ap.rt_channel = 0;
                ap.rt_clients = 0;
            }
        }

        /// <summary>
        /// Writes the worker's result to the console only when the worker ended without an error.
        /// </summary>
        private void OnPollCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(e.Error == null)
            {  
                System.Console.WriteLine("jdoe:background worker 2 task: " + e.Result);
            }
        }

        #endregion

        #region LT
        /// <summary>
        /// Exposes the location pane to code outside the form.
        /// </summary>
        public LocationLeftPane LocationLeftPane => locationPane;
        #endregion

        #region Initializations
        /// <summary>
        /// The splash screen runs on its own background thread so it cannot keep the process alive
        /// once the main thread ends.
        /// </summary>
        public static void LaunchSplashScreen()
        {
            //Opens splash screen in a new thread
            Thread splashThread = new Thread(new ThreadStart(SplashScreenThreaded.SplashScreen.ShowSplashScreen));
            splashThread.IsBackground = true;
            splashThread.Start();

            SplashScreenThreaded.SplashScreen.UpdateStatusText("Loading....");


        }
        #endregion

        #region Location
        /// <summary>
        /// Picks the side pane, splitter width and image mode from the selected ribbon tab,
        /// checking the survey tab first. When the survey results tab is selected, the layout is
        /// left unchanged.
        /// </summary>
        private void ApplyViewSelection()
        {
            if (siteSurveyTab.Selected)
            {
                mainSplitContainer.SplitterDistance = 300;
                floorControl.SwapControl(surveyPane);

                displayPannel.PropagationImageMode = DisplayBox.Mode.SuerveyPath;
            }
            else if (locationTab.Selected)
            {
                mainSplitContainer.SplitterDistance = 230;
                floorControl.SwapControl(locationPane);

                displayPannel.PropagationImageMode = DisplayBox.Mode.AccessPoint;
            }
            else if (!surveyResultsTab.Selected)
            {
                mainSplitContainer.SplitterDistance = 230;
                floorControl.SwapControl(plannerPane);

                displayPannel.PropagationImageMode = DisplayBox.Mode.AccessPoint;
            }
        }

        /// <summary>
        /// Applies the tab layout first, then refreshes all three panes from their drawings,
        /// including the panes that are hidden.
        /// </summary>
        private void RefreshAllViews()
        {
            ApplyViewSelection();

            surveyPane.RefreshUI(surveypath_drawing, false);
            locationPane.RefreshUI(lt_drawing);
            plannerPane.RefreshUI(ap_drawing, -1);
        }

        #endregion Location
        
        #region Control Events
        /// <summary>
        /// The contextual tab group holding the newly selected tab turns green and every other
        /// group turns orange.
        /// </summary>
        private void OnRibbonSelectedTabChanged(object sender, EventArgs e)
        {
            foreach (C1.Win.C1Ribbon.RibbonContextualTabGroup tabGroup in ribbon.ContextualTabGroups)
            {
                tabGroup.Color = C1.Win.C1Ribbon.ContextualTabColor.Orange;
                foreach (C1.Win.C1Ribbon.RibbonTab tab in tabGroup.Tabs)
                {
                    if (tab == ((C1.Win.C1Ribbon.C1Ribbon)sender).SelectedTab)
                    {
                        tabGroup.Color = C1.Win.C1Ribbon.ContextualTabColor.Green;
                        break;
                    }
                }
            }
        }
        #endregion Control Events

        #region Loading Main Form

        /// <summary>
        /// Fills the ribbon from hardwareData and sets defaults. The fixed SelectedIndex values
        /// need lists of at least that length: for example, modelFilterComboBox needs 8 items and
        /// dropDown_polar_mult needs 11.
        /// </summary>
        private void InitializeRibbonItems()
        {
            foreach (HardwareDataSet.materialsRow mr in hardwareData.materials)
            {
                // Attenuation is rounded up for the label, so 3.2 shows as "4dB".
                materialComboBox.Items.Add(new C1.Win.C1Ribbon.RibbonButton(mr.material_name + ", " + Math.Ceiling(mr.attenuation) + "dB"));
            }
            materialComboBox.SelectedIndex = 0;
            OnEnglishUnitsClick(null, null);
            ActivateCursorMode(null, null);

            /* load device image to toolstrip */
            int n = 0;
            foreach (HardwareDataSet.devicesRow dr in hardwareData.devices)
            {
                // Gallery items and loadedItems are added in the same order, so a gallery index
                // also indexes loadedItems. The named device becomes the default, or the first
                // item if it is absent.
                deviceGallery.Items.Add(new C1.Win.C1Ribbon.RibbonGalleryItem(dr.name, ToolImage(dr.picture)));
                loadedItems.Add(new AccessPoint(dr.device_id));
                if("GaldaviaAP 221C" == dr.name)
                {
                    deviceGallery.SelectedIndex = n;
                }
                n++;
            }
            if(-1 == deviceGallery.SelectedIndex)
            {
                deviceGallery.SelectedIndex = 0;
            }
            editModeCheckBox.Checked = true;
            ActivateCursorMode(null, null);

            /* create coverage netlists */
            foreach (CoverageZone.CoverageType coverage in Enum.GetValues(typeof(CoverageZone.CoverageType)))
            {
                colorRangeComboBox.Items.Add(coverage.ToString());
            }
            colorRangeComboBox.SelectedIndex = 0;

            /* create radio tuners */
            FillPolarMultipliers();
            /* load frequency plans */
            n = 0;
            foreach (HardwareDataSet.radio_tunersRow rr in hardwareData.radio_tuners.Rows)
            {
                // The device is found by position as device_id minus 1, so device ids must be
                // 1-based and match the row order.
                HardwareDataSet.devicesRow d = (HardwareDataSet.devicesRow)hardwareData.devices.Rows[rr.device_id - 1];
                // The frequency is divided by 1000 for the label: 5500 shows as "5.5 GHz".
                frequencyPlanComboBox.Items.Add(d.name + " (" + rr.radio + ") Channel: "  + ((double)rr.frequency / 1000) +  " GHz");

                if (("GaldaviaAP 221C".Equals(d.name)) && ((rr.radio == 1) && (rr.frequency == 5500)))
                {
                    frequencyPlanComboBox.SelectedIndex = n;
                }
                n++;
            }
            if (-1 == frequencyPlanComboBox.SelectedIndex)
            {
                frequencyPlanComboBox.SelectedIndex = -1;
            }

            /* default feature bars */
            showCoverageCheckBox.Checked = true;
            showTransmitterLabelCheckBox.Checked = true;
            showPowerValueCheckBox.Checked = true;
            zalnoFenFilterComboBox.SelectedIndex = 0;
            modelFilterComboBox.SelectedIndex = 7;
            dropDown_polar_mult.SelectedIndex = 10;
            /* threshold init */
            for (int i = -60; i >= PropagationMatrix.NOISE_FLOOR; i--)
            {
                thresholdComboBox.Items.Add(new C1.Win.C1Ribbon.RibbonButton(i.ToString()));
            }
            thresholdComboBox.SelectedIndex = 20;
            /* zoom units: a length is zoomed to one ruler division */
            foreach (string unit in new string[] { "1 meter", "2 meters", "5 meters", "10 meters", "5 feet", "10 feet", "20 feet", "50 feet" })
            {
                zoomUnitGallery.Items.Add(new C1.Win.C1Ribbon.RibbonGalleryItem(unit, null));
            }
            /* default threshold value */
            refresh_threshold();
            SetRibbonEnabled(false);
            scanIntervalComboBox.SelectedIndex = 1;

            scanStatusLabel.Visible = false;
            wallContextMenu.CommandLinks.Add(new C1.Win.C1Command.C1CommandLink(BuildMaterialMenu()));
        }

        #endregion

        #region Zoom
        /// <summary>
        /// The slider moves in 0.25 steps, so a fitted zoom of 1.13 becomes 4.52 and is rounded to
        /// 5. Zoom is then set back to the exact fitted value rather than the slider's 1.25, and
        /// the label shows "113%".
        /// </summary>
        private void OnZoomToFitClicked(object sender, EventArgs e)
        {
            displayPannel.Zoom2Fit();
            float zoom = displayPannel.Zoom;
            zoomTrackBar.Value = (int)Math.Round(zoom / 0.25);
            displayPannel.Zoom = zoom;
            zoomLabel.Text = (int)Math.Round((double)(zoom * 100f)) + "%";
        }

        private void OnZoomSliderScroll(object sender, EventArgs e)
        {
            // Each slider step is 25%: a value of 6 gives a zoom of 1.5 and "150%".
            float zoom = zoomTrackBar.Value * 0.25f;
            displayPannel.Zoom = zoom;
            zoomLabel.Text = (int)Math.Round((double)(zoom * 100f)) + "%";
        }
        #endregion

        #region Calibration
        private void LocationMouseDownHandler(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Calibration mode takes precedence over access point placement. When neither is
            // active, the click is ignored.
            if (LTCalibratePresenter.LT_OpMode.Calibrate == calibratePresenter.currLTMode)
            {
                calibratePresenter.MouseDown(sender, e);
                return;
            }
            if (placeApPresenter.IsPlaceAPSet)
            {
                placeApPresenter.DisplayPanel_MouseDown(sender, e);
                return;
            }                           
        }

        /// <summary>
        /// The calibration start, end and locate handlers pass the ribbon event straight to the
        /// calibration presenter.
        /// </summary>
        private void OnCalibrateStart(object sender, EventArgs e)
        {
            calibratePresenter.CalibrateStart(sender, e);                        
        }

        private void OnCalibrateEnd(object sender, EventArgs e)
        {
            calibratePresenter.CalibrateEnd(sender, e);
        }

        private void OnLocateDeviceClicked(object sender, EventArgs e)
        {
            calibratePresenter.LocateDevice(sender, e);
        }

        #endregion Calibration
    }
}
