/*
 * Creates the main window's shared state and runs its startup sequence. The constructor builds the
 * drawing queue, events, lists, layers, panes, presenters and propagation settings form, and
 * registers the form and its gradient editor with the Session singleton. Load then sets up logging
 * and licensing, copies data files, fills the hardware tables and derives the material attenuation
 * array from them. It also creates the project temp directory and initialises the display and
 * ribbon. Only after all that does it start the three background workers, so they run against data
 * and layers that already exist.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using BrariVio.Framework;
using BrariVio.DisplayPannel;
using BrariVio.LocationTracking;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        /// <summary>
        /// The project name starts as an empty string rather than null.
        /// </summary>
        string projectName = "";

        public FloorControl FloorControl
        {
            get { return floorControl; }
        }

        public MainForm()
        {
            InitializeComponent();
            Session.Instance.MainForm = this;
            // baseTitle keeps the designer's window title, so it must be read after
            // InitializeComponent has run.
            baseTitle = Text;
            productKey = ConversionsAndLimits.ProductName;
            drawQueue = new BlockingQueue<DrawingObject>();
            drawingReadyEvent = new AutoResetEvent(false);
            scanTriggerEvent = new AutoResetEvent(false);
            floorsDB = new ArrayList();
            floorCache = new ArrayList();
            loadedItems = new ArrayList();
            projectOptions = new ProjectOptions();
            floorplan_drawing = new DrawingLayer();
            ap_drawing = new APLayer();
            zone_drawing = new DrawingLayer();
            surveypath_drawing = new DrawingLayer();
            lt_drawing = new DrawingLayer();
            plannerPane = new PlannerLeftPane();
            surveyPane = new SurveyLeftPane();
            locationPane = new LocationLeftPane();
            calibratePresenter = new LTCalibratePresenter();
            placeApPresenter = new LTPlaceAPPresenter();
            resultPresenter = new LTResultPresenter();
            propagationConfigForm = new PropagationConfiguraitonForm();
            // Session shares the very editor object the settings form owns, so edits made in that
            // form are seen through Session.
            Session.Instance.gradient = propagationConfigForm.gradientEditor;
            gradientBuilder = new GradientBuilder2();
        }

        private void OnMainFormLoad(object sender, EventArgs e)
        {
            Logger.Init();
            LoadLicenseState();
            Session.Instance.licConfig = new Configuration();
            Session.Instance.licConfig.ReadLicenseFile();
            CheckDeploymentLicense();
            UpdateServiceVisibility();
            CopyDataFile();
            CopyDeploymentFiles();
            materialsAdapter.Fill(hardwareData.materials);
            devicesAdapter.Fill(hardwareData.devices);
            radiosAdapter.Fill(hardwareData.radios);
            tunersAdapter.Fill(hardwareData.tuners);
            radioTunersAdapter.Fill(hardwareData.radio_tuners);
            applicationsAdapter.Fill(hardwareData.applications);
            // Entry i holds the attenuation of the i-th materials row in fill order.
            PropagationMatrix.material_attenuation = hardwareData.materials.Select(m => m.attenuation).ToArray();
            Session.Instance.CreateProjectTempDirectory();
            InitializeDisplayPanel();
            InitializeRibbonItems();
            // The flag is cleared after all startup steps, so loading data does not count as an
            // unsaved change.
            Session.Instance.ProjectChanged = false;
            // The workers start last, after every table, layer and queue they may use is in place.
            propagationWorker.RunWorkerAsync();
            propagationRenderWorker.RunWorkerAsync();
            scanWorker.RunWorkerAsync();
        }

        private void OnMainFormShown(object sender, EventArgs e)
        {
            Activate();
        }

        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled whenever ConfirmSaveChanges returns false.
            e.Cancel = !ConfirmSaveChanges();
        }

        private void OnZoomModeClick(object sender, EventArgs e)
        {
            // The zoom mode button acts exactly like Zoom to Fit.
            OnZoomToFitClicked(sender, e);
        }

        /// <summary>
        /// The walls or the scale changed: the matrix rebuilds its model and the coverage.
        /// </summary>
        private void FloorplanChanged()
        {
            // This keeps the ruler decorator's scale in step with the floor plan layer's pixels
            // per metre.
            dimensionDecorator.Dimension_PPM = floorplan_drawing.dimension_ppm;
            if (matrix != null)
            {
                // Nothing is queued before a matrix exists; the scale update above still happens
                // in that case.
                drawQueue.Enqueue(new DrawingObject { name = "floor plan" });
            }
        }

        // Called on every floor switch; they do nothing.
        private void import_ipgroup(object sender, EventArgs e) { }
        private void import_ipgroup2(object sender, EventArgs e) { }
        private void import_TLSfile(object sender, EventArgs e) { }
        private void import_creditialfile(object sender, EventArgs e) { }
        private void import_stafile(object sender, EventArgs e) { }
        private void import_AOS_cluster_file(object sender, EventArgs e) { }
    }
}
