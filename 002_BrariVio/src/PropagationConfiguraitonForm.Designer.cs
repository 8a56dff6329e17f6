namespace BrariVio
{
    using System;

    public partial class PropagationConfiguraitonForm : System.Windows.Forms.Form
    {
        public System.Collections.Generic.Dictionary<int, Inferno.Utilities.GradientBuilder> dict_gradientbuilder;

        private BrariVio.HardwareDataSetTableAdapters.markerTableAdapter markerTableAdapter;

        public System.Collections.Generic.List<int> list_gradientID;

        private int gradientID_value;

        private System.ComponentModel.IContainer components;
        #region MANAGED_CODE
        public int gradientID
        {
            get
            {
                return this.gradientID_value;
            }
            set
            {
                this.gradientID_value = value;
                UpdateGradientBuilder(this.gradientID_value);
            }
        }

        public PropagationConfiguraitonForm()
        {
            dict_gradientbuilder = new System.Collections.Generic.Dictionary<int, Inferno.Utilities.GradientBuilder>();
            list_gradientID = new System.Collections.Generic.List<int>();
            gradientID_value = 1;
            InitializeComponent();

            this.markerTableAdapter = new BrariVio.HardwareDataSetTableAdapters.markerTableAdapter();
            this.markerTableAdapter.ClearBeforeFill = true;

            getAllMarker_Identifcation();
            createGradiendBuilders();
            UpdateGradientBuilder(this.gradientID);
        }

        public void UpdateGradientBuilder(int gradient_id)
        {
            System.Collections.Generic.List<Inferno.Utilities.Marker> list_marker = FindMarkerInDatabase(gradientID);
            if (list_marker.Count < 2)
            {
                return;
            }
            if (list_marker.Count == 2)
            {
                this.gradientEditor.Gradient = new Inferno.Utilities.Gradient(list_marker[0].Color, list_marker[1].Color);
            }
            else
            {
                this.gradientEditor.Gradient = new Inferno.Utilities.Gradient(list_marker[0].Color, list_marker[1].Color);

                for (int i = 2; i < list_marker.Count; i++)
                {
                    this.gradientEditor.gradientBuilder.AddMarker(list_marker[i]);
                }
            }
            this.gradientEditor.gradientBuilder.UPDATE();
        }

        /// <summary>
        /// Controls are updated from baseline in source
        /// </summary>
        void UpdateControls(object sender, EventArgs e)
        {
            this.snrFloorBox.Value = PropagationMatrix.snr_floor;
            this.maxReflectBox.Value = PropagationMatrix.max_reflections;
            this.rayStepBox.Value = PropagationMatrix.ray_angle_step;
            this.snrMaxBox.Value = PropagationMatrix.snr_max;
            this.PLCBox.Value = PropagationMatrix.power_loss_coefficient;
            this.pixilateBox.Value = PropagationMatrix.pixilate_size;
            this.pixAverageButton.Checked = PropagationMatrix.pixilate_average;
            this.pixMaxButton.Checked = !PropagationMatrix.pixilate_average;
            this.contourBox.Value = PropagationMatrix.contour_range;
            this.dbmFitBox.Value = PropagationMatrix.auto_fitness_target_level;
            this.fitTresholdBox.Value = PropagationMatrix.auto_fitness_thold;
        }

        /// <summary>
        /// snrFloor is shown in its label immediately
        /// </summary>
        void snrFloorChanged(object sender, EventArgs e)
        {
            this.snrFloorValueLabel.Text = ((double)this.snrFloorBox.Value).ToString() + " dbm";
        }

        /// <summary>
        /// snrMax is shown in its label immediately
        /// </summary>
        void snrMaxChanged(object sender, EventArgs e)
        {
            this.snrMaxValueLabel.Text = ((double)this.snrMaxBox.Value).ToString() + " dbm";
        }

        /// <summary>
        /// Controls are updated to source
        /// </summary>
        void UpdateSource(object sender, EventArgs e)
        {
            PropagationMatrix.snr_floor = (double)this.snrFloorBox.Value;
            PropagationMatrix.max_reflections = (int)this.maxReflectBox.Value;
            PropagationMatrix.ray_angle_step = (double)this.rayStepBox.Value;
            PropagationMatrix.snr_max = (double)this.snrMaxBox.Value;
            PropagationMatrix.power_loss_coefficient = (double)this.PLCBox.Value;
            PropagationMatrix.pixilate_size = (int)this.pixilateBox.Value;
            PropagationMatrix.pixilate_average = this.pixAverageButton.Checked;
            PropagationMatrix.contour_range = (int)this.contourBox.Value;
            PropagationMatrix.auto_fitness_target_level = (double)this.dbmFitBox.Value;
            PropagationMatrix.auto_fitness_thold = (double)this.fitTresholdBox.Value;
        }

        void getAllMarker_Identifcation()
        {
            HardwareDataSet.markerDataTable markerTable = this.markerTableAdapter.GetData();
            System.Data.DataTable single_gradient_id_table = markerTable.DefaultView.ToTable(true, new string[] { "identification" });

            foreach (System.Data.DataRow dataRow in single_gradient_id_table.Rows)
            {
                this.list_gradientID.Add(System.Convert.ToInt32(dataRow[0]));
            }
        }

        void createGradiendBuilders()
        {
            Inferno.Utilities.GradientBuilder gradientbuilder = null;

            System.Collections.Generic.List<Inferno.Utilities.Marker> list_marker;

            int i;
            foreach (int gradient_identifciation in list_gradientID)
            {
                gradientbuilder = new Inferno.Utilities.GradientBuilder();

                list_marker = FindMarkerInDatabase(gradient_identifciation);

                if (list_marker.Count < 2) continue;
                else if (list_marker.Count == 2)
                {
                    gradientbuilder.Gradient = new Inferno.Utilities.Gradient(list_marker[0].Color, list_marker[1].Color);
                }
                else
                {
                    gradientbuilder.Gradient = new Inferno.Utilities.Gradient(list_marker[0].Color, list_marker[1].Color);

                    for (i = 2; i < list_marker.Count; i++)
                    {
                        gradientbuilder.AddMarker(list_marker[i]);
                    }
                }

                dict_gradientbuilder.Add(gradient_identifciation, gradientbuilder);
            }
        }

        System.Collections.Generic.List<Inferno.Utilities.Marker> FindMarkerInDatabase(int i_gradient_id)
        {
            System.Collections.Generic.List<Inferno.Utilities.Marker> list_marker = new System.Collections.Generic.List<Inferno.Utilities.Marker>();

            Inferno.Utilities.Marker marker = null;
            double d_marker_position;
            System.Drawing.Color color_cur;
            System.Drawing.Color color_start = System.Drawing.Color.Red;
            System.Drawing.Color color_end = System.Drawing.Color.Green;

            HardwareDataSet.markerDataTable markerTable = this.markerTableAdapter.GetDataByGradientId(i_gradient_id);
            if (markerTable.Rows.Count < 2)
            {
                return list_marker;
            }

            //iterate table first for first marker and last for last
            foreach (HardwareDataSet.markerRow row in markerTable.Rows)
            {
                d_marker_position = row.position;
                color_cur = System.Drawing.Color.FromName(row.color.Trim());
                if (d_marker_position == 0.0)
                {
                    color_start = color_cur;
                    marker = new Inferno.Utilities.Marker((float)d_marker_position, color_start);
                    list_marker.Add(marker);
                }
                if (d_marker_position == 1.0)
                {
                    color_end = color_cur;
                    marker = new Inferno.Utilities.Marker((float)d_marker_position, color_end);
                    list_marker.Add(marker);
                }
            }
            //iterate other markers
            foreach (HardwareDataSet.markerRow row in markerTable.Rows)
            {
                d_marker_position = row.position;
                color_cur = System.Drawing.Color.FromName(row.color.Trim());

                if ((0.0 != d_marker_position) && (1.0 != d_marker_position))
                {
                    marker = new Inferno.Utilities.Marker((float)d_marker_position, color_cur);
                    list_marker.Add(marker);
                }
            }
            return list_marker;
        }

        #endregion
	}
}

namespace BrariVio
{
    partial class PropagationConfiguraitonForm
    {
        private System.Windows.Forms.GroupBox sourceGroup;
        public C1.Win.C1Input.C1TextBox snrMaxBox;
        public C1.Win.C1Input.C1TextBox rayStepBox;
        public C1.Win.C1Input.C1TextBox maxReflectBox;
        public C1.Win.C1Input.C1TextBox snrFloorBox;
        public C1.Win.C1Input.C1TextBox pixilateBox;
        public C1.Win.C1Input.C1TextBox PLCBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox plottingGroup;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.Label snrFloorValueLabel;
        private System.Windows.Forms.Label snrMaxValueLabel;
        public Inferno.Utilities.GradientTypeEditorUI gradientEditor;
        public System.Windows.Forms.RadioButton pixMaxButton;
        public System.Windows.Forms.RadioButton pixAverageButton;
        private System.Windows.Forms.Button okButton;
        public C1.Win.C1Input.C1TextBox contourBox;
        public C1.Win.C1Input.C1TextBox dbmFitBox;
        public C1.Win.C1Input.C1TextBox fitTresholdBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label dbmFitTargetLabel;
            System.Windows.Forms.Label dbmFitTholdLabel;
            System.Windows.Forms.Label snrMaxLabel;
            System.Windows.Forms.Label rayStepLabel;
            System.Windows.Forms.Label maxReflectLabel;
            System.Windows.Forms.Label snrFloorLabel;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label plcLabel;
            Inferno.Utilities.Gradient gradient1 = new Inferno.Utilities.Gradient();
            System.Drawing.Drawing2D.ColorBlend colorBlend1 = new System.Drawing.Drawing2D.ColorBlend();
            this.sourceGroup = new System.Windows.Forms.GroupBox();
            this.fitTresholdBox = new C1.Win.C1Input.C1TextBox();
            this.dbmFitBox = new C1.Win.C1Input.C1TextBox();
            this.snrMaxBox = new C1.Win.C1Input.C1TextBox();
            this.rayStepBox = new C1.Win.C1Input.C1TextBox();
            this.maxReflectBox = new C1.Win.C1Input.C1TextBox();
            this.snrFloorBox = new C1.Win.C1Input.C1TextBox();
            this.pixilateBox = new C1.Win.C1Input.C1TextBox();
            this.PLCBox = new C1.Win.C1Input.C1TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.plottingGroup = new System.Windows.Forms.GroupBox();
            this.contourBox = new C1.Win.C1Input.C1TextBox();
            this.pixMaxButton = new System.Windows.Forms.RadioButton();
            this.pixAverageButton = new System.Windows.Forms.RadioButton();
            this.cancel = new System.Windows.Forms.Button();
            this.snrFloorValueLabel = new System.Windows.Forms.Label();
            this.snrMaxValueLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.gradientEditor = new Inferno.Utilities.GradientTypeEditorUI();
            label2 = new System.Windows.Forms.Label();
            plcLabel = new System.Windows.Forms.Label();
            snrMaxLabel = new System.Windows.Forms.Label();
            rayStepLabel = new System.Windows.Forms.Label();
            maxReflectLabel = new System.Windows.Forms.Label();
            snrFloorLabel = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            dbmFitTargetLabel = new System.Windows.Forms.Label();
            dbmFitTholdLabel = new System.Windows.Forms.Label();
            this.sourceGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fitTresholdBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dbmFitBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snrMaxBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rayStepBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxReflectBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snrFloorBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pixilateBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PLCBox)).BeginInit();
            this.plottingGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contourBox)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 64);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(40, 13);
            label2.TabIndex = 15;
            label2.Text = "Pixels:";
            // 
            // plcLabel
            // 
            plcLabel.AutoSize = true;
            plcLabel.Location = new System.Drawing.Point(6, 38);
            plcLabel.Name = "plcLabel";
            plcLabel.Size = new System.Drawing.Size(27, 13);
            plcLabel.TabIndex = 12;
            plcLabel.Text = "PLC:";
            // 
            // snrMaxLabel
            // 
            snrMaxLabel.AutoSize = true;
            snrMaxLabel.Location = new System.Drawing.Point(6, 60);
            snrMaxLabel.Name = "snrMaxLabel";
            snrMaxLabel.Size = new System.Drawing.Size(51, 13);
            snrMaxLabel.TabIndex = 10;
            snrMaxLabel.Text = "SNR Max: ";
            // 
            // rayStepLabel
            // 
            rayStepLabel.AutoSize = true;
            rayStepLabel.Location = new System.Drawing.Point(6, 113);
            rayStepLabel.Name = "rayStepLabel";
            rayStepLabel.Size = new System.Drawing.Size(78, 13);
            rayStepLabel.TabIndex = 4;
            rayStepLabel.Text = "Ray Ang. Step:";
            // 
            // maxReflectLabel
            // 
            maxReflectLabel.AutoSize = true;
            maxReflectLabel.Location = new System.Drawing.Point(6, 87);
            maxReflectLabel.Name = "maxReflectLabel";
            maxReflectLabel.Size = new System.Drawing.Size(107, 13);
            maxReflectLabel.TabIndex = 2;
            maxReflectLabel.Text = "Maximum Reflections:";
            // 
            // snrFloorLabel
            // 
            snrFloorLabel.AutoSize = true;
            snrFloorLabel.Location = new System.Drawing.Point(6, 32);
            snrFloorLabel.Name = "snrFloorLabel";
            snrFloorLabel.Size = new System.Drawing.Size(54, 13);
            snrFloorLabel.TabIndex = 1;
            snrFloorLabel.Text = "SNR Floor:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(6, 134);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(44, 13);
            label3.TabIndex = 20;
            label3.Text = "Pixels:";
            // 
            // dbmFitTargetLabel
            // 
            dbmFitTargetLabel.AutoSize = true;
            dbmFitTargetLabel.Location = new System.Drawing.Point(6, 138);
            dbmFitTargetLabel.Name = "dbmFitTargetLabel";
            dbmFitTargetLabel.Size = new System.Drawing.Size(42, 13);
            dbmFitTargetLabel.TabIndex = 12;
            dbmFitTargetLabel.Text = "Fitness Target Level:";
            // 
            // dbmFitTholdLabel
            // 
            dbmFitTholdLabel.AutoSize = true;
            dbmFitTholdLabel.Location = new System.Drawing.Point(6, 161);
            dbmFitTholdLabel.Name = "dbmFitTholdLabel";
            dbmFitTholdLabel.Size = new System.Drawing.Size(62, 13);
            dbmFitTholdLabel.TabIndex = 14;
            dbmFitTholdLabel.Text = "Fitness Threshold:";
            // 
            // sourceGroup
            // 
            this.sourceGroup.Controls.Add(this.fitTresholdBox);
            this.sourceGroup.Controls.Add(dbmFitTholdLabel);
            this.sourceGroup.Controls.Add(this.dbmFitBox);
            this.sourceGroup.Controls.Add(dbmFitTargetLabel);
            this.sourceGroup.Controls.Add(this.snrMaxBox);
            this.sourceGroup.Controls.Add(snrMaxLabel);
            this.sourceGroup.Controls.Add(this.rayStepBox);
            this.sourceGroup.Controls.Add(this.maxReflectBox);
            this.sourceGroup.Controls.Add(this.snrFloorBox);
            this.sourceGroup.Controls.Add(rayStepLabel);
            this.sourceGroup.Controls.Add(maxReflectLabel);
            this.sourceGroup.Controls.Add(snrFloorLabel);
            this.sourceGroup.Location = new System.Drawing.Point(12, 12);
            this.sourceGroup.Name = "sourceGroup";
            this.sourceGroup.Size = new System.Drawing.Size(195, 196);
            this.sourceGroup.TabIndex = 1;
            this.sourceGroup.TabStop = false;
            this.sourceGroup.Text = "Source";
            // 
            // fitTresholdBox
            // 
            this.fitTresholdBox.DataType = typeof(double);
            this.fitTresholdBox.Location = new System.Drawing.Point(116, 164);
            this.fitTresholdBox.Name = "fitTresholdBox";
            this.fitTresholdBox.Size = new System.Drawing.Size(63, 20);
            this.fitTresholdBox.TabIndex = 15;
            this.fitTresholdBox.Tag = null;
            // 
            // dbmFitBox
            // 
            this.dbmFitBox.DataType = typeof(double);
            this.dbmFitBox.Location = new System.Drawing.Point(116, 138);
            this.dbmFitBox.Name = "dbmFitBox";
            this.dbmFitBox.Size = new System.Drawing.Size(63, 20);
            this.dbmFitBox.TabIndex = 13;
            this.dbmFitBox.Tag = null;
            // 
            // snrMaxBox
            // 
            this.snrMaxBox.DataType = typeof(double);
            this.snrMaxBox.Location = new System.Drawing.Point(116, 60);
            this.snrMaxBox.Name = "snrMaxBox";
            this.snrMaxBox.Size = new System.Drawing.Size(63, 20);
            this.snrMaxBox.TabIndex = 11;
            this.snrMaxBox.Tag = null;
            this.snrMaxBox.ValueChanged += new System.EventHandler(this.snrMaxChanged);
            // 
            // rayStepBox
            // 
            this.rayStepBox.DataType = typeof(double);
            this.rayStepBox.Location = new System.Drawing.Point(116, 113);
            this.rayStepBox.Name = "rayStepBox";
            this.rayStepBox.Size = new System.Drawing.Size(63, 20);
            this.rayStepBox.TabIndex = 8;
            this.rayStepBox.Tag = null;
            // 
            // maxReflectBox
            // 
            this.maxReflectBox.DataType = typeof(int);
            this.maxReflectBox.Location = new System.Drawing.Point(116, 87);
            this.maxReflectBox.Name = "maxReflectBox";
            this.maxReflectBox.Size = new System.Drawing.Size(63, 20);
            this.maxReflectBox.TabIndex = 7;
            this.maxReflectBox.Tag = null;
            // 
            // snrFloorBox
            // 
            this.snrFloorBox.DataType = typeof(double);
            this.snrFloorBox.Location = new System.Drawing.Point(116, 32);
            this.snrFloorBox.Name = "snrFloorBox";
            this.snrFloorBox.Size = new System.Drawing.Size(63, 20);
            this.snrFloorBox.TabIndex = 6;
            this.snrFloorBox.Tag = null;
            this.snrFloorBox.ValueChanged += new System.EventHandler(this.snrFloorChanged);
            // 
            // pixilateBox
            // 
            this.pixilateBox.DataType = typeof(int);
            this.pixilateBox.Location = new System.Drawing.Point(55, 61);
            this.pixilateBox.Name = "pixilateBox";
            this.pixilateBox.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, 200L, true, true)});
            this.pixilateBox.Size = new System.Drawing.Size(63, 20);
            this.pixilateBox.TabIndex = 16;
            this.pixilateBox.Tag = null;
            this.pixilateBox.Value = 0;
            // 
            // PLCBox
            // 
            this.PLCBox.DataType = typeof(double);
            this.PLCBox.Location = new System.Drawing.Point(54, 35);
            this.PLCBox.Name = "PLCBox";
            this.PLCBox.Size = new System.Drawing.Size(63, 20);
            this.PLCBox.TabIndex = 13;
            this.PLCBox.Tag = null;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Linear";
            // 
            // plottingGroup
            // 
            this.plottingGroup.Controls.Add(this.contourBox);
            this.plottingGroup.Controls.Add(label3);
            this.plottingGroup.Controls.Add(this.pixMaxButton);
            this.plottingGroup.Controls.Add(this.pixAverageButton);
            this.plottingGroup.Controls.Add(this.PLCBox);
            this.plottingGroup.Controls.Add(this.pixilateBox);
            this.plottingGroup.Controls.Add(this.label1);
            this.plottingGroup.Controls.Add(label2);
            this.plottingGroup.Controls.Add(plcLabel);
            this.plottingGroup.Location = new System.Drawing.Point(374, 12);
            this.plottingGroup.Name = "plottingGroup";
            this.plottingGroup.Size = new System.Drawing.Size(200, 196);
            this.plottingGroup.TabIndex = 2;
            this.plottingGroup.TabStop = false;
            this.plottingGroup.Text = "Plotting";
            // 
            // contourBox
            // 
            this.contourBox.DataType = typeof(int);
            this.contourBox.Location = new System.Drawing.Point(55, 131);
            this.contourBox.Name = "contourBox";
            this.contourBox.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, 50L, true, true)});
            this.contourBox.Size = new System.Drawing.Size(63, 20);
            this.contourBox.TabIndex = 21;
            this.contourBox.Tag = null;
            this.contourBox.Value = 0;
            // 
            // pixMaxButton
            // 
            this.pixMaxButton.AutoSize = true;
            this.pixMaxButton.Location = new System.Drawing.Point(55, 108);
            this.pixMaxButton.Name = "pixMaxButton";
            this.pixMaxButton.Size = new System.Drawing.Size(69, 17);
            this.pixMaxButton.TabIndex = 19;
            this.pixMaxButton.Text = "Maximum";
            this.pixMaxButton.UseVisualStyleBackColor = true;
            // 
            // pixAverageButton
            // 
            this.pixAverageButton.AutoSize = true;
            this.pixAverageButton.Location = new System.Drawing.Point(55, 88);
            this.pixAverageButton.Name = "pixAverageButton";
            this.pixAverageButton.Size = new System.Drawing.Size(65, 17);
            this.pixAverageButton.TabIndex = 18;
            this.pixAverageButton.Text = "Average";
            this.pixAverageButton.UseVisualStyleBackColor = true;
            // 
            // cancel
            // 
            this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(503, 315);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 3;
            this.cancel.Text = "Cancel";
            this.cancel.UseVisualStyleBackColor = true;
            // 
            // snrFloorValueLabel
            // 
            this.snrFloorValueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.snrFloorValueLabel.AutoSize = true;
            this.snrFloorValueLabel.Location = new System.Drawing.Point(8, 217);
            this.snrFloorValueLabel.Name = "snrFloorValueLabel";
            this.snrFloorValueLabel.Size = new System.Drawing.Size(52, 13);
            this.snrFloorValueLabel.TabIndex = 12;
            this.snrFloorValueLabel.Text = "1 dbm";
            // 
            // snrMaxValueLabel
            // 
            this.snrMaxValueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.snrMaxValueLabel.AutoSize = true;
            this.snrMaxValueLabel.Location = new System.Drawing.Point(532, 217);
            this.snrMaxValueLabel.Name = "snrMaxValueLabel";
            this.snrMaxValueLabel.Size = new System.Drawing.Size(43, 13);
            this.snrMaxValueLabel.TabIndex = 11;
            this.snrMaxValueLabel.Text = "100 dbm";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(421, 315);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 13;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.UpdateSource);
            // 
            // gradientEditor
            // 
            this.gradientEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            colorBlend1.Colors = new System.Drawing.Color[] {
                System.Drawing.Color.White,
                System.Drawing.Color.White};
            colorBlend1.Positions = new float[] {
                0F,
                1F};
            gradient1.ColorBlend = colorBlend1;
            gradient1.GradientDirection = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.gradientEditor.Gradient = gradient1;
            this.gradientEditor.Location = new System.Drawing.Point(11, 222);
            this.gradientEditor.Name = "gradientEditor";
            this.gradientEditor.Size = new System.Drawing.Size(563, 87);
            this.gradientEditor.TabIndex = 5;
            // 
            // PropagationConfiguraitonForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(586, 350);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.snrFloorValueLabel);
            this.Controls.Add(this.snrMaxValueLabel);
            this.Controls.Add(this.gradientEditor);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.plottingGroup);
            this.Controls.Add(this.sourceGroup);
            this.Name = "PropagationConfiguraitonForm";
            this.Text = "Propagation Configuration";
            this.Load += new System.EventHandler(this.UpdateControls);
            this.sourceGroup.ResumeLayout(false);
            this.sourceGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fitTresholdBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dbmFitBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snrMaxBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rayStepBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxReflectBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snrFloorBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pixilateBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PLCBox)).EndInit();
            this.plottingGroup.ResumeLayout(false);
            this.plottingGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contourBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
