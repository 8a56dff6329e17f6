/*
 * Handles the real-time scan controls of the main ribbon form and the display options tied to
 * them. Starting a scan turns on scanTimer and statusTimer, shows the scan status label, swaps
 * which of the start and stop buttons is enabled, and signals scanTriggerEvent at once. Stopping
 * reverses those settings, then calls rt_clear_ap_state and RedrawAllCoverage. The Enabled state
 * of startScanButton also records whether a scan is running, and the interval handler reads it to
 * decide whether to request a fresh scan. Three check boxes each set or clear one bit in
 * ap_drawing.show_items_flags and repaint displayPannel, and another handler opens the ZalnoFen
 * manager dialog on zalnoFenDB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using C1.Win.C1Command;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        DateTime lastScanTime;
        private int controllersAnswered;
        PlannerLeftPane plannerPane;
        SurveyLeftPane surveyPane;
        LocationLeftPane locationPane;
        LocationTracking.LTCalibratePresenter calibratePresenter;
        LocationTracking.LTPlaceAPPresenter placeApPresenter;
        LocationTracking.LTResultPresenter resultPresenter;
        SurveyVisualizerBase surveyVisualizer = null;
        public ScanManager scanner;
        bool scanActive = false;
        string loadedFileName;
        System.Drawing.Point mouseDownPoint;
        System.Drawing.Point mouseLastPoint;
        SurveyPathDrawObj activeSurveyPath;
        int dragPointIndex;
        bool isDragging;
        bool isPanning;
        ProgressIndicatorDlg progressDialog = null;
        System.ComponentModel.BackgroundWorker calibrationWorker = null;
        int[] channelIndexes;
        int[] powerLevels;
        private GradientBuilder2 gradientBuilder;
        List<string> ssidList;
        bool isDirty;

        ArrayList loadedItems;

        AccessPoint dragAccessPoint;
        CoverageZone selectedCoverageZone;
        string baseTitle;
        /// <summary>
        /// The handlers below call Invalidate on this panel after changing a display flag, so the
        /// change only shows once the panel repaints.
        /// </summary>
        public DisplayBox displayPannel;

        int currentFloorIndex;

        string productKey;
        bool registered;
        bool eulaAccepted;
        bool debugEnabled;
        string dataPath;
        public PropagationMatrix matrix;
        BlockingQueue<DrawingObject> drawQueue;
        System.Threading.AutoResetEvent drawingReadyEvent;
        /// <summary>
        /// Auto-reset event that wakes the scan loop once per Set. TriggerScan and the Load
        /// ZalnoFen Report handler set it.
        /// </summary>
        System.Threading.AutoResetEvent scanTriggerEvent;
        bool isDrawing = false;
        DrawingObject currentObject;

        private RibbonTab lastTab;
        private PropagationConfiguraitonForm propagationConfigForm;
        private IContainer components;
        private C1CommandHolder commandHolder;
        private C1StatusBar statusBar;
        private C1Ribbon ribbon;
        private RibbonApplicationMenu applicationMenu;
        private RibbonConfigToolBar configToolBar;
        private RibbonQat quickAccessToolbar;
        private RibbonTab editTab;
        private RibbonTrackBar zoomTrackBar;
        private RibbonSeparator toolbarSeparator1;
        private RibbonLabel statusLabel;
        private RibbonButton newProjectButton;
        private RibbonButton openProjectButton;
        private RibbonSeparator separator2;
        private RibbonButton saveProjectButton;
        private RibbonSeparator separator3;
        private RibbonButton exportButton;
        private RibbonSeparator separator4;
        private RibbonLabel versionLabel;
        private RibbonLabel floorLabel;
        private RibbonButton exitButton;
        private RibbonGroup planGroup;
        private RibbonSeparator separator5;
        private RibbonComboBox materialComboBox;
        private RibbonSeparator separator6;
        private RibbonButton clearFloorplanButton;
        private RibbonButton undoFloorplanButton;
        private RibbonGroup viewGroup;
        private RibbonTab planTab;
        private RibbonGroup drawGroup;
        private RibbonGallery deviceGallery;
        private RibbonButton setBackgroundButton;
        private RibbonButton removeBackgroundButton;
        private RibbonSeparator separator7;
        private RibbonButton txAutoAssignmentButton;
        private RibbonButton showLabelsButton;
        private RibbonTab easyViewTab;
        private RibbonGroup colorRangeGroup;
        private RibbonSeparator separator8;
        private RibbonComboBox colorRangeComboBox;
        private RibbonSeparator separator9;
        private RibbonButton newColorRangeButton;
        private RibbonButton editColorRangeButton;
        private RibbonGroup optionsGroup;
        private RibbonCheckBox showCoverageCheckBox;
        private RibbonCheckBox showTransmitterLabelCheckBox;
        private RibbonCheckBox showPowerValueCheckBox;
        private RibbonGroup propagationGroup;
        private RibbonComboBox propagationModelComboBox;
        private RibbonGroup calibrationGroup;
        private RibbonButton createReportButton;
        private RibbonTab symbolsTab;
        private RibbonGroup layersGroup;
        private RibbonToggleButton femtoSymbolToggle;
        private RibbonToggleButton macroSymbolToggle;
        private RibbonGroup symbolGroup;
        private RibbonToggleButton showHeatMapToggle;
        private RibbonSeparator separator10;
        private RibbonToggleButton showDataRateToggle;
        private RibbonButton zoomToFitStatusButton;
        private DisplayBoxDecorator dimensionDecorator;
        private RibbonLabel zoomLabel;
        private BrariVio.HardwareDataSetTableAdapters.materialsTableAdapter materialsAdapter;
        private BrariVio.HardwareDataSetTableAdapters.devicesTableAdapter devicesAdapter;
        private RibbonToggleButton obstructionToggle;
        private RibbonToggleButton propagationButton;
        private RibbonToggleButton showQTipToggle;
        private RibbonToggleButton sinrToggle;
        private RibbonButton resetViewButton;
        private RibbonToggleButton cursorToggle;
        private RibbonToggleButton rsrpToggle;
        private RibbonButton openMapFilesButton;
        private C1ContextMenu apContextMenu;
        private C1CommandLink cutApLink;
        private C1Command cutApCommand;
        private C1CommandLink copyApLink;
        private C1Command copyApCommand;
        private C1CommandLink pasteApLink;
        private C1Command pasteApCommand;
        private C1CommandLink deleteApLink;
        private C1Command deleteApCommand;
        private C1ContextMenu wallContextMenu;
        private C1CommandLink zoneEditLink;
        private C1Command zoneEditCommand;
        private ToolTip toolTip;
        private BackgroundWorker propagationWorker;
        private BackgroundWorker propagationRenderWorker;
        private RibbonTab backgroundSetupTab;
        private RibbonGroup floorGroup;
        private RibbonButton setDefaultAntennaButton;
        private RibbonComboBox frequencyPlanComboBox;
        private RibbonButton saveProjectAsButton;
        private BrariVio.HardwareDataSetTableAdapters.applicationsTableAdapter applicationsAdapter;
        private HardwareDataSet hardwareData;
        private BrariVio.HardwareDataSetTableAdapters.radio_tunersTableAdapter radioTunersAdapter;
        private C1ContextMenu rulerContextMenu;
        private C1CommandLink floorRenameLink;
        private C1Command floorRenameCommand;
        private RibbonListItem floorListItemFirst;
        private RibbonButton floorDeleteButton;
        private RibbonListItem helpFileTwoListItem;
        private RibbonButton floorMoveButton;
        private SplitContainer mainSplitContainer;
        private C1CommandLink layerCommandLink;
        private C1CommandLink layerCommandLinkAlt;
        private ImageList iconImageList;
        private BrariVio.DisplayPannel.FloorControl floorControl;
        private RibbonToggleButton picoSymbolToggle;
        private RibbonToggleButton rrhSymbolToggle;
        private RibbonListItem zoomListItem;
        private RibbonButton zoomResetButton;
        private RibbonListItem licenseListItem;
        private RibbonButton zoomFitButton;
        private RibbonListItem zoomCustomListItem;
        private RibbonSeparator separator11;
        private RibbonTab locationTab;
        private RibbonGroup recentReportsGroup;
        private RibbonButton exportPdfButton;
        private RibbonButton exportCsvButton;
        private RibbonGroup logGroup;
        private RibbonButton importFileButton;
        private RibbonButton importDbButton;
        private RibbonGroup snapshotGroup;
        private RibbonButton detectorReportDownloadButton;
        private RibbonToggleButton autoSnapshotToggle;
        private RibbonGroup timelineGroup;
        private RibbonButton sessionReportButton;
        private RibbonButton pauseTimelineButton;
        private RibbonGroup helpGroup;
        private RibbonButton helpButton;
        private RibbonContextualTabGroup planContextGroup;
        private RibbonContextualTabGroup surveyContextGroup;
        private RibbonContextualTabGroup siteSurveyContextGroup;
        private RibbonContextualTabGroup locationContextGroup;
        private RibbonTab siteSurveyTab;
        private RibbonGroup settingsGroup;
        private RibbonLabel languageLabel;
        private RibbonComboBox tableSsidComboBox;
        private RibbonButton resetSettingsButton;
        private RibbonGroup accountGroup;
        private RibbonButton logoutButton;
        private RibbonLabel userLabel;
        private RibbonComboBox themeComboBox;
        private RibbonListItem themeDarkItem;
        private RibbonButton applyThemeButton;
        private RibbonGroup themeGroup;
        private RibbonButton newFloorButton;
        private RibbonButton zoomToFitButton;
        private RibbonToggleButton dimensionToggle;
        private RibbonSplitButton unitsSplitButton;
        private RibbonButton metricButton;
        private RibbonButton englishButton;
        private RibbonContextualTabGroup toolsContextGroup;
        private RibbonTab surveyResultsTab;
        private RibbonGroup toolsGroup;
        private RibbonCheckBox dragModeCheckBox;
        private RibbonCheckBox editModeCheckBox;
        private RibbonCheckBox addModeCheckBox;
        private RibbonCheckBox deleteModeCheckBox;
        private RibbonCheckBox highlightModeCheckBox;
        private RibbonGroup devicesGroup;
        private RibbonComboBox zalnoFenFilterComboBox;
        private RibbonButton measureButton;
        private RibbonButton clearMeasureButton;
        private RibbonButton exportMeasureButton;
        private RibbonButton printPreviewButton;
        private RibbonButton printSetupButton;
        private RibbonButton pageSetupButton;
        private RibbonButton marginButton;
        private RibbonButton orientationButton;
        private RibbonButton paperSizeButton;
        private RibbonButton printAllButton;
        private RibbonComboBox adminComboBox;
        private RibbonButton printQueueButton;
        private RibbonButton cancelPrintButton;
        private RibbonButton printSettingsButton;
        private RibbonButton colorModeButton;
        private RibbonButton duplexButton;
        private RibbonButton copiesButton;
        private RibbonButton collateButton;
        private RibbonButton scaleButton;
        private RibbonButton fitPageButton;
        private RibbonButton headerFooterButton;
        private RibbonButton backgroundButton;
        private RibbonComboBox modelFilterComboBox;
        private RibbonButton previewZoomButton;
        private RibbonButton previewNextButton;
        private RibbonButton previewPrevButton;
        private RibbonButton previewFirstButton;
        private RibbonButton previewLastButton;
        private RibbonButton previewRefreshButton;
        private RibbonButton previewPrintButton;
        private RibbonButton previewCloseButton;
        private RibbonButton previewSaveButton;
        private RibbonButton previewEmailButton;
        private RibbonButton previewShareButton;
        private RibbonGroup mapZoomGroup;
        private RibbonGallery zoomUnitGallery;
        private RibbonComboBox thresholdComboBox;
        private RibbonGroup fontGroup;
        private RibbonToggleButton gridToggle;
        private RibbonToggleButton rulerToggle;
        private RibbonToggleButton moveToggle;
        private C1ContextMenu planContextMenu;
        private C1CommandLink fontCopyLink;
        private C1Command fontCopyCommand;
        private C1CommandLink fontPasteLink;
        private C1Command fontPasteCommand;
        private RibbonButton fontSizeUpButton;
        private RibbonButton floorManagerButton;
        private RibbonButton fontColorButton;
        private RibbonButton showZalnoFenReportButton;
        private RibbonSeparator separator12;
        private RibbonButton downloadSelectedReportButton;
        private RibbonButton alignCenterButton;
        private RibbonButton alignRightButton;
        private RibbonButton calculateLogDegradationButton;
        private RibbonSeparator separator13;
        private RibbonLabel fontLabel;
        private RibbonComboBox lineSpacingComboBox;
        private RibbonGroup paragraphGroup;
        public RibbonCheckBox RadiusCheckBox;
        private RibbonCheckBox showPointsCheckBox;
        private RibbonCheckBox showHeatCheckBox;
        private RibbonTab rfConfigTab;
        private RibbonGroup helpAboutGroup;
        private RibbonTab configureClientTab;
        private RibbonGroup aboutGroup;
        private RibbonButton aboutButton;
        private RibbonTrackBar opacityTrackBar;
        private RibbonGroup opacityGroup;
        private RibbonNumericBox gridSizeBox;
        private RibbonButton opacityResetButton;
        private RibbonButton opacityApplyButton;
        private RibbonToggleButton opacityLinkToggle;
        private RibbonButton opacityIncreaseButton;
        private RibbonButton opacityDecreaseButton;
        private RibbonButton opacityMaxButton;
        private RibbonToggleButton antennaGainToggle;
        private RibbonButton zalnoFenManagerButton;
        /// <summary>
        /// startScanButton and stopScanButton are always enabled in opposite states by the start
        /// and stop handlers. While a scan runs, startScanButton is disabled, and
        /// OnScanIntervalChanged relies on that.
        /// </summary>
        private RibbonButton startScanButton;
        private RibbonButton stopScanButton;
        private RibbonGroup scanGroup;
        private RibbonCheckBox showTxPowerCheckBox;
        private RibbonCheckBox showClientsCheckBox;
        private RibbonCheckBox showChannelCheckBox;
        /// <summary>
        /// Each item's text must be a whole number, a space, and a unit word, for example "10 seg"
        /// or "5 min". OnScanIntervalChanged parses it by splitting on the space.
        /// </summary>
        private RibbonComboBox scanIntervalComboBox;
        private RibbonButton scanNowButton;
        private RibbonButton scanExportButton;
        private RibbonButton scanClearButton;
        private RibbonButton scanSettingsButton;
        private RibbonButton scanHistoryButton;
        private RibbonButton scanHelpButton;
        private BackgroundWorker scanWorker;
        /// <summary>
        /// Enabled only between OnScanStarted and OnScanStopped. Its Interval is in milliseconds,
        /// as computed by OnScanIntervalChanged.
        /// </summary>
        private System.Windows.Forms.Timer scanTimer;
        /// <summary>
        /// Passed by reference to ZalnoFenManagerForm through its Data property, so the dialog
        /// works on the same data set the form holds.
        /// </summary>
        public BrariVio.RTHeatMap.ZalnoFenDS zalnoFenDB;
        private RibbonButton scanPauseButton;
        private BrariVio.HardwareDataSetTableAdapters.radiosTableAdapter radiosAdapter;
        private BrariVio.HardwareDataSetTableAdapters.tunersTableAdapter tunersAdapter;
        private RibbonLabel scanStatusLabel;
        /// <summary>
        /// Enabled and disabled in step with scanStatusLabel's visibility, so it only runs while
        /// the status label is shown.
        /// </summary>
        private System.Windows.Forms.Timer statusTimer;
        private Obstruction selectedObstruction;
        private ProjectOptions projectOptions;
        private string projectFilePath;
        private string projectDirectory;
        private int fileFormat;

        public ArrayList floorsDB;
        ArrayList floorCache;
        public DrawingLayer floorplan_drawing;
        /// <summary>
        /// Holds show_items_flags, a bit set that the three real-time check box handlers edit one
        /// bit at a time.
        /// </summary>
        public APLayer ap_drawing;
        public DrawingLayer zone_drawing;
        public DrawingLayer surveypath_drawing;
        public DrawingLayer lt_drawing;



/* _________________________________________________________________
 * EVENTS
 * _________________________________________________________________
 */


        private void OnScanStarted(object a, EventArgs b)
        {
            // Timers are switched on before the immediate trigger below, so periodic ticks and the
            // first requested scan both apply from this point.
            scanTimer.Enabled = true;
            // Disabling start and enabling stop blocks a second start while a scan is running.
            // This disabled state is also what OnScanIntervalChanged reads as "scan active".
            startScanButton.Enabled = false;
            stopScanButton.Enabled = true;
            scanStatusLabel.Visible = true;
            statusTimer.Enabled = true;
            // Requests a scan right away, so results do not wait for a full timer interval.
            // Passing null sender and args is fine because TriggerScan ignores both.
            TriggerScan(null, null);
        }

        private void OnScanStopped(object a, EventArgs b)
        {
            // Stopping the timer first ensures no further periodic ticks occur while the real-time
            // state is being cleared.
            scanTimer.Enabled = false;
            startScanButton.Enabled = true;
            stopScanButton.Enabled = false;
            scanStatusLabel.Visible = false;
            statusTimer.Enabled = false;

            // Clears the real-time state before the full redraw. The redraw therefore runs against
            // the cleared state rather than the last scan's values.
            rt_clear_ap_state();
            RedrawAllCoverage();
        }

        private void OnZalnoFenManagerClick(object a, EventArgs b)
        {
            // The dialog is created fresh on each click, so no state carries over between openings
            // apart from what lives in zalnoFenDB.
            ZalnoFenManagerForm smf = new ZalnoFenManagerForm();
            smf.Data = zalnoFenDB;
            // ShowDialog blocks until the user closes the dialog. Any changes it makes to
            // zalnoFenDB are done by the time the next line runs.
            smf.ShowDialog();
            // A form shown with ShowDialog is hidden, not disposed, when closed. Dispose releases
            // its window handle and controls here.
            smf.Dispose();
        }

        private void OnTxPowerToggled(object a, EventArgs b)
        {
            // Combining with a bitwise OR sets only the RT_TX_POWER bit, and the AND with its
            // complement clears only that bit. Any other display flags already in show_items_flags
            // stay as they were.
            if (showTxPowerCheckBox.Checked)
            {
                ap_drawing.show_items_flags |= DrawingObject.DisplayItems.RT_TX_POWER;
            }
            else
            {
                ap_drawing.show_items_flags &= ~DrawingObject.DisplayItems.RT_TX_POWER;
            }
            // Repaints the panel so the transmit power labels appear or disappear at once instead
            // of on the next unrelated repaint.
            displayPannel.Invalidate();
        }
        private void OnClientsToggled(object a, EventArgs b)
        {
            // Same set-or-clear pattern as the transmit power toggle, here applied only to the
            // RT_CLIENTS bit.
            if (showClientsCheckBox.Checked)
            {
                ap_drawing.show_items_flags |= DrawingObject.DisplayItems.RT_CLIENTS;
            }
            else
            {
                ap_drawing.show_items_flags &= ~DrawingObject.DisplayItems.RT_CLIENTS;
            }

            displayPannel.Invalidate();
        }

        private void OnChannelToggled(object a, EventArgs b)
        {
            // Same set-or-clear pattern, here applied only to the RT_CHANNEL bit. For example, if
            // RT_CLIENTS is set and this box is unchecked, RT_CLIENTS stays set.
            if (showChannelCheckBox.Checked)
            {
                ap_drawing.show_items_flags |= DrawingObject.DisplayItems.RT_CHANNEL;
            }
            else
            {
                ap_drawing.show_items_flags &= ~DrawingObject.DisplayItems.RT_CHANNEL;
            }

            displayPannel.Invalidate();
        }

        private void OnScanIntervalChanged(object a, EventArgs b)
        {
            // Despite its name, this variable ends up holding milliseconds, because
            // scanTimer.Interval is in milliseconds.
            int seconds;
            // Splitting on a single space yields the number as the first element and the unit word
            // as the second. An item text without a space has no second element, and the unit
            // check below would then throw.
            string[] time_unit = scanIntervalComboBox.SelectedItem.Text.Split(new char[] { ' ' });
            // The first token must be a valid integer, or Convert.ToInt32 throws a FormatException
            // and the interval stays unchanged.
            seconds = System.Convert.ToInt32(time_unit[0]);
            // Any unit word starting with "seg" is taken as seconds, and every other word as
            // minutes. For example, "10 seg" gives 10 × 1000 = 10000 ms.
            if (time_unit[1].StartsWith("seg"))
            {
                seconds *= 1000;    // seconds
            }
            else
            {
                // Minutes are converted straight to milliseconds. For example, "5 min" gives 5 ×
                // 1000 × 60 = 300000 ms.
                seconds *= 1000 * 60; // minuts   
            }
            // A Windows Forms timer takes a new Interval immediately. A running timer therefore
            // restarts its countdown from the new value.
            scanTimer.Interval = seconds;

            //REfresh WHen the user changes time
            if (!startScanButton.Enabled)
            {
                // Only runs while a scan is active, so the user gets fresh results without waiting
                // out the new interval. With no scan running, changing the interval just stores it
                // for the next start.
                TriggerScan(null, null);
            }
        }

        private void TriggerScan(object a, EventArgs b)
        {
            // Signals the waiting side rather than scanning on the UI thread, so this handler
            // returns immediately. It can serve as both a timer tick and a button click handler
            // because it uses neither argument.
            scanTriggerEvent.Set();
        }

    }
}
