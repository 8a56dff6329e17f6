/*
 * Shows a chart of antenna gain against direction for every radio tuner of one device, in either
 * the E or H plane. The caller sets device_id, and Load fills the devices and antennas tables and
 * selects that device in the combo box. PlotGraph rebuilds everything from scratch: one checked
 * list item and one chart series per tuner, in the same order. The combo box and both plane radio
 * buttons call PlotGraph again, and the checked list shows or hides series by index.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BrariVio.HardwareDataSetTableAdapters;
using C1.Win.C1Chart;

namespace BrariVio
{
    public class AntennaForm : Form
    {
        /// <summary>
        /// Device to select in the combo box on Load; it has to be set before the form is shown.
        /// </summary>
        public int device_id;

        private IContainer components;
        private SplitContainer splitContainer1;
        private C1Chart c1Chart1;
        private GroupBox groupBox1;
        private RadioButton radioH;
        private RadioButton radioE;
        private ComboBox deviceCombo;
        private GroupBox groupBox2;
        private CheckedListBox checkedListBox1;
        private GroupBox groupBox3;
        private RadioButton radioRadar;
        private RadioButton radioPolar;
        private RadioButton radioLine;
        /// <summary>
        /// Each table adapter has ClearBeforeFill set, so each Fill or FillByDevice replaces the
        /// table's rows instead of appending to them.
        /// </summary>
        private HardwareDataSet hardwareDataSet;
        private devicesTableAdapter devicesTableAdapter;
        private antennasTableAdapter antennasTableAdapter;
        private radio_tunersTableAdapter radio_tunersTableAdapter;

        public AntennaForm()
        {
            InitializeComponent();
        }

        private void AntennaForm_Load(object sender, EventArgs e)
        {
            this.devicesTableAdapter.Fill(this.hardwareDataSet.devices);
            this.antennasTableAdapter.Fill(this.hardwareDataSet.antennas);
            // Setting SelectedValue may already raise SelectedIndexChanged and plot once; the
            // explicit PlotGraph below covers the case where it does not.
            this.deviceCombo.SelectedValue = this.device_id;
            PlotGraph();
        }

        public void PlotGraph()
        {
            this.checkedListBox1.Items.Clear();

            // Data binding can raise SelectedIndexChanged before anything is selected; returning
            // here leaves an empty list and skips the int cast below.
            if (this.deviceCombo.SelectedValue == null)
                return;

            this.radio_tunersTableAdapter.FillByDevice(this.hardwareDataSet.radio_tuners, (int)this.deviceCombo.SelectedValue);

            ChartDataSeriesCollection cs = this.c1Chart1.ChartGroups[0].ChartData.SeriesList;
            cs.Clear();

            foreach (BrariVio.HardwareDataSet.radio_tunersRow tuner in this.hardwareDataSet.radio_tuners)
            {
                // Frequency is divided by 1000 for display, e.g. 2400 becomes "Radio 1 @ 2.4Ghz".
                string label = "Radio " + tuner.radio + " @ " + (tuner.frequency/1000.0).ToString() + "Ghz";
                this.checkedListBox1.Items.Add(label, true);

                string orientation;
                if (this.radioH.Checked)
                    orientation = "H";
                else
                    orientation = "E";

                // Points come from a separate query for each tuner, filtered by device, tuner and
                // the plane letter chosen above.
                BrariVio.HardwareDataSet.antennasDataTable anttable = this.antennasTableAdapter.GetDataByDeviceTunnerOrientation(
                    tuner.device_id, tuner.tuner_id, orientation);

                Axis axisY = this.c1Chart1.ChartArea.AxisY;
                axisY.SetMinMax(-35, 15);
                axisY.UnitMinor = 10.0;
                axisY.UnitMajor = 20.0;

                // Series are appended in the same order as list items, so list index i matches
                // series i.
                ChartDataSeries series = cs.AddNewSeries();
                series.Label = label;
                series.SymbolStyle.Shape = SymbolShapeEnum.None;
                series.LineStyle.Thickness = 2;
                foreach (BrariVio.HardwareDataSet.antennasRow row in anttable)
                {
                    series.PointData.Add(new PointF((float)row.direction, (float)row.gain));
                }
            }
        }

        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {            
            // Each list item is added before its series, so an index with no series yet is
            // ignored.
            if (e.Index >= this.c1Chart1.ChartGroups[0].ChartData.SeriesList.Count)
                return;
            ChartDataSeries series = this.c1Chart1.ChartGroups[0].ChartData.SeriesList[e.Index];
            // ItemCheck fires before the check state changes, so an item that is still unchecked
            // is about to be checked and its series is shown.
            if (!this.checkedListBox1.GetItemChecked(e.Index))
                series.Display = SeriesDisplayEnum.Show;
            else
                series.Display = SeriesDisplayEnum.Hide;
        }

        private void deviceCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            PlotGraph();
        }

        private void radioE_CheckedChanged(object sender, EventArgs e)
        {
            PlotGraph();
        }

        private void radioH_CheckedChanged(object sender, EventArgs e)
        {
            PlotGraph();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AntennaForm));
            this.splitContainer1 = new SplitContainer();
            this.groupBox3 = new GroupBox();
            this.radioRadar = new RadioButton();
            this.radioPolar = new RadioButton();
            this.radioLine = new RadioButton();
            this.groupBox2 = new GroupBox();
            this.checkedListBox1 = new CheckedListBox();
            this.groupBox1 = new GroupBox();
            this.radioH = new RadioButton();
            this.radioE = new RadioButton();
            this.deviceCombo = new ComboBox();
            this.c1Chart1 = new C1Chart();
            this.hardwareDataSet = new HardwareDataSet();
            this.devicesTableAdapter = new devicesTableAdapter();
            this.antennasTableAdapter = new antennasTableAdapter();
            this.radio_tunersTableAdapter = new radio_tunersTableAdapter();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.c1Chart1).BeginInit();
            ((ISupportInitialize)this.hardwareDataSet).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.groupBox3);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.deviceCombo);
            this.splitContainer1.Panel2.Controls.Add(this.c1Chart1);
            this.splitContainer1.Size = new Size(642, 368);
            this.splitContainer1.SplitterDistance = 188;
            this.splitContainer1.TabIndex = 0;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioRadar);
            this.groupBox3.Controls.Add(this.radioPolar);
            this.groupBox3.Controls.Add(this.radioLine);
            this.groupBox3.Location = new Point(12, 128);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(166, 107);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Chart";
            // 
            // radioRadar
            // 
            this.radioRadar.AutoSize = true;
            this.radioRadar.Enabled = false;
            this.radioRadar.Location = new Point(6, 65);
            this.radioRadar.Name = "radioRadar";
            this.radioRadar.Size = new Size(55, 17);
            this.radioRadar.TabIndex = 2;
            this.radioRadar.Text = "Radar";
            this.radioRadar.UseVisualStyleBackColor = true;
            // 
            // radioPolar
            // 
            this.radioPolar.AutoSize = true;
            this.radioPolar.Enabled = false;
            this.radioPolar.Location = new Point(7, 42);
            this.radioPolar.Name = "radioPolar";
            this.radioPolar.Size = new Size(72, 17);
            this.radioPolar.TabIndex = 1;
            this.radioPolar.Text = "Polar";
            this.radioPolar.UseVisualStyleBackColor = true;
            // 
            // radioLine
            // 
            this.radioLine.AutoSize = true;
            this.radioLine.Checked = true;
            this.radioLine.Location = new Point(7, 19);
            this.radioLine.Name = "radioLine";
            this.radioLine.Size = new Size(47, 17);
            this.radioLine.TabIndex = 0;
            this.radioLine.TabStop = true;
            this.radioLine.Text = "Line";
            this.radioLine.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkedListBox1);
            this.groupBox2.Location = new Point(12, 241);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(166, 110);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Radios";
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new Point(12, 19);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new Size(143, 79);
            this.checkedListBox1.TabIndex = 2;
            this.checkedListBox1.ItemCheck += new ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioH);
            this.groupBox1.Controls.Add(this.radioE);
            this.groupBox1.Location = new Point(12, 51);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(166, 71);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Orientation";
            // 
            // radioH
            // 
            this.radioH.AutoSize = true;
            this.radioH.Checked = true;
            this.radioH.Location = new Point(7, 42);
            this.radioH.Name = "radioH";
            this.radioH.Size = new Size(72, 17);
            this.radioH.TabIndex = 1;
            this.radioH.TabStop = true;
            this.radioH.Text = "H-Plane";
            this.radioH.UseVisualStyleBackColor = true;
            this.radioH.CheckedChanged += new EventHandler(this.radioH_CheckedChanged);
            // 
            // radioE
            // 
            this.radioE.AutoSize = true;
            this.radioE.Location = new Point(7, 19);
            this.radioE.Name = "radioE";
            this.radioE.Size = new Size(60, 17);
            this.radioE.TabIndex = 0;
            this.radioE.Text = "E-Plane";
            this.radioE.UseVisualStyleBackColor = true;
            this.radioE.CheckedChanged += new EventHandler(this.radioE_CheckedChanged);
            // 
            // deviceCombo
            // 
            this.deviceCombo.DataSource = this.hardwareDataSet.devices;
            this.deviceCombo.DisplayMember = "name";
            this.deviceCombo.Enabled = false;
            this.deviceCombo.FormattingEnabled = true;
            this.deviceCombo.Location = new Point(12, 13);
            this.deviceCombo.Name = "deviceCombo";
            this.deviceCombo.Size = new Size(166, 21);
            this.deviceCombo.TabIndex = 0;
            this.deviceCombo.ValueMember = "device_id";
            this.deviceCombo.SelectedIndexChanged += new EventHandler(this.deviceCombo_SelectedIndexChanged);
            // 
            // c1Chart1
            // 
            this.c1Chart1.BackColor = Color.Transparent;
            this.c1Chart1.Dock = DockStyle.Fill;
            this.c1Chart1.Location = new Point(0, 0);
            this.c1Chart1.Name = "c1Chart1";
            this.c1Chart1.PropBag = resources.GetString("c1Chart1.PropBag");
            this.c1Chart1.Size = new Size(450, 368);
            this.c1Chart1.TabIndex = 0;
            // 
            // hardwareDataSet
            // 
            this.hardwareDataSet.DataSetName = "HardwareDataSet";
            this.hardwareDataSet.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
            // 
            // devicesTableAdapter
            // 
            this.devicesTableAdapter.ClearBeforeFill = true;
            // 
            // antennasTableAdapter
            // 
            this.antennasTableAdapter.ClearBeforeFill = true;
            // 
            // radio_tunersTableAdapter
            // 
            this.radio_tunersTableAdapter.ClearBeforeFill = true;
            // 
            // AntennaForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(642, 368);
            this.Controls.Add(this.splitContainer1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "AntennaForm";
            this.Text = "Antenna Pattern";
            this.Load += new EventHandler(this.AntennaForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)this.c1Chart1).EndInit();
            ((ISupportInitialize)this.hardwareDataSet).EndInit();
            this.ResumeLayout(false);
        }
    }
}
