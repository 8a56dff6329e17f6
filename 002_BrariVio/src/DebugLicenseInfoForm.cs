/*
 * Shows a debugging window that fills labels and a list from the shared
 * LicenseInfoProvider.LicenseManager2 instance and displays hardware ID strings. The constructor
 * builds the controls and then computes an ID from the six check boxes. The license labels keep
 * their designer placeholder text until Update is pressed. Every check box change rebuilds that
 * ID. The menu item instead calls LicenseKeyHelper.HardwareId.CreateId, which ignores the check
 * boxes, and copies its result to the clipboard.
 */
using System;
using System.Windows.Forms;

namespace BrariVio
{

    public class DebugLicenseInfoForm : Form
    {
        Button btnUpdateSettings;
        ListView lvFeatures;
        ColumnHeader columnHeader1;
        ColumnHeader columnHeader2;
        Label lblRawFeatures;
        Label lblLicenseOwner;
        Label lblFeatureCountActual;
        Label lblVersion;
        Label lblGuidExpires;
        Label lblTotalAPsCurrentGuid;
        Label lblActivationTime;
        Label lblContainerFormat;
        Label lblFileVersion;
        Label lblManufacturer;
        Label lblHardIdUsageMethod;
        Label lblNullChars;
        Label lblChannelUtilUpdated;
        Label lblMacDisplay;
        Label lblChannelUtil;
        Label lblDeploymentHardwareId;
        Label lblTotalAPsVersion;
        Label lblTotalAPsAllGuids;
        Label lblNetworkEnabled;
        Label lblCanLaunch;
        Label lblMaxSites;
        Label lblShowRxTx;
        Label lblActivationOrg;
        Label lblMaxAPs;
        Label lblActivationOrgUnit;
        Label lblMaintExpires;
        Label lblUseAcls;
        GroupBox grpLicense;
        GroupBox grpFeatures;
        Panel panel1;
        Label lblDisabled;
        Label lblHardwareIdRetrieved;
        Label lblLicType;
        Label lblProdName;
        Label lblProdEdition;
        GroupBox grpRawFeatures;
        /// <summary>
        /// The designer Name strings differ from these field names: chkF1 is named checkBox6 and
        /// shows AutoPlanning, and chkF2 is named checkBox5 and shows Day Boundary. Code reaches
        /// each box only through its field, so go by the field and its Text.
        /// </summary>
        CheckBox chkF1;
        CheckBox chkF2;
        CheckBox chkF3;
        CheckBox chkF4;
        CheckBox chkF5;
        CheckBox chkF6;
        TextBox txtHardwareID;
        MainMenu mainMenu1;
        MenuItem miOptions;
        MenuItem miCopyHardwareID;
        MenuItem miErrorReporting;
        /// <summary>
        /// Nothing in InitializeComponent assigns this container, so it can stay null, and Dispose
        /// checks for that before disposing it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public DebugLicenseInfoForm()

        {
            // The order matters: DisplayHardwareID reads the chkF boxes and writes txtHardwareID,
            // and those fields are null until InitializeComponent has created them.
            InitializeComponent();
            DisplayHardwareID();
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose (disposing true), not from
            // the finalizer path.
            if (disposing) if (components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the form and on the three group boxes while controls are placed,
        /// then resumed at the end. No check box sets Checked, so all six start unchecked, and the
        /// first ID is built from six false flags.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnUpdateSettings = new System.Windows.Forms.Button();
            this.lblLicenseOwner = new System.Windows.Forms.Label();
            this.lvFeatures = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lblFeatureCountActual = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblGuidExpires = new System.Windows.Forms.Label();
            this.lblTotalAPsCurrentGuid = new System.Windows.Forms.Label();
            this.lblActivationTime = new System.Windows.Forms.Label();
            this.lblRawFeatures = new System.Windows.Forms.Label();
            this.lblContainerFormat = new System.Windows.Forms.Label();
            this.lblFileVersion = new System.Windows.Forms.Label();
            this.lblManufacturer = new System.Windows.Forms.Label();
            this.lblHardIdUsageMethod = new System.Windows.Forms.Label();
            this.lblNullChars = new System.Windows.Forms.Label();
            this.lblChannelUtilUpdated = new System.Windows.Forms.Label();
            this.lblMacDisplay = new System.Windows.Forms.Label();
            this.grpLicense = new System.Windows.Forms.GroupBox();
            this.lblHardwareIdRetrieved = new System.Windows.Forms.Label();
            this.lblDisabled = new System.Windows.Forms.Label();
            this.lblCanLaunch = new System.Windows.Forms.Label();
            this.lblNetworkEnabled = new System.Windows.Forms.Label();
            this.lblTotalAPsAllGuids = new System.Windows.Forms.Label();
            this.lblTotalAPsVersion = new System.Windows.Forms.Label();
            this.lblDeploymentHardwareId = new System.Windows.Forms.Label();
            this.lblChannelUtil = new System.Windows.Forms.Label();
            this.lblUseAcls = new System.Windows.Forms.Label();
            this.grpFeatures = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblMaintExpires = new System.Windows.Forms.Label();
            this.lblActivationOrg = new System.Windows.Forms.Label();
            this.lblMaxAPs = new System.Windows.Forms.Label();
            this.lblActivationOrgUnit = new System.Windows.Forms.Label();
            this.lblMaxSites = new System.Windows.Forms.Label();
            this.lblShowRxTx = new System.Windows.Forms.Label();
            this.lblLicType = new System.Windows.Forms.Label();
            this.lblProdName = new System.Windows.Forms.Label();
            this.lblProdEdition = new System.Windows.Forms.Label();
            this.grpRawFeatures = new System.Windows.Forms.GroupBox();
            this.txtHardwareID = new System.Windows.Forms.TextBox();
            this.chkF2 = new System.Windows.Forms.CheckBox();
            this.chkF3 = new System.Windows.Forms.CheckBox();
            this.chkF4 = new System.Windows.Forms.CheckBox();
            this.chkF5 = new System.Windows.Forms.CheckBox();
            this.chkF6 = new System.Windows.Forms.CheckBox();
            this.chkF1 = new System.Windows.Forms.CheckBox();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.miOptions = new System.Windows.Forms.MenuItem();
            this.miCopyHardwareID = new System.Windows.Forms.MenuItem();
            this.miErrorReporting = new System.Windows.Forms.MenuItem();
            this.grpLicense.SuspendLayout();
            this.grpFeatures.SuspendLayout();
            this.grpRawFeatures.SuspendLayout();
            this.SuspendLayout();
            this.btnUpdateSettings.Location = new System.Drawing.Point(248, 8);
            this.btnUpdateSettings.Name = "btnUpdateSettings";
            this.btnUpdateSettings.Size = new System.Drawing.Size(112, 23);
            this.btnUpdateSettings.TabIndex = 0;
            this.btnUpdateSettings.Text = "Update";
            this.btnUpdateSettings.Click += new System.EventHandler(this.btnUpdateSettings_Click);
            this.lblLicenseOwner.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblLicenseOwner.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblLicenseOwner.Location = new System.Drawing.Point(8, 48);
            this.lblLicenseOwner.Name = "lblLicenseOwner";
            this.lblLicenseOwner.Size = new System.Drawing.Size(616, 16);
            this.lblLicenseOwner.TabIndex = 1;
            this.lblLicenseOwner.Text = "Name: Unlicensed";
            this.lblLicenseOwner.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lvFeatures.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lvFeatures.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvFeatures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2});
            this.lvFeatures.Location = new System.Drawing.Point(8, 600);
            this.lvFeatures.Name = "lvFeatures";
            this.lvFeatures.Size = new System.Drawing.Size(608, 136);
            this.lvFeatures.TabIndex = 2;
            this.lvFeatures.View = System.Windows.Forms.View.Details;
            this.columnHeader1.Text = "Feature";
            this.columnHeader1.Width = 148;
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 439;
            this.lblFeatureCountActual.AutoSize = true;
            this.lblFeatureCountActual.Location = new System.Drawing.Point(8, 24);
            this.lblFeatureCountActual.Name = "lblFeatureCountActual";
            this.lblFeatureCountActual.Size = new System.Drawing.Size(218, 16);
            this.lblFeatureCountActual.TabIndex = 3;
            this.lblFeatureCountActual.Text = "Number of features this server sent:";
            this.lblFeatureCountActual.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(24, 40);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(173, 16);
            this.lblVersion.TabIndex = 4;
            this.lblVersion.Text = "Version:";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblGuidExpires.AutoSize = true;
            this.lblGuidExpires.Location = new System.Drawing.Point(24, 56);
            this.lblGuidExpires.Name = "lblGuidExpires";
            this.lblGuidExpires.Size = new System.Drawing.Size(217, 16);
            this.lblGuidExpires.TabIndex = 5;
            this.lblGuidExpires.Text = "Guaranteed expiration time of GUID:";
            this.lblGuidExpires.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTotalAPsCurrentGuid.AutoSize = true;
            this.lblTotalAPsCurrentGuid.Location = new System.Drawing.Point(8, 80);
            this.lblTotalAPsCurrentGuid.Name = "lblTotalAPsCurrentGuid";
            this.lblTotalAPsCurrentGuid.Size = new System.Drawing.Size(219, 16);
            this.lblTotalAPsCurrentGuid.TabIndex = 8;
            this.lblTotalAPsCurrentGuid.Text = "Total Number of APs current GUID:";
            this.lblTotalAPsCurrentGuid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblActivationTime.AutoSize = true;
            this.lblActivationTime.Location = new System.Drawing.Point(24, 96);
            this.lblActivationTime.Name = "lblActivationTime";
            this.lblActivationTime.Size = new System.Drawing.Size(171, 16);
            this.lblActivationTime.TabIndex = 9;
            this.lblActivationTime.Text = "Activation Time:";
            this.lblActivationTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRawFeatures.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblRawFeatures.Location = new System.Drawing.Point(8, 584);
            this.lblRawFeatures.Name = "lblRawFeatures";
            this.lblRawFeatures.Size = new System.Drawing.Size(400, 16);
            this.lblRawFeatures.TabIndex = 10;
            this.lblRawFeatures.Text = "Raw Features";
            this.lblRawFeatures.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblContainerFormat.AutoSize = true;
            this.lblContainerFormat.Location = new System.Drawing.Point(24, 136);
            this.lblContainerFormat.Name = "lblContainerFormat";
            this.lblContainerFormat.Size = new System.Drawing.Size(152, 16);
            this.lblContainerFormat.TabIndex = 13;
            this.lblContainerFormat.Text = "Container format:";
            this.lblContainerFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFileVersion.AutoSize = true;
            this.lblFileVersion.Location = new System.Drawing.Point(8, 120);
            this.lblFileVersion.Name = "lblFileVersion";
            this.lblFileVersion.Size = new System.Drawing.Size(200, 16);
            this.lblFileVersion.TabIndex = 12;
            this.lblFileVersion.Text = "File Version";
            this.lblFileVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblManufacturer.AutoSize = true;
            this.lblManufacturer.Location = new System.Drawing.Point(24, 152);
            this.lblManufacturer.Name = "lblManufacturer";
            this.lblManufacturer.Size = new System.Drawing.Size(196, 16);
            this.lblManufacturer.TabIndex = 14;
            this.lblManufacturer.Text = "Manufacturer";
            this.lblManufacturer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblHardIdUsageMethod.AutoSize = true;
            this.lblHardIdUsageMethod.Location = new System.Drawing.Point(328, 80);
            this.lblHardIdUsageMethod.Name = "lblHardIdUsageMethod";
            this.lblHardIdUsageMethod.Size = new System.Drawing.Size(193, 16);
            this.lblHardIdUsageMethod.TabIndex = 16;
            this.lblHardIdUsageMethod.Text = "Hardware ID usage method:";
            this.lblHardIdUsageMethod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblNullChars.AutoSize = true;
            this.lblNullChars.Location = new System.Drawing.Point(344, 96);
            this.lblNullChars.Name = "lblNullChars";
            this.lblNullChars.Size = new System.Drawing.Size(145, 16);
            this.lblNullChars.TabIndex = 17;
            this.lblNullChars.Text = "Null Characters:";
            this.lblNullChars.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblChannelUtilUpdated.AutoSize = true;
            this.lblChannelUtilUpdated.Location = new System.Drawing.Point(8, 24);
            this.lblChannelUtilUpdated.Name = "lblChannelUtilUpdated";
            this.lblChannelUtilUpdated.Size = new System.Drawing.Size(256, 16);
            this.lblChannelUtilUpdated.TabIndex = 18;
            this.lblChannelUtilUpdated.Text = "Channel utilization last updated:";
            this.lblChannelUtilUpdated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMacDisplay.AutoSize = true;
            this.lblMacDisplay.Location = new System.Drawing.Point(24, 40);
            this.lblMacDisplay.Name = "lblMacDisplay";
            this.lblMacDisplay.Size = new System.Drawing.Size(166, 16);
            this.lblMacDisplay.TabIndex = 19;
            this.lblMacDisplay.Text = "Display MAC Address to be:";
            this.lblMacDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.grpLicense.Controls.Add(this.lblHardwareIdRetrieved);
            this.grpLicense.Controls.Add(this.lblDisabled);
            this.grpLicense.Controls.Add(this.lblCanLaunch);
            this.grpLicense.Controls.Add(this.lblNetworkEnabled);
            this.grpLicense.Controls.Add(this.lblTotalAPsAllGuids);
            this.grpLicense.Controls.Add(this.lblTotalAPsVersion);
            this.grpLicense.Controls.Add(this.lblDeploymentHardwareId);
            this.grpLicense.Controls.Add(this.lblChannelUtil);
            this.grpLicense.Controls.Add(this.lblMacDisplay);
            this.grpLicense.Controls.Add(this.lblChannelUtilUpdated);
            this.grpLicense.Controls.Add(this.lblUseAcls);
            this.grpLicense.Location = new System.Drawing.Point(8, 128);
            this.grpLicense.Name = "grpLicense";
            this.grpLicense.Size = new System.Drawing.Size(608, 224);
            this.grpLicense.TabIndex = 22;
            this.grpLicense.TabStop = false;
            this.grpLicense.Text = "License";
            this.lblHardwareIdRetrieved.AutoSize = true;
            this.lblHardwareIdRetrieved.Location = new System.Drawing.Point(24, 96);
            this.lblHardwareIdRetrieved.Name = "lblHardwareIdRetrieved";
            this.lblHardwareIdRetrieved.Size = new System.Drawing.Size(200, 16);
            this.lblHardwareIdRetrieved.TabIndex = 29;
            this.lblHardwareIdRetrieved.Text = "Hardware ID Retrieved:";
            this.lblHardwareIdRetrieved.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDisabled.AutoSize = true;
            this.lblDisabled.Location = new System.Drawing.Point(24, 176);
            this.lblDisabled.Name = "lblDisabled";
            this.lblDisabled.Size = new System.Drawing.Size(189, 16);
            this.lblDisabled.TabIndex = 28;
            this.lblDisabled.Text = "Disabled:";
            this.lblDisabled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCanLaunch.AutoSize = true;
            this.lblCanLaunch.Location = new System.Drawing.Point(24, 160);
            this.lblCanLaunch.Name = "lblCanLaunch";
            this.lblCanLaunch.Size = new System.Drawing.Size(227, 16);
            this.lblCanLaunch.TabIndex = 27;
            this.lblCanLaunch.Text = "Can Launch:";
            this.lblCanLaunch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblNetworkEnabled.AutoSize = true;
            this.lblNetworkEnabled.Location = new System.Drawing.Point(24, 144);
            this.lblNetworkEnabled.Name = "lblNetworkEnabled";
            this.lblNetworkEnabled.Size = new System.Drawing.Size(198, 16);
            this.lblNetworkEnabled.TabIndex = 26;
            this.lblNetworkEnabled.Text = "Network Enabled:";
            this.lblNetworkEnabled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTotalAPsAllGuids.AutoSize = true;
            this.lblTotalAPsAllGuids.Location = new System.Drawing.Point(24, 128);
            this.lblTotalAPsAllGuids.Name = "lblTotalAPsAllGuids";
            this.lblTotalAPsAllGuids.Size = new System.Drawing.Size(198, 16);
            this.lblTotalAPsAllGuids.TabIndex = 25;
            this.lblTotalAPsAllGuids.Text = "Total Number of APs all GUIDs:";
            this.lblTotalAPsAllGuids.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTotalAPsVersion.AutoSize = true;
            this.lblTotalAPsVersion.Location = new System.Drawing.Point(24, 112);
            this.lblTotalAPsVersion.Name = "lblTotalAPsVersion";
            this.lblTotalAPsVersion.Size = new System.Drawing.Size(197, 16);
            this.lblTotalAPsVersion.TabIndex = 24;
            this.lblTotalAPsVersion.Text = "Total APs Version:";
            this.lblTotalAPsVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDeploymentHardwareId.AutoSize = true;
            this.lblDeploymentHardwareId.Location = new System.Drawing.Point(24, 80);
            this.lblDeploymentHardwareId.Name = "lblDeploymentHardwareId";
            this.lblDeploymentHardwareId.Size = new System.Drawing.Size(154, 16);
            this.lblDeploymentHardwareId.TabIndex = 23;
            this.lblDeploymentHardwareId.Text = "Deployment Hardware ID:";
            this.lblDeploymentHardwareId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblChannelUtil.AutoSize = true;
            this.lblChannelUtil.Location = new System.Drawing.Point(8, 64);
            this.lblChannelUtil.Name = "lblChannelUtil";
            this.lblChannelUtil.Size = new System.Drawing.Size(215, 16);
            this.lblChannelUtil.TabIndex = 22;
            this.lblChannelUtil.Text = "Channel utilization enabled:";
            this.lblChannelUtil.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblUseAcls.AutoSize = true;
            this.lblUseAcls.Location = new System.Drawing.Point(8, 200);
            this.lblUseAcls.Name = "lblUseAcls";
            this.lblUseAcls.Size = new System.Drawing.Size(167, 16);
            this.lblUseAcls.TabIndex = 24;
            this.lblUseAcls.Text = "Use ACLs:";
            this.lblUseAcls.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.grpFeatures.Controls.Add(this.panel1);
            this.grpFeatures.Controls.Add(this.lblMaintExpires);
            this.grpFeatures.Controls.Add(this.lblActivationOrg);
            this.grpFeatures.Controls.Add(this.lblMaxAPs);
            this.grpFeatures.Controls.Add(this.lblActivationOrgUnit);
            this.grpFeatures.Controls.Add(this.lblMaxSites);
            this.grpFeatures.Controls.Add(this.lblShowRxTx);
            this.grpFeatures.Controls.Add(this.lblGuidExpires);
            this.grpFeatures.Controls.Add(this.lblTotalAPsCurrentGuid);
            this.grpFeatures.Controls.Add(this.lblActivationTime);
            this.grpFeatures.Controls.Add(this.lblContainerFormat);
            this.grpFeatures.Controls.Add(this.lblFileVersion);
            this.grpFeatures.Controls.Add(this.lblNullChars);
            this.grpFeatures.Controls.Add(this.lblManufacturer);
            this.grpFeatures.Controls.Add(this.lblHardIdUsageMethod);
            this.grpFeatures.Controls.Add(this.lblFeatureCountActual);
            this.grpFeatures.Controls.Add(this.lblVersion);
            this.grpFeatures.Location = new System.Drawing.Point(8, 360);
            this.grpFeatures.Name = "grpFeatures";
            this.grpFeatures.Size = new System.Drawing.Size(608, 216);
            this.grpFeatures.TabIndex = 23;
            this.grpFeatures.TabStop = false;
            this.grpFeatures.Text = "Features";
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(296, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1, 192);
            this.panel1.TabIndex = 24;
            this.lblMaintExpires.AutoSize = true;
            this.lblMaintExpires.Location = new System.Drawing.Point(328, 120);
            this.lblMaintExpires.Name = "lblMaintExpires";
            this.lblMaintExpires.Size = new System.Drawing.Size(184, 16);
            this.lblMaintExpires.TabIndex = 23;
            this.lblMaintExpires.Text = "Maintenance Expiration Date:";
            this.lblMaintExpires.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblActivationOrg.AutoSize = true;
            this.lblActivationOrg.Location = new System.Drawing.Point(344, 40);
            this.lblActivationOrg.Name = "lblActivationOrg";
            this.lblActivationOrg.Size = new System.Drawing.Size(155, 16);
            this.lblActivationOrg.TabIndex = 21;
            this.lblActivationOrg.Text = "Activation Organization:";
            this.lblActivationOrg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMaxAPs.AutoSize = true;
            this.lblMaxAPs.Location = new System.Drawing.Point(328, 24);
            this.lblMaxAPs.Name = "lblMaxAPs";
            this.lblMaxAPs.Size = new System.Drawing.Size(203, 16);
            this.lblMaxAPs.TabIndex = 20;
            this.lblMaxAPs.Text = "Max number of APs allowed:";
            this.lblMaxAPs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblActivationOrgUnit.AutoSize = true;
            this.lblActivationOrgUnit.Location = new System.Drawing.Point(344, 56);
            this.lblActivationOrgUnit.Name = "lblActivationOrgUnit";
            this.lblActivationOrgUnit.Size = new System.Drawing.Size(199, 16);
            this.lblActivationOrgUnit.TabIndex = 22;
            this.lblActivationOrgUnit.Text = "Activation Organizational Unit:";
            this.lblActivationOrgUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMaxSites.AutoSize = true;
            this.lblMaxSites.Location = new System.Drawing.Point(8, 176);
            this.lblMaxSites.Name = "lblMaxSites";
            this.lblMaxSites.Size = new System.Drawing.Size(187, 16);
            this.lblMaxSites.TabIndex = 18;
            this.lblMaxSites.Text = "Max number of Sites allowed:";
            this.lblMaxSites.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblShowRxTx.AutoSize = true;
            this.lblShowRxTx.Location = new System.Drawing.Point(24, 192);
            this.lblShowRxTx.Name = "lblShowRxTx";
            this.lblShowRxTx.Size = new System.Drawing.Size(139, 16);
            this.lblShowRxTx.TabIndex = 19;
            this.lblShowRxTx.Text = "Show Rx/Tx:";
            this.lblShowRxTx.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblLicType.AutoSize = true;
            this.lblLicType.Location = new System.Drawing.Point(24, 64);
            this.lblLicType.Name = "lblLicType";
            this.lblLicType.Size = new System.Drawing.Size(265, 16);
            this.lblLicType.TabIndex = 24;
            this.lblLicType.Text = "License Type:";
            this.lblLicType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblProdName.AutoSize = true;
            this.lblProdName.Location = new System.Drawing.Point(24, 80);
            this.lblProdName.Name = "lblProdName";
            this.lblProdName.Size = new System.Drawing.Size(199, 16);
            this.lblProdName.TabIndex = 25;
            this.lblProdName.Text = "Product:";
            this.lblProdName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblProdEdition.AutoSize = true;
            this.lblProdEdition.Location = new System.Drawing.Point(24, 104);
            this.lblProdEdition.Name = "lblProdEdition";
            this.lblProdEdition.Size = new System.Drawing.Size(179, 16);
            this.lblProdEdition.TabIndex = 26;
            this.lblProdEdition.Text = "Edition:";
            this.lblProdEdition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.grpRawFeatures.Controls.Add(this.txtHardwareID);
            this.grpRawFeatures.Controls.Add(this.chkF2);
            this.grpRawFeatures.Controls.Add(this.chkF3);
            this.grpRawFeatures.Controls.Add(this.chkF4);
            this.grpRawFeatures.Controls.Add(this.chkF5);
            this.grpRawFeatures.Controls.Add(this.chkF6);
            this.grpRawFeatures.Controls.Add(this.chkF1);
            this.grpRawFeatures.Location = new System.Drawing.Point(8, 744);
            this.grpRawFeatures.Name = "grpRawFeatures";
            this.grpRawFeatures.Size = new System.Drawing.Size(608, 56);
            this.grpRawFeatures.TabIndex = 27;
            this.grpRawFeatures.TabStop = false;
            this.grpRawFeatures.Text = "Raw Features";
            this.txtHardwareID.Location = new System.Drawing.Point(368, 24);
            this.txtHardwareID.Name = "txtHardwareID";
            this.txtHardwareID.Size = new System.Drawing.Size(224, 20);
            this.txtHardwareID.TabIndex = 6;
            this.txtHardwareID.Text = "Hardware ID";
            this.chkF2.Location = new System.Drawing.Point(232, 24);
            this.chkF2.Name = "checkBox5";
            this.chkF2.Size = new System.Drawing.Size(80, 24);
            this.chkF2.TabIndex = 5;
            this.chkF2.Text = "Day Boundary";
            this.chkF2.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            this.chkF3.Location = new System.Drawing.Point(312, 24);
            this.chkF3.Name = "checkBox4";
            this.chkF3.Size = new System.Drawing.Size(40, 24);
            this.chkF3.TabIndex = 4;
            this.chkF3.Text = "ACL";
            this.chkF3.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            this.chkF4.Location = new System.Drawing.Point(120, 24);
            this.chkF4.Name = "checkBox3";
            this.chkF4.Size = new System.Drawing.Size(48, 24);
            this.chkF4.TabIndex = 3;
            this.chkF4.Text = "IDs";
            this.chkF4.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            this.chkF5.Location = new System.Drawing.Point(64, 24);
            this.chkF5.Name = "checkBox2";
            this.chkF5.Size = new System.Drawing.Size(48, 24);
            this.chkF5.TabIndex = 2;
            this.chkF5.Text = "Map";
            this.chkF5.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            this.chkF6.Location = new System.Drawing.Point(176, 24);
            this.chkF6.Name = "checkBox1";
            this.chkF6.Size = new System.Drawing.Size(48, 24);
            this.chkF6.TabIndex = 1;
            this.chkF6.Text = "SSID";
            this.chkF6.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            this.chkF1.Location = new System.Drawing.Point(8, 24);
            this.chkF1.Name = "checkBox6";
            this.chkF1.Size = new System.Drawing.Size(56, 24);
            this.chkF1.TabIndex = 0;
            this.chkF1.Text = "AutoPlanning";
            this.chkF1.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.miOptions});
            this.miOptions.Index = 0;
            this.miOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.miCopyHardwareID,
			this.miErrorReporting});
            this.miOptions.Text = "Extra";
            this.miCopyHardwareID.Index = 0;
            this.miCopyHardwareID.Text = "Copy Hardware ID to Clipboard";
            this.miCopyHardwareID.Click += new System.EventHandler(this.miCopyHardwareID_Click);
            this.miErrorReporting.Index = 1;
            this.miErrorReporting.Text = "Error Reporting";
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(632, 813);
            this.Controls.Add(this.grpRawFeatures);
            this.Controls.Add(this.lblProdEdition);
            this.Controls.Add(this.lblProdName);
            this.Controls.Add(this.lvFeatures);
            this.Controls.Add(this.grpFeatures);
            this.Controls.Add(this.grpLicense);
            this.Controls.Add(this.lblLicenseOwner);
            this.Controls.Add(this.btnUpdateSettings);
            this.Controls.Add(this.lblRawFeatures);
            this.Controls.Add(this.lblLicType);
            this.Menu = this.mainMenu1;
            this.Name = "LicenseInfoForm";
            this.Text = "License Information";
            this.grpLicense.ResumeLayout(false);
            this.grpFeatures.ResumeLayout(false);
            this.grpRawFeatures.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnUpdateSettings_Click(object sender, System.EventArgs e)
        {
            UpdateSettings();
        }

        /// <summary>
        /// Each line asks GetInstance again rather than caching the manager, so every label shows
        /// the value at the moment it is read.
        /// </summary>
        public void UpdateSettings()
        {
            lblLicenseOwner.Text = "Name: " + LicenseInfoProvider.LicenseManager2.GetInstance().IfLicensed().ToString();
            lblLicType.Text = "License Type: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetLicenseType().ToString();
            lblProdName.Text = "Product: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetProductName().ToString();
            lblProdEdition.Text = "Edition: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetProductEdition().ToString();
            lblChannelUtilUpdated.Text = "Channel utilization last updated: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetChannelUtilizationUpdated().ToString();
            // GetMacDisplay and, below, GetDeploymentHardwareId are concatenated as strings and
            // wrapped in quotes. An empty value therefore shows as "" instead of disappearing.
            lblMacDisplay.Text = "Display MAC Address to be: \"" + LicenseInfoProvider.LicenseManager2.GetInstance().GetMacDisplay() + "\"";
            lblChannelUtil.Text = "Channel utilization enabled: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetChannelUtilization().ToString();
            lblHardwareIdRetrieved.Text = "Hardware ID Retrieved: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetHardwareIdRetrieved().ToString();
            lblDisabled.Text = "Disabled: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetDisabled().ToString();
            lblTotalAPsVersion.Text = "Total APs Version: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetTotalAPsVersion().ToString();
            lblTotalAPsAllGuids.Text = "Total Number of APs all GUIDs: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetTotalAPsAllGUIDs().ToString();
            lblNetworkEnabled.Text = "Network Enabled: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetNetworkEnabled().ToString();
            lblCanLaunch.Text = "Can Launch: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetCanLaunch().ToString();
            lblUseAcls.Text = "Use ACLs: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetUseAcls().ToString();
            lblDeploymentHardwareId.Text = "Deployment Hardware ID: \"" + LicenseInfoProvider.LicenseManager2.GetInstance().GetDeploymentHardwareId() + "\"";
            lblVersion.Text = "Version: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetProductVersion().ToString();
            lblGuidExpires.Text = "Guaranteed expiration time of GUID: " + LicenseInfoProvider.LicenseManager2.GetInstance().WhenGuidExpires().ToString();
            lblFeatureCountActual.Text = "Number of features this server sent: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetTotalFeaturesCount().ToString();
            lblActivationTime.Text = "Activation Time: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetActivationTime().ToString();
            lblTotalAPsCurrentGuid.Text = "Total Number of APs current GUID: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetTotalAPsCurrentGUID().ToString();
            lblContainerFormat.Text = "Container format: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetContainerFormat().ToString();
            lblManufacturer.Text = "Manufacturer: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetManufacturer().ToString();
            lblFileVersion.Text = "File version: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetFileVersion().ToString();
            lblShowRxTx.Text = "Show Rx/Tx: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetShowRxTx().ToString();
            lblMaxSites.Text = "Max number of Sites allowed: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetMaxSites().ToString();
            lblActivationOrg.Text = "Activation Organization: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetActivationOrganization().ToString();
            lblActivationOrgUnit.Text = "Activation Organizational Unit: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetActivationOrganizationalUnit().ToString();
            lblMaxAPs.Text = "Max number of APs allowed: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetMaxAPs().ToString();
            lblNullChars.Text = "Null Characters: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetNullChars().ToString();
            lblHardIdUsageMethod.Text = "Hardware ID usage method is: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetHardIdUsageMethod().ToString();
            lblMaintExpires.Text = "Maintenance Expiration Date: " + LicenseInfoProvider.LicenseManager2.GetInstance().GetMaintenanceExpires().ToString();
            // Clearing first means pressing Update repeatedly does not stack duplicate rows. The
            // list also stays empty unless IfLicensed reports AllGood or Grace.
            lvFeatures.Items.Clear();
            if (LicenseInfoProvider.LicenseManager2.GetInstance().IfLicensed() == LicenseState.ReasonCodes.AllGood || LicenseInfoProvider.LicenseManager2.GetInstance().IfLicensed() == LicenseState.ReasonCodes.Grace)
            {
                // Key and value are read at the same index i, filling the Feature and Value
                // columns. For example, three entries give three rows with i = 0, 1, 2.
                for (int i = 0; i < LicenseInfoProvider.LicenseManager2.GetInstance().GetOtherFeaturesEnabled().Count; i++)
                {
                    lvFeatures.Items.Add(new System.Windows.Forms.ListViewItem(new string[] {
					LicenseInfoProvider.LicenseManager2.GetInstance().GetOtherFeaturesEnabled().GetKey(i).ToString(),
					LicenseInfoProvider.LicenseManager2.GetInstance().GetOtherFeaturesEnabled().GetByIndex(i).ToString()}));
                }
            }
        }

        public void DisplayHardwareID()
        {
            // Arguments follow the order Map, IDs, SSID, Day Boundary, AutoPlanning, ACL, not the
            // field numbering. Swapping any two changes which flag lands in which parameter and so
            // changes the generated ID.
            txtHardwareID.Text = HardwareIdHelper.HardwareIdGenerator.CreateId(chkF5.Checked, chkF4.Checked, chkF6.Checked, chkF2.Checked, chkF1.Checked, chkF3.Checked);
        }

        /// <summary>
        /// All six check boxes share this handler, so toggling any one of them recomputes the whole
        /// ID from the current states of all six.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            DisplayHardwareID();
        }

        private void miCopyHardwareID_Click(object sender, System.EventArgs e)
        {
            string str = LicenseKeyHelper.HardwareId.CreateId();
            // An empty ID leaves the clipboard unchanged and shows no message. Passing true to
            // SetDataObject keeps the text on the clipboard after the application exits.
            if (str.Length > 0)
            {
                Clipboard.SetDataObject(str, true);
                MessageBox.Show("The Hardware ID for this computer is: " + str, "Hardware ID");
            }
        }
    }
}
