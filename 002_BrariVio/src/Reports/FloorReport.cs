/*
 * Builds a multi-section floor report by filling C1Report designs with generated data tables and
 * floor-plan images, then attaching each selected design as a subreport of the summary design.
 * SetData supplies the drawing layers, floor-plan bitmap and gradient, and SetReportDesigns
 * supplies the designs; both must run before Do_Report. SetUserSelections decides which sections
 * appear, and if it is never called every flag stays false. Do_Report clears access point
 * highlights and saves the static propagation frequency, because the image builders draw the live
 * access points and overwrite that frequency; both are restored afterwards. Each section builder
 * fills a typed table from ReportDataSet, binds it as its design's recordset and renders it, with
 * images stored in the tables as GIF byte arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using C1.Win.C1List;
using C1.C1Preview;
using System.IO;
using C1.C1Report;
using BrariVio.Reports.ReportDataSetTableAdapters;
using Inferno.Utilities;
using System.Drawing.Imaging;
using System.Windows.Forms;
using BrariVio.SiteSurvey;
using System.Data;
using BrariVio.SiteSurvey.SurveyPathDSTableAdapters;
using Ruler;
using Scaling;

namespace BrariVio.Reports
{
    public class FloorReport
    {
        #region private class members
        /// <summary>
        /// Starts as the localized generic floor label from GlobalStrings and is replaced by
        /// SetData; it fills the single row of the summary page's Filename column.
        /// </summary>
        string floorname;
        /// <summary>
        /// Every image builder copies this bitmap with new Bitmap(...) before drawing, so the
        /// caller's image is not drawn on here.
        /// </summary>
        Bitmap floorplan_bitmap;
        /// <summary>
        /// Supplies dimension_ppm and display units for the ruler and the site survey visualizer,
        /// and is handed to PropagationMatrix as its drawing layer.
        /// </summary>
        DrawingLayer floorplan_layer;
        /// <summary>
        /// Source of access points for every section: get_ap_devices feeds the images and tables,
        /// while Objects is walked for highlight clearing and coverage.
        /// </summary>
        APLayer ap_drawing_layer;
        DrawingLayer zone_drawing_layer;
        /// <summary>
        /// Holds SurveyPathDrawObj items whose names are passed to the scan cache and which are
        /// drawn over the site survey heat map.
        /// </summary>
        DrawingLayer surveypath_drawing_layer;

        //dataset for quickly accessing device names
        private HardwareDataSet hardwareDataSet;
        /// <summary>
        /// Created in SetData and used only there to fill hardwareDataSet.devices, which DeviceName
        /// then searches.
        /// </summary>
        private BrariVio.HardwareDataSetTableAdapters.devicesTableAdapter devicesTableAdapter;

        /// <summary>
        /// The same gradient drives the PropagationMatrix heat maps and the legend drawn by
        /// CreatePropagationColorScale, so legend and maps match.
        /// </summary>
        private GradientTypeEditorUI _gradTypeEditor;

        //user selections
        private bool includeDeploymentPlacement;
        /// <summary>
        /// Section switches set by SetUserSelections; each one makes Do_Report_Sections either
        /// attach a freshly rendered design or hide the matching subreport field.
        /// </summary>
        private bool includeDevicePlacementDetail;
        private bool includeDeviceInventory;
        private bool includePropagationAnalysis;
        private bool includeAutoPlacementZones;
        private bool includeSiteSurvey;
        private bool showRuler;
        /// <summary>
        /// freq24 and freq5 each add an SNR row and a data-rate row to the propagation section, and
        /// they also choose the site survey row description.
        /// </summary>
        private bool freq24;
        private bool freq5;
        /// <summary>
        /// SSID whose survey samples are drawn in the site survey section, matched by exact
        /// equality against the cached AccessPoint rows.
        /// </summary>
        private string csurveySSID;

        //reports
        C1Report rptDeploymentPlacement_old;
        /// <summary>
        /// Designs passed in by SetReportDesigns; builders bind new recordsets to these same
        /// objects and render them in place, so they are reused across calls rather than copied.
        /// </summary>
        C1Report rptDevicePlacementDetail;
	    C1Report rptDeviceInventory;
        C1Report rptPropagationAnalysis;
        C1Report rptAutoPlacementZones;
        /// <summary>
        /// Top-level design: createFinalReport fills it, and Do_Report returns this very instance.
        /// </summary>
        C1Report rptSummary;
        C1Report rptSiteSurvey;
        #endregion

        #region constructor/construction support
        /// <summary>
        /// Creates the empty hardware dataset that SetData later fills; until then DeviceName finds
        /// no rows and returns an empty string.
        /// </summary>
        public FloorReport()
        {
            floorname = GlobalStrings.get_str(GlobalStrings.Desc.Floor);
            hardwareDataSet = new HardwareDataSet();
            hardwareDataSet.DataSetName = "HardwareDataSet";
            hardwareDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
        }

        /// <summary>
        /// Stores references to the caller's layers, bitmap and gradient, then loads the device
        /// catalogue that DeviceName reads.
        /// </summary>
        public void SetData(DrawingLayer param_floorplan_drawing, APLayer param_ap_drawing, DrawingLayer param_zone_drawing, DrawingLayer param_surveypath_drawing, Bitmap param_fp_image, string param_floorname, GradientTypeEditorUI uigradient)
        {
            floorplan_layer = param_floorplan_drawing;
            ap_drawing_layer = param_ap_drawing;
            zone_drawing_layer = param_zone_drawing;
            surveypath_drawing_layer = param_surveypath_drawing;

            floorplan_bitmap = param_fp_image;
            floorname = param_floorname;
            _gradTypeEditor = uigradient;

            //hardware device dataset
            devicesTableAdapter = new HardwareDataSetTableAdapters.devicesTableAdapter();
            // With ClearBeforeFill set, calling SetData again replaces the device rows instead of
            // appending duplicates.
            devicesTableAdapter.ClearBeforeFill = true;
            devicesTableAdapter.Fill(hardwareDataSet.devices);
        }

        /// <summary>
        /// Each design must contain the fields the builders look up; the summary design needs the
        /// Summary1 subreport and the six sr... fields used by Do_Report_Sections.
        /// </summary>
        public void SetReportDesigns(C1Report paramDeploymentPlacementReport, 
                                     C1Report paramDevicePlacementDetailReport, 
                                     C1Report paramDeviceInventoryReport, 
                                     C1Report paramPropagationAnalysisReport, 
                                     C1Report paramAutoPlacementZonesReport,
                                     C1Report paramSummaryReport,
                                     C1Report paramSiteSurveyReport)
        {
            rptDeploymentPlacement_old = paramDeploymentPlacementReport;
            rptDevicePlacementDetail = paramDevicePlacementDetailReport;
            rptDeviceInventory = paramDeviceInventoryReport;
            rptAutoPlacementZones = paramAutoPlacementZonesReport;
            rptSummary = paramSummaryReport;
            rptPropagationAnalysis = paramPropagationAnalysisReport;
            rptSiteSurvey = paramSiteSurveyReport;
        }

        /// <summary>
        /// surveySSID is used only by the site survey section.
        /// </summary>
        public void SetUserSelections(bool bSelDeploymentPlacement, 
                                       bool bSelDevicePlacementDetail, 
                                       bool bSelDeviceInventory, 
                                       bool bSelPropagationAnalysis, 
                                       bool bSelAutoPlacementZones,
                                       bool bSelSiteSurvey,
                                       bool bShowRuler,
                                       bool bFreq24,
                                       bool bFreq5,
                                       string surveySSID)
        {
            includeDeploymentPlacement = bSelDeploymentPlacement;
            includeDevicePlacementDetail = bSelDevicePlacementDetail;
            includeDeviceInventory = bSelDeviceInventory;
            includeAutoPlacementZones = bSelAutoPlacementZones;
            includePropagationAnalysis = bSelPropagationAnalysis;
            includeSiteSurvey = bSelSiteSurvey;
            showRuler = bShowRuler;
            freq24 = bFreq24;
            freq5 = bFreq5;
            csurveySSID = surveySSID;
        }
        #endregion

        /// <summary>
        /// Returns the summary design with every selected subreport rendered and attached.
        /// </summary>
        public C1Report Do_Report()
        {
            // Highlights and the band are the live plan's: both are put back after the report.
            List<AccessPoint> highlighted = ClearSelected();
            // createPropMap writes this static for each map it builds, so the value in force
            // before the report is saved here.
            double live_freq = PropagationMatrix.freq_to_calculate;
            try
            {
                return Do_Report_Sections();
            }
            finally
            {
                // Runs even when a section builder throws.
                PropagationMatrix.freq_to_calculate = live_freq;
                foreach (AccessPoint ap in highlighted)
                    ap.Highlighted = true;
            }
        }

        /// <summary>
        /// Each of the six sections follows one pattern: when its flag is set, the named subreport
        /// field receives a freshly rendered design and is shown; otherwise the field is hidden.
        /// </summary>
        private C1Report Do_Report_Sections()
        {
            //create a C1Report object
            C1Report FinalReport = createFinalReport();

            #region preview report
            // Sections are built in this order; the propagation and site survey builders both
            // change the static frequency, which Do_Report restores.
            if (includeDeploymentPlacement)
            {
                Field temp_field = FinalReport.Fields["srDeploymentPlacement"];
                temp_field.Subreport = create_DeploymentPlacement_report();
                temp_field.Visible = true;
            }
            else
            {
                FinalReport.Fields["srDeploymentPlacement"].Visible = false;
            }

            if (includeDevicePlacementDetail)
            {
                Field temp_field = FinalReport.Fields["srDevicePlacementDetail"];
                temp_field.Subreport = create_DevicePlacementDetail_report();
                temp_field.Visible = true;
            }
            else
            {
                FinalReport.Fields["srDevicePlacementDetail"].Visible = false;
            }

            if (includeDeviceInventory)
            {
                Field temp_field = FinalReport.Fields["srDeviceInventory"];
                temp_field.Subreport = create_DeviceInventory_report();
                temp_field.Visible = true;
            }
            else
            {
                FinalReport.Fields["srDeviceInventory"].Visible = false;
            }

            if (includePropagationAnalysis)
            {
                Field temp_field = FinalReport.Fields["srPropagationAnalysis"];
                temp_field.Subreport = create_PropagationAnalysis_report();
                temp_field.Visible = true;
            }
            else
            {
                FinalReport.Fields["srPropagationAnalysis"].Visible = false;
            }

            if (includeAutoPlacementZones)
            {
                Field temp_field = FinalReport.Fields["srAutoPlacementZones"];
                temp_field.Subreport = create_AutoPlacementZones_report();
                temp_field.Visible = true;
            }
            else
            {
                FinalReport.Fields["srAutoPlacementZones"].Visible = false;
            }

            if (includeSiteSurvey)
            {
                Field temp_field = FinalReport.Fields["srSiteSurveyReport"];
                // The site survey builder also builds a 2.4 GHz SNR map to obtain its legend
                // scale.
                temp_field.Subreport = create_SiteSurvey_report();
                temp_field.Visible = true;
            }
            else
            {
                FinalReport.Fields["srSiteSurveyReport"].Visible = false;
            }
            #endregion

            //return the C1Report object
            return FinalReport;
        }

        #region build entire report
        /// <summary>
        /// Fills the summary design: Summary1 gets one row holding the floor name, and the
        /// subreport nested inside it gets one row per distinct device model with its count.
        /// </summary>
        private C1Report createFinalReport()
        {
            //prepare data for File Information Page
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("Filename", typeof(string));
            dt1.Rows.Add(new object[] { floorname });

            // No copy is made; the caller's summary design is configured and returned.
            C1Report finalReport = rptSummary;

            //set FileName field value
            C1Report summaryReport = (C1Report)finalReport.Fields["Summary1"].Subreport;
            summaryReport.DataSource.Recordset = dt1;

            //now find summarydata field in FileNamePage
            C1Report sReport1 = (C1Report)summaryReport.Fields["srSummaryDataSubReport"].Subreport;
            sReport1.DataSource.Recordset = createSummaryInfoPage();

            return finalReport;
        }
        #endregion

        #region BuildDeploymentPlacement - 
        /// <summary>
        /// Encodes as GIF, a palette format limited to 256 colours, so smooth heat-map gradients
        /// are stored quantized.
        /// </summary>
        private byte[] ImageToByteArray(System.Drawing.Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
            return ms.ToArray();
        }

        /// <summary>
        /// Builds the Name/Count table for the summary page. Each access point first becomes a row
        /// in a device-detail table, distinct device names are taken from it, and each name is
        /// counted with a filter expression; models A, A, B give rows (A, 2) and (B, 1).
        /// </summary>
        private DataTable createSummaryInfoPage()
        {
            ReportDataSet.DeviceDetailDataTableDataTable ddt1 = new ReportDataSet.DeviceDetailDataTableDataTable();

            ArrayList aplist = ap_drawing_layer.get_ap_devices();
            ReportDataSet.DeviceDetailDataTableRow dr1;
            foreach (AccessPoint ap in aplist)
            {
                dr1 = (ReportDataSet.DeviceDetailDataTableRow)ddt1.NewRow();
                dr1.name = ap.name;
                // Unknown device ids map to an empty name, so such access points are counted
                // together under an empty string.
                dr1.device = DeviceName(ap.device_id);
                ddt1.Rows.Add(dr1);
            }

            DataTable dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Count", typeof(int));

            DataTable dt1 = ddt1.DefaultView.ToTable(true, "device");
            string devname;
            foreach (DataRow row in dt1.Rows)
            {
                devname = row["device"].ToString();
                // Single quotes are doubled, so a model named Rev'B becomes the filter device =
                // 'Rev''B' and the expression stays valid.
                dt.Rows.Add(new object[] { devname, ddt1.Select("device = '" + devname.Replace("'", "''") + "'").Length });
            }
            return dt;
        }

        /// <summary>
        /// Produces one row whose image is the floor plan with every access point drawn on it,
        /// optionally framed by a ruler; title and description are left empty.
        /// </summary>
        private C1Report create_DeploymentPlacement_report()    //LEGACY ONE PAGE SUMMARY
        {
            //~ replace subreport blank page with sheet containing bitmap and summary data

            C1Report rpt = rptDeploymentPlacement_old;
            ReportDataSet.SummaryReportDataTableDataTable ddt = new ReportDataSet.SummaryReportDataTableDataTable();

            Bitmap tempbitmap = new Bitmap(floorplan_bitmap);
            Graphics g = System.Drawing.Graphics.FromImage(tempbitmap);

            BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow dr;
            dr = (BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow)ddt.NewRow();
            dr.title = "";
            dr.description = "";

            //cut out temp drawing layer w/just the AP's to superimpose onto floorplan image
            DrawingLayer tempdrawlayer = new DrawingLayer();
            // This throwaway layer holds only the access points, so zones and other floor-plan
            // objects are left out of this image.
            tempdrawlayer.m_objects = ap_drawing_layer.get_ap_devices();
            tempdrawlayer.Draw(g);

            //Add ruler overlay if needed
            Bitmap tempWithRuler = tempbitmap;
            if (showRuler)
            {
                double dimension_ppm = floorplan_layer.dimension_ppm;
                MeasureLine.DisplayUnits units = floorplan_layer.displayUnits;
                // The ruler is added only when the plan has a positive dimension_ppm; an
                // uncalibrated plan keeps the plain image even with showRuler on.
                if (dimension_ppm > 0)
                {
                    RulerRenderer ruler = new RulerRenderer();
                    ruler.SetUnits(units);
                    ScaleConverter converter = new ScaleConverter(dimension_ppm, units);
                    // ScaleConverter turns the plan's dimension_ppm and units into ruler lengths,
                    // which reach the renderer as a callback.
                    tempWithRuler = ruler.ComposeRulerImage(tempbitmap, new ProcessRulerSettingsDelegate(converter.GetLengths));
                }
            }

            dr.image = ImageToByteArray(tempWithRuler);
            ddt.Rows.Add(dr);

            // Binding a new recordset and rendering replaces whatever this design showed on an
            // earlier run.
            rpt.DataSource.Recordset = ddt;
            rpt.Render();

            g.Dispose();
            tempbitmap.Dispose();
            tempWithRuler.Dispose();

            return rpt;
        }

        /// <summary>
        /// Builds one row per access point holding a 300 by 200 thumbnail cut from the plan around
        /// it, plus device model, orientation, direction, first tuner frequency and transmit power.
        /// </summary>
        private C1Report create_DevicePlacementDetail_report()
        {
            C1Report rpt = rptDevicePlacementDetail;
            ReportDataSet.DeviceDetailDataTableDataTable dataTable = new ReportDataSet.DeviceDetailDataTableDataTable();

            //cut out temp drawing layer w/just the AP's to superimpose onto floorplan image
            ArrayList aplist = ap_drawing_layer.get_ap_devices();
            DrawingLayer tempdrawlayer = new DrawingLayer();
            tempdrawlayer.m_objects = aplist;
            // All access points are drawn once onto a shared copy, so a thumbnail can also show
            // neighbouring access points that fall inside its crop.
            Bitmap tempbitmap = new Bitmap(floorplan_bitmap);
            Graphics g = System.Drawing.Graphics.FromImage(tempbitmap);
            tempdrawlayer.Draw(g);
            g.Dispose();

            Rectangle crop = new Rectangle(0, 0, 300, 200);
            ReportDataSet.DeviceDetailDataTableRow dr;
            Bitmap cropBm;
            foreach (AccessPoint ap in aplist)
            {
                //create row
                dr = (BrariVio.Reports.ReportDataSet.DeviceDetailDataTableRow)dataTable.NewRow();

                //cut out only the AP icon and matching radio #
                crop.X = ap.p.X - (crop.Width / 2);
                // The crop is centred on the access point: one at (500, 300) gives the source
                // rectangle (350, 200, 300, 200).
                crop.Y = ap.p.Y - (crop.Height / 2);

                cropBm = new Bitmap(crop.Width, crop.Height);
                g = Graphics.FromImage(cropBm);
                g.DrawImage(tempbitmap, 0, 0, crop, System.Drawing.GraphicsUnit.Pixel);
                g.Dispose();

                //grab radio freq
                HardwareDataSet.radio_tunersDataTable dataTable2 = new BrariVio.HardwareDataSetTableAdapters.radio_tunersTableAdapter().GetDataByDeviceRadioTuner(ap.device_id, ap.radio_id, ap.tuner_id);
                // A fresh query per access point looks up its device, radio and tuner; when no row
                // matches, the radio column is left blank.
                HardwareDataSet.radio_tunersRow tunerRow = dataTable2.Rows.Count > 0 ? (HardwareDataSet.radio_tunersRow)dataTable2.Rows[0] : null;

                //fill in data row
                dr.name = ap.name;
                // Encoded before the crop bitmap is disposed on the next line.
                dr.imageBA = ImageToByteArray(cropBm);
                cropBm.Dispose();
                dr.device = DeviceName(ap.device_id);
                dr.orientation = ap.orientation.ToString();
                dr.direction = ap.direction_offset.ToString() + "°";
                // The frequency is divided by 1000 for display, so 2437 shows as 2.437 GHz.
                dr.radio1 = tunerRow == null ? "" : (tunerRow.frequency / 1000d).ToString() + " GHz";
                dr.radio2 = "";
                dr.txPower = ap.tx_power.ToString() + " dBm";
                dataTable.Rows.Add(dr);
            }
            tempbitmap.Dispose();

            rpt.DataSource.Recordset = dataTable;
            rpt.Render();

            return rpt;
        }

        /// <summary>
        /// Builds a plain list of names and device models, one row per access point, with no
        /// images.
        /// </summary>
        private C1Report create_DeviceInventory_report()
        {
            C1Report rpt = rptDeviceInventory;
            rpt.OutlineRootLevel = -1;  //disable outline tree to save memory since we don't need it
            ReportDataSet.DeviceDetailDataTableDataTable dataTable = new ReportDataSet.DeviceDetailDataTableDataTable();

            ArrayList aplist = ap_drawing_layer.get_ap_devices();

            ReportDataSet.DeviceDetailDataTableRow dr;
            foreach (AccessPoint ap in aplist)
            {
                //create row
                dr = (BrariVio.Reports.ReportDataSet.DeviceDetailDataTableRow)dataTable.NewRow();

                //fill in data row
                dr.name = ap.name;
                dr.device = DeviceName(ap.device_id);

                //add to output data
                dataTable.Rows.Add(dr);
            }

            rpt.DataSource.Recordset = dataTable;
            rpt.Render();

            return rpt;
        }

        /// <summary>
        /// The first row shows every coverage zone on one plan copy. When at least one zone exists,
        /// one more row follows per CoverageType value, with only that type's zones drawn; a type
        /// with no zones still yields a row with the bare plan.
        /// </summary>
        private C1Report create_AutoPlacementZones_report()
        {
            C1Report rpt = rptAutoPlacementZones;
            ReportDataSet.SummaryReportDataTableDataTable dataTable = new ReportDataSet.SummaryReportDataTableDataTable();

            Bitmap tempbitmap = new Bitmap(floorplan_bitmap);
            Graphics g = System.Drawing.Graphics.FromImage(tempbitmap);

            BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow dr;
            dr = (BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow)dataTable.NewRow();
            dr.title = "";
            dr.description = "";

            // Every object in the zone layer is cast to CoverageZone here.
            foreach (CoverageZone cz in zone_drawing_layer.m_objects)
            {
                cz.draw_shape(g, DrawingObject.DisplayItems.All);
            }
            dr.image = ImageToByteArray(tempbitmap);
            dataTable.Rows.Add(dr);

            g.Dispose();
            tempbitmap.Dispose();

            // With no zones, only the combined row is produced.
            if (zone_drawing_layer.m_objects.Count > 0)
            {
                foreach (Enum type in Enum.GetValues(typeof(CoverageZone.CoverageType)))
                {
                    Bitmap tempbitmap2 = new Bitmap(floorplan_bitmap);
                    Graphics g2 = System.Drawing.Graphics.FromImage(tempbitmap2);

                    dr = (BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow)dataTable.NewRow();
                    dr.title = "";
                    // The enum name becomes the row description, labelling which type the image
                    // shows.
                    dr.description = type.ToString();
                    
                    foreach (CoverageZone cz in zone_drawing_layer.m_objects)
                    {
                        if (cz.type == (CoverageZone.CoverageType)type)
                        {
                            cz.draw_shape(g2, DrawingObject.DisplayItems.All);
                        }
                    }
                    dr.image = ImageToByteArray(tempbitmap2);
                    dataTable.Rows.Add(dr);

                    g2.Dispose();
                    tempbitmap2.Dispose();
                }
            }

            rpt.DataSource.Recordset = dataTable;
            rpt.Render();

            return rpt;
        }

        /// <summary>
        /// Adds two rows per selected band, SNR first and data rate second, each with a heat map
        /// over the plan and a legend; the 2.4 GHz rows pass 2400 and the 5 GHz rows pass 5500 as
        /// the frequency. With both bands off, the table stays empty.
        /// </summary>
        private C1Report create_PropagationAnalysis_report()
        {
            C1Report rpt = rptPropagationAnalysis;
            ReportDataSet.SummaryReportDataTableDataTable dataTable = new ReportDataSet.SummaryReportDataTableDataTable();

            #region 2.4 GHZ
            if (freq24)
            {
                BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow dr;
                PropagationMatrix colorscale;


                dr = (BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow)dataTable.NewRow();
                // Only the first row of each band carries a title; the data-rate row's title is
                // left empty.
                dr.title = "2.4GHz (802.11 b/g/n)";
                dr.description = "Signal Strength (SNR)";
                // The matrix returned through colorscale tells CreatePropagationColorScale which
                // display type to label and which rate lookup to use.
                dr.image = createProcessedImagePropMap(PropagationMatrix.PropMapDispaly.SNR, 2400, out colorscale);
                dr.colorscale = CreatePropagationColorScale(colorscale);
                dataTable.Rows.Add(dr);

                colorscale = null;

                dr = (BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow)dataTable.NewRow();
                dr.title = "";
                dr.description = "Data Rate (max Mbps)";
                dr.image = createProcessedImagePropMap(PropagationMatrix.PropMapDispaly.DATARATE, 2400, out colorscale);
                dr.colorscale = CreatePropagationColorScale(colorscale);
                dataTable.Rows.Add(dr);

                colorscale = null;
            }
            #endregion

            #region 5 GHZ
            if (freq5)
            {
                BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow dr;
                PropagationMatrix colorscale;

                dr = (BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow)dataTable.NewRow();
                dr.title = "5GHz (802.11 a/n/ac)";
                dr.description = "Signal Strength (SNR)";
                dr.image = createProcessedImagePropMap(PropagationMatrix.PropMapDispaly.SNR, 5500, out colorscale);
                dr.colorscale = CreatePropagationColorScale(colorscale);
                dataTable.Rows.Add(dr);

                colorscale = null;

                dr = (BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow)dataTable.NewRow();
                dr.title = "";
                dr.description = "Data Rate (max Mbps)";
                dr.image = createProcessedImagePropMap(PropagationMatrix.PropMapDispaly.DATARATE, 5500, out colorscale);
                dr.colorscale = CreatePropagationColorScale(colorscale);
                dataTable.Rows.Add(dr);

                colorscale = null;
            }
            #endregion

            rpt.DataSource.Recordset = dataTable;
            rpt.Render();
            return rpt;
        }

        /// <summary>
        /// Draws the site survey heat map for one SSID. Samples are reduced to the strongest RSSI
        /// per location, turned into a signal-level image, blended at 70% opacity over a plan copy,
        /// and topped with the access points and survey paths.
        /// </summary>
        private byte[] createProcessedImageSiteSurvey(string SSID)
        {
            //Create triangles image from database
            Bitmap tempbitmap = new Bitmap(floorplan_bitmap);
            
            try
            {

            Graphics g = Graphics.FromImage(tempbitmap);

            //get the list of surveypath (validpath) names
            string[] ValidPathNames = new string[surveypath_drawing_layer.m_objects.Count];
                // These survey path names are what the scan cache is loaded with.
                for (int loopcount = 0; loopcount < surveypath_drawing_layer.m_objects.Count; loopcount++)
                {
                    ValidPathNames[loopcount] = ((SurveyPathDrawObj)(surveypath_drawing_layer.m_objects[loopcount])).name;
                }
            

            ScanManager scans = new ScanManager();
            scans.cache.LoadData(ValidPathNames);

            // Keyed by location; Point is a value type, so reusing pLoc below stores a copy as
            // each key.
            Dictionary<Point, int> dictHighestVal = new Dictionary<Point, int>();
            Point pLoc = new Point(0, 0);


            //get all samples from DB for specified SSID (don't want to use cache twice)
                var query = scans.cache.ds.AccessPoint.Where(r => r.SSID == SSID)
                    .Select(r =>
                    {
                        return new HMSample()
                        {
                            x = r.LocX,
                            y = r.LocY,
                            zval = r.RSSI
                        };
                    });

                //run through samples, look for highest RSSI values for same x,y location
                foreach (HMSample sample in query.ToList())
            {
                pLoc.X = sample.x;
                pLoc.Y = sample.y;
                int iVal = sample.zval;

                // Keeps the highest RSSI seen per point: samples of -70 and -60 at (10, 20) leave
                // -60.
                if (dictHighestVal.ContainsKey(pLoc))
                    dictHighestVal[pLoc] = ((dictHighestVal[pLoc] < iVal) ? iVal : dictHighestVal[pLoc]);
                else
                    dictHighestVal.Add(pLoc, iVal);
            }

            List<HMSample> optimizedSamples = new List<HMSample>();

            //For each unique sample, add it to our list of optimized samples
            foreach (var item in dictHighestVal)
            {
                optimizedSamples.Add(new HMSample(item.Key.X, item.Key.Y, item.Value));
            }

            // The visualizer is sized to the plan and given its dimension_ppm, so its image lines
            // up with the plan pixels.
            SurveyVisualizerBase sv = new SignalLevelVisualizer(floorplan_bitmap.Width, floorplan_bitmap.Height, floorplan_layer.dimension_ppm); //sv = SurveyVisualizer to be displayed
            sv.DoCoverage(optimizedSamples, 20);


            Bitmap tempbitmap2 = sv.BuildPropagationSignalImage(HeatMapType.SignalLevel);

            #region colormatrix
            ColorMatrix colorMatrix = new ColorMatrix();
            // Matrix33 scales alpha, so the heat map is drawn at 70% opacity and the plan shows
            // through.
            colorMatrix.Matrix33 = 0.7f;

            ImageAttributes imageAttributes = new ImageAttributes();

            imageAttributes.SetColorMatrix(
                colorMatrix,
                ColorMatrixFlag.Default,
                ColorAdjustType.Bitmap);
            #endregion

            g.DrawImage(tempbitmap2,
                              new Rectangle(0, 0, tempbitmap.Width, tempbitmap.Height),
                              0, 0, tempbitmap.Width, tempbitmap.Height,
                              GraphicsUnit.Pixel,
                              imageAttributes);
                tempbitmap2.Dispose();

                //Now draw APs
                DrawingLayer tempdrawlayer = new DrawingLayer();
                tempdrawlayer.m_objects = ap_drawing_layer.get_ap_devices();
                // Access points and then survey paths are drawn after the heat map, so they sit on
                // top of it.
                tempdrawlayer.Draw(g);

                DrawingLayer surveytempdrawlayer = new DrawingLayer();
                surveytempdrawlayer.m_objects = (surveypath_drawing_layer.m_objects);
                surveytempdrawlayer.Draw(g);

                g.Dispose();

                // The bitmap is encoded before the finally block disposes it.
                return ImageToByteArray(tempbitmap);
            }
            finally
            {
                if (tempbitmap != null)
                    tempbitmap.Dispose();
            }
        }

        /// <summary>
        /// Returns the GIF bytes of a propagation map blended at 80% opacity over a plan copy with
        /// access points on top, and hands back through colorscale the matrix that produced the
        /// map.
        /// </summary>
        private byte[] createProcessedImagePropMap(PropagationMatrix.PropMapDispaly displayType, double freq, out PropagationMatrix colorscale)
        {
            Image tempsrc = createPropMap(displayType, freq, out colorscale);

            using (Bitmap bitmap = new Bitmap(floorplan_bitmap))
            {
                Graphics g = System.Drawing.Graphics.FromImage(bitmap);

                #region colormatrix
                ColorMatrix colorMatrix = new ColorMatrix();
                colorMatrix.Matrix33 = 0.8f;

                ImageAttributes imageAttributes = new ImageAttributes();

                imageAttributes.SetColorMatrix(
                    colorMatrix,
                    ColorMatrixFlag.Default,
                    ColorAdjustType.Bitmap);
                #endregion

                Rectangle r = new Rectangle(0, 0, tempsrc.Width, tempsrc.Height);
                // The map is drawn at its own size from the top-left corner of the plan copy.
                g.DrawImage(tempsrc, r, 0, 0, tempsrc.Width, tempsrc.Height,
                                  GraphicsUnit.Pixel,
                                  imageAttributes);
                tempsrc.Dispose();

                DrawingLayer tempdrawlayer = new DrawingLayer();
                tempdrawlayer.m_objects = ap_drawing_layer.get_ap_devices();
                tempdrawlayer.Draw(g);

                g.Dispose();

                return ImageToByteArray(bitmap);
            }
        }

        /// <summary>
        /// Configures a PropagationMatrix with this floor's layers, gradient and display type, then
        /// sets the static frequency it reads. It populates the model, adds coverage from each
        /// access point and builds the image.
        /// </summary>
        private Image createPropMap(PropagationMatrix.PropMapDispaly displayType, double freq, out PropagationMatrix propMap)
        {
            propMap = new PropagationMatrix(floorplan_bitmap.Width, floorplan_bitmap.Height);
            propMap.ap_layer = ap_drawing_layer;
            propMap.drawing_layer = floorplan_layer;
            propMap.zone_layer = zone_drawing_layer;
            propMap.gradient = _gradTypeEditor;
            propMap.propmap_type = displayType;
            // This static is shared with the live plan; Do_Report restores it after the report.
            PropagationMatrix.freq_to_calculate = freq;

            // The model is populated before any coverage is added.
            propMap.populateModel();
            foreach (AccessPoint ap in ap_drawing_layer.Objects)
            {
                propMap.DoCoverage(ap);
            }

            return propMap.BuildPropagationImage();
        }

        /// <summary>
        /// Draws a 260 by 35 legend on white: the 150-pixel gradient at x = 50 spans 50 to 200, the
        /// low label sits at x = 0 and the high label at x = 210, both at y = 15.
        /// </summary>
        private byte[] CreatePropagationColorScale(PropagationMatrix colorscale)
        {
            byte[] image = null;

            Rectangle rSize = new Rectangle(0, 0, 150, 35);
            Rectangle r = new Rectangle(0, 0, 260, 35);

            Bitmap gradientImage = _gradTypeEditor.gradientBuilder.GetGradientImage(rSize);
            string sLowVal;
            string sHighVal;

            if (colorscale.propmap_type == PropagationMatrix.PropMapDispaly.SNR)
            {
                // Both SNR limits are cast to sbyte, which holds -128 to 127.
                sbyte snraxis = (sbyte)PropagationMatrix.snr_max;
                sbyte snrfloor = (sbyte)PropagationMatrix.snr_floor;
                sLowVal = string.Format("{0} dB", snrfloor);
                sHighVal = string.Format("{0} dB", snraxis);
            }
            else
            {
                //put max rate we care about measuring (MCS140, 256QAM, 5GHz)
                sbyte snrMax = (sbyte)PropagationMatrix.snr_max;
                int nRate, nRateA;
                // The rate at snr_max becomes the high label; only the nRate output is used.
                colorscale.GetDataRate(snrMax, out nRateA, out nRate);

                // Data-rate legends always start at 0.
                sLowVal = string.Format("{0}", 0);
                sHighVal = string.Format("{0} Mbps", nRate);
            }

            Bitmap txtBitmap = new Bitmap(r.Width, r.Height);
            Graphics g = System.Drawing.Graphics.FromImage(txtBitmap);

            g.FillRectangle(new SolidBrush(System.Drawing.Color.White), 0, 0, txtBitmap.Width, txtBitmap.Height);

            Point lowValPoint = new Point(0, 15);
            Point highValPoint = new Point(210, 15);

            Font font = new Font("Arial", 6, FontStyle.Regular);

            SolidBrush brush = new SolidBrush(Color.Black);

            g.DrawImage(gradientImage, new Point(50, 0));
            g.DrawString(sLowVal, font, brush, lowValPoint);
            g.DrawString(sHighVal, font, brush, highValPoint);
            brush.Dispose();
            font.Dispose();

            image = ImageToByteArray(txtBitmap);

            gradientImage.Dispose();
            txtBitmap.Dispose();
            g.Dispose();

            return image;
        }
        #endregion

        #region BuildSiteSurvey
        /// <summary>
        /// Builds one row holding the SSID title, a band description, the survey heat map and a
        /// legend taken from the SNR scale.
        /// </summary>
        private C1Report create_SiteSurvey_report()
        {
            C1Report rpt = rptSiteSurvey;
            ReportDataSet.SummaryReportDataTableDataTable dataTable = new ReportDataSet.SummaryReportDataTableDataTable();

            BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow dr;

            PropagationMatrix colorscale;
            // Only the colorscale output of this call is used, for the legend; the call also sets
            // the static frequency to 2400.
            createProcessedImagePropMap(PropagationMatrix.PropMapDispaly.SNR, 2400, out colorscale);

            dr = (BrariVio.Reports.ReportDataSet.SummaryReportDataTableRow)dataTable.NewRow();
            dr.title = ("Site Survey SSID: " + csurveySSID);
            if (freq24)
                dr.description = ("Signal Strength for 2.4 GHz");
            // When both bands are selected, the 5 GHz text replaces the 2.4 GHz text; with neither
            // selected, description is not assigned.
            if (freq5)
                dr.description = ("Signal Strength for 5GHz");
            dr.image = createProcessedImageSiteSurvey(csurveySSID);
            dr.colorscale = CreatePropagationColorScale(colorscale);
            dataTable.Rows.Add(dr);

            rpt.DataSource.Recordset = dataTable;
            rpt.Render();

            return rpt;
        }

        private List<AccessPoint> ClearSelected()
        {
            // Every access point is un-highlighted so that highlight styling does not appear in
            // the drawn report images; the ones cleared are returned.
            List<AccessPoint> cleared = new List<AccessPoint>();
            foreach (AccessPoint o in ap_drawing_layer.Objects)
            {
                // Only the access points that were highlighted are recorded, so Do_Report restores
                // exactly those.
                if (o.Highlighted)
                    cleared.Add(o);
                o.Highlighted = false;
            }
            return cleared;
        }

        /// <summary>
        /// Linear search of the loaded device rows that returns the first matching name, or an
        /// empty string when the id is absent or SetData has not filled the table.
        /// </summary>
        private string DeviceName(int device_id)
        {
            foreach (HardwareDataSet.devicesRow d in hardwareDataSet.devices)
            {
                if (d.device_id == device_id)
                    return d.name;
            }
            return "";
        }
        #endregion
    }
}
